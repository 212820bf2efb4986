/*
 * Carries the figures for one report of a final-accounts allocation: context objects and settable
 * totals assigned by callers, plus computed totals derived from them and from Mastri. Every
 * computed property is recalculated on each read, and the sums over Mastri need the list to be
 * assigned first, since Enumerable.Sum throws on a null source; an empty list gives zero.
 */
#region

using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Web.UI;
using System.Xml.Serialization;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Gestioni.Rate;
#endregion

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi
{
    public partial class RipartizionePersonaleConsuntivo : CambiaDestinatarioDataSource
    {
        public Condominio Condominio { get; set; }
        public Gestione Gestione { get; set; }
        public ContoCorrente ContoCorrente { get; set; }
        public string TipoRiepilogo { set; get; }
        public List<LegendaUnita> Unita { get; set; }
        public List<RipartizionePersonaleMastroConsuntivo> Mastri { get; set; }

        public decimal Versamenti { get; set; }

        /// <summary>
        /// Consuntivo minus preventivo, so 120 consuntivo against 100 preventivo gives 20.
        /// </summary>
        public decimal TotaleSaldoOrdinario => TotaleSaldoOrdinarioConsuntivo - TotaleSaldoOrdinarioPreventivo;
        public decimal TotaleSaldoOrdinarioPreventivo { get; set; }
        public decimal TotaleSaldoOrdinarioConsuntivo { get; set; }
        public decimal TotaleSaldoStraordinario => TotaleSaldoStraordinarioConsuntivo - TotaleSaldoStraordinarioPreventivo;
        public decimal TotaleSaldoStraordinarioPreventivo { get; set; }
        public decimal TotaleSaldoStraordinarioConsuntivo { get; set; }
        public decimal TotaleSaldo { get; set; }
        public decimal TotaleRateStraordinarieAcconto { get; set; }
        /// <summary>
        /// Negates the advance, so 50 of straordinarie in acconto reads as -50.
        /// </summary>
        public decimal TotaleRateStraordinarie => 0 - TotaleRateStraordinarieAcconto;
        public decimal VersamentoPrev { get; set; }
        /// <summary>
        /// Each Mastri total sums one amount column across all entries.
        /// </summary>
        public decimal TotaleRipartizioni => Mastri.Sum(x => x.ImportoConsuntivo);
        public decimal TotalePreventivi => Mastri.Sum(x => x.ImportoPreventivo);
        public decimal TotaleComparativo => Mastri.Sum(x => x.ImportoComparativo);
        /// <summary>
        /// Adds the three consuntivo parts and subtracts Versamenti, e.g. 300 + 20 + 10 - 250 = 80.
        /// </summary>
        public decimal SaldoAttuale => TotaleRipartizioni + TotaleSaldoOrdinarioConsuntivo + TotaleSaldoStraordinarioConsuntivo - Versamenti;
        /// <summary>
        /// Compares the comparative total path against SaldoAttuale; it is zero when both paths
        /// give the same amount.
        /// </summary>
        public decimal Arrotondamento => TotaleComparativo + TotaleSaldoOrdinario + TotaleSaldoStraordinario + TotaleAnnoPrecedente - TotaleRateStraordinarieAcconto - SaldoAttuale;
        public decimal TotaleAnnoPrecedente { set; get; }
        public decimal TotaleParzialeConsuntivo => TotaleRipartizioni + TotaleSaldoOrdinarioConsuntivo + TotaleSaldoStraordinarioConsuntivo;
        public decimal TotaleParzialePreventivo => TotalePreventivi + TotaleSaldoOrdinarioPreventivo + TotaleSaldoStraordinarioPreventivo;
        /// <summary>
        /// Applies the same consuntivo-minus-preventivo split as the saldo totals, here to the
        /// partial totals.
        /// </summary>
        public decimal TotaleParziale => TotaleParzialeConsuntivo - TotaleParzialePreventivo;
    }
}
