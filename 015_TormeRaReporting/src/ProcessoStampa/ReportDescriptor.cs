/*
 * Describes one report by id, title and sort position, and returns the title as the ILookupItem
 * lookup text through DescrizioneLookup.
 */
using System;
using TormeRa.Common.Interfaces;

namespace TormeRa.Reporting.ProcessoStampa
{
    internal class ReportDescriptor : ILookupItem
    {
        public Guid Id { get; private set; }

        public string Titolo { get; private set; }

        public int Sort { get; set; }

        public ReportDescriptor(Guid id, string titolo, int sort)
        {
            Id = id;
            Titolo = titolo;
            Sort = sort;
        }

        public string DescrizioneLookup => Titolo;
    }
}
