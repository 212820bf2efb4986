/*
 * Plain transfer objects for subjects; the selection one serves as a lookup item whose lookup text
 * is Denominazione itself, null included.
 */
using TormeRa.Common.Interfaces;
using System;

namespace TormeRa.Model.Anagrafiche.DTO
{
    public class SoggettoDTO
    {
        public string Denominazione { get; set; }
    }

    public class SoggettoSelectionDTO : ILookupItem
    {
        public Guid Id { get; set; }

        public string Denominazione { get; set; }

        public Guid StudioId { get; set; }

        public string DescrizioneLookup { get { return Denominazione; } }
    }
}
