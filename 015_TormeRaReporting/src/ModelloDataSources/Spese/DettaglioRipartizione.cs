/*
 * Holds the data for an expense breakdown template: Condominio, Gestione, TipoRipartizione, the
 * recipient groups, running totals and a list of DettaglioRipartizioneMastro, each holding its own
 * list of DettaglioRipartizioneConto. No constructor fills anything, so the caller sets every
 * property before merging. FillMergeFields builds the matching field tree, with Mastri as a
 * collection node whose items nest a Conti collection.
 */
using System.Collections.Generic;
using TormeRa.Common.Utils;

namespace TormeRa.Reporting.ModelloDataSources.Spese
{
    // ReSharper disable InconsistentNaming
    public class DettaglioRipartizione : CambiaDestinatarioDataSource, IModelloDataSource
    {
        /// <summary>
        /// Leaves every property at its default, so the lists stay null and the totals stay zero
        /// until they are assigned.
        /// </summary>
        public DettaglioRipartizione()
        {

        }
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            Condominio.FillMergeFields( new MergeFieldDefinition(parent, "Condominio", "Condominio",  MergeFieldType.Complex));

            new MergeFieldDefinition(parent, "Gestione", "Gestione");
            new MergeFieldDefinition(parent, "TipoRipartizione", "Tipo Ripartizione");

            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Soggetto", "Soggetto",  MergeFieldType.Complex));
            
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "DestinatarioOriginale", "Destinatario Originale",  MergeFieldType.Complex));
            

            DettaglioRipartizioneMastro.FillMergeFields( new MergeFieldDefinition(parent, "Mastri", "Mastri",  MergeFieldType.Collection));
            
        }

        public Condominio Condominio { get; set; }
        public string Gestione { get; set; }
        public string TipoRipartizione { get; set; }
        public List<LegendaUnita> Unita { get; set; }

        public decimal TotVersamenti { get; set; }
        public decimal TotRipartizioni { get; set; }
        public decimal TotSaldo { get; set; }
        /// <summary>
        /// Recomputed on each read from the three totals: with TotRipartizioni 500, TotSaldo 200
        /// and TotVersamenti 300, the result is 500 + 200 - 300 = 400.
        /// </summary>
        public decimal SaldoAttuale => TotRipartizioni + TotSaldo - TotVersamenti;

        public List<DettaglioRipartizioneMastro> Mastri { get; set; }
    }

    /// <summary>
    /// One group of the breakdown; the caller fills its Conti list, just as it fills the parent's
    /// Mastri.
    /// </summary>
    public class DettaglioRipartizioneMastro : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Codice");
            new MergeFieldDefinition(parent, "Descrizione");
            new MergeFieldDefinition(parent, "Tabella");
            new MergeFieldDefinition(parent, "Millesimi");
            new MergeFieldDefinition(parent, "Importo");
            DettaglioRipartizioneConto.FillMergeFields(new MergeFieldDefinition(parent, "Conti", "Conti",  MergeFieldType.Collection));
        }

        public string Codice { get; set; }
        public string Descrizione { get; set; }
        public string Tabella { get; set; }
        public decimal Millesimi { get; set; }
        public decimal Importo { get; set; }
        public List<DettaglioRipartizioneConto> Conti { get; set; }
    }

    /// <summary>
    /// Leaf of the tree: a single account line with its code, description and amount.
    /// </summary>
    public class DettaglioRipartizioneConto : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Codice");
            new MergeFieldDefinition(parent, "Descrizione");
            new MergeFieldDefinition(parent, "Importo");
        }

        public string Codice { get; set; }
        public string Descrizione { get; set; }
        public decimal Importo { get; set; }
    }
}
