/*
 * Holds a description, the available SoggettiVirtuali list (initially empty) and the current
 * selection as one separator-joined string.
 */
using TormeRa.Common.Config.SYLEDOR;
using TormeRa.Common.Extensions;
using System;
using System.Collections.Generic;

namespace TormeRa.Dto
{
    public class DFProspettoDto : BaseEntityDTO<Guid>
    {
        public DFProspettoDto()
        {
            SoggettiVirtuali = new List<string>();
        }

        public string Descrizione { get; set; }
        public List<string> SoggettiVirtuali { get; set; }
        public string SoggettoVirtualeSelected { get; set; }
        /// <summary>
        /// Recomputed on every read by splitting SoggettoVirtualeSelected on the configured
        /// separator character, so it follows the current string.
        /// </summary>
        public string[] SoggettoVirtualeSelectedItems => SoggettoVirtualeSelected.SafeSplit(ELRATIAConfig.RepositoryItemCheckedComboBoxEditSeparatorChar);
    }
}
