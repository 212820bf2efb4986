/*
 * Options for building an account statement: optional dates for instalments and payments, and
 * flags for grouping units, excluding payments and the footer legend.
 */
using System;

namespace TormeRa.Reporting.Stampe.Rate.DataSources {
    public class EstrattocontoDSConfig {
        public DateTime? DataRate { get; set; }
        public DateTime? DataVersamenti { get; set; }
        public bool AccorpaUnita { get; set; }
        public bool EscludiVersamentiAltreGestioni { get; set; }
        public bool VisualizzaLegendaUnitaAPiePagina { get; set; }
    }
}
