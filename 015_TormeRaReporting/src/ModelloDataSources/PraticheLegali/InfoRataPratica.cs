/*
 * Supplies report data for the instalments of a legal case. InfoRataPraticaConfig pairs short
 * field names with labels borrowed from RataPratica's display attributes, and InfoRataPratica uses
 * both in FillMergeFields. Its constructors copy the same values from a RataPratica or generate
 * sample rows. Field names and property names must stay aligned, because each merge field is
 * declared by name.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Condomini.Pratiche;
using System;

namespace TormeRa.Reporting.ModelloDataSources.PraticheLegali
{
    public class InfoRataPraticaConfig
    {
        public static class DisplayNames
        {
            public static string ImportoPratica =
                AttributeExtensions.GetDisplayName(typeof(TormeRa.Model.Condomini.Pratiche.RataPratica), "ImportoPratica", false);
            public static string VersatoTotaleAttuale =
                AttributeExtensions.GetDisplayName(typeof(TormeRa.Model.Condomini.Pratiche.RataPratica), "VersatoTotaleAttuale", false);
            public static string Residuo =
                AttributeExtensions.GetDisplayName(typeof(TormeRa.Model.Condomini.Pratiche.RataPratica), "Residuo", false);
        }

        /// <summary>
        /// These names follow InfoRataPratica's properties, not RataPratica's. So Importo and
        /// Versato differ from ImportoPratica and VersatoTotaleAttuale, whose labels they reuse.
        /// </summary>
        public static class Fields
        {
            public static string Importo = "Importo";
            public static string Versato = "Versato";
            public static string Residuo = "Residuo";
        }
    }
        public class InfoRataPratica : BaseModelloDataSource
        {
        /// <summary>
        /// Each definition is dropped after it is built and takes effect only through its parent
        /// argument. The three money fields get euro formatting and the two date fields get
        /// day/month/year.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Data") { FormatExpression = "dd/MM/yyyy" };
            new MergeFieldDefinition(parent, "Descrizione");
            new MergeFieldDefinition(parent, InfoRataPraticaConfig.Fields.Importo, InfoRataPraticaConfig.DisplayNames.ImportoPratica) { FormatExpression = "€ #,##0.00" };
            new MergeFieldDefinition(parent, InfoRataPraticaConfig.Fields.Versato, InfoRataPraticaConfig.DisplayNames.VersatoTotaleAttuale) { FormatExpression = "€ #,##0.00" };
            new MergeFieldDefinition(parent, InfoRataPraticaConfig.Fields.Residuo, InfoRataPraticaConfig.DisplayNames.Residuo) { FormatExpression = "€ #,##0.00" };
            new MergeFieldDefinition(parent, "Condomino");
            new MergeFieldDefinition(parent, "UltimoVersamento", "Ultimo Versamento") { FormatExpression = "dd/MM/yyyy" };
        }

        public InfoRataPratica(int index)
        {
            // Sample rows are spaced one day apart from a fixed start, so index 3 falls three days
            // after it. Residuo works out to 100 - 15 = 85.
            Data = new DateTime(2013, 1, 1).AddDays(index);
            Descrizione = TestData("DESCRIZIONE", index);
            Importo = 100;
            Versato = 15;
            Residuo = Importo - Versato;
            Condomino = TestData("CONDOMINO", index);
            UltimoVersamento = DateTime.Today;
        }

        /// <summary>
        /// Date, description and holder come from the underlying rata, while the three amounts come
        /// from the RataPratica itself. Residuo is copied as given, not computed.
        /// </summary>
        public InfoRataPratica(RataPratica rata)
        {
            Data = rata.Rata.DataScadenza;
            Descrizione = rata.Rata.Descrizione;
            Importo = rata.ImportoPratica;
            Versato = rata.VersatoTotaleAttuale;
            Residuo = rata.Residuo;
            Condomino = rata.Rata.Intestatario.DescrizioneConUnitaRuolo;
            UltimoVersamento = rata.UltimoVersamento;
        }

        public DateTime Data { get; set; }

        public String Descrizione { get; set; }

        public decimal Importo { get; set; }

        public decimal Versato { get; set; }

        public decimal Residuo { get; set; }

        public String Condomino { get; set; }

        public DateTime? UltimoVersamento { get; set; }
    }
}
