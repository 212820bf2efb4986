/*
 * Holds a selectable list of Id/description items and the selected Ids as one string.
 */
using System;
using System.Collections.Generic;
using TormeRa.Common.Extensions;

namespace TormeRa.Reporting.Stampe {
    public class ListPrintConfig {
        public List<ListItemPrintConfig> Elementi { get; set; }
        public string ElementiSelezionati { get; set; }

        /// <summary>
        /// Splits the stored string on commas into separate Ids.
        /// </summary>
        public string[] ElementiSelezionatiArray => ElementiSelezionati.SafeSplit(',');
    }

    public class ListItemPrintConfig {
        public Guid Id { get; set; }
        public string Descrizione { get; set; }
    }
}
