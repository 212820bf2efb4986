/*
 * Turns an elaborated budget into one report data source per subject, and declares the merge
 * fields that templates can bind to those sources. GeneraDataSource first flattens every
 * ripartition detail from all mastri and their conti into one list. It then hands that same list
 * to each instance it builds, either one per prospetto or one per subject when prospetti are
 * merged. Instances whose Mastri list is empty are dropped, so subjects with nothing to show
 * produce no output. The index-based constructor builds fixed sample data instead of reading an
 * elaboration.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi
{
    public partial class RipartizionePersonaleConsuntivo : CambiaDestinatarioDataSource
    {
        public static List<DataSourceSoggetto<RipartizionePersonaleConsuntivo>> GeneraDataSource(IElaborazionePreventivoConsuntivo elaborato, Preventivo preventivo,
            List<IProspettoIntestatario> prospetti, bool accorpata)
        {
            List<DataSourceSoggetto<RipartizionePersonaleConsuntivo>> dataSources = new List<DataSourceSoggetto<RipartizionePersonaleConsuntivo>>();
            // Built once and passed to every instance below, so the flattening runs once per call
            // rather than once per subject or prospetto.
            List<DettaglioRipartizione> ripartizioni = elaborato.MastriElaborazione.SelectMany(m => m.ContiElaborazione.SelectMany(c => c.Ripartizioni)).ToList();


            // Merged mode groups prospetti by Soggetto and sorts the groups by Denominazione, so
            // three prospetti belonging to two subjects give at most two sources.
            if (accorpata)
            {
                // Accorpo per soggetto
                foreach (var accorpaPerSoggetto in prospetti.GroupBy(r => r.Intestatario.Soggetto)
                                                            .OrderBy(rG => rG.Key.Denominazione)
                                                            .Select(rG => new { Soggetto = rG.Key, Prospetti = rG.ToList() }))
                {
                    var ds = new RipartizionePersonaleConsuntivo(elaborato, preventivo, accorpaPerSoggetto.Soggetto, accorpaPerSoggetto.Prospetti, ripartizioni);
                    // Sources with no mastri are skipped, so the returned list can be shorter than
                    // the number of subjects or prospetti, or even empty.
                    if (ds.Mastri.Count > 0)
                        dataSources.Add(new DataSourceSoggetto<RipartizionePersonaleConsuntivo>(accorpaPerSoggetto.Soggetto, ds));
                }
            }
            else
            {
                // Non-merged mode keeps input order and builds one source per prospetto, so a
                // subject holding two prospetti appears twice.
                foreach (var prospetto in prospetti)
                {
                    var ds = new RipartizionePersonaleConsuntivo(elaborato, preventivo, prospetto, ripartizioni);
                    if (ds.Mastri.Count > 0)
                        dataSources.Add(new DataSourceSoggetto<RipartizionePersonaleConsuntivo>(prospetto.Intestatario.Soggetto, ds));
                }
            }
            return dataSources;
        }

        /// <summary>
        /// Each definition is created with parent and its return value is not kept. Complex parts
        /// delegate to their own FillMergeFields, Unita and Mastri are declared as collections, and
        /// the remaining fields are flat amounts.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            TormeRa.Reporting.ModelloDataSources.Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
            TormeRa.Reporting.ModelloDataSources.Gestione.FillMergeFields(new MergeFieldDefinition(parent, "Gestione", "Gestione", MergeFieldType.Complex));
            TormeRa.Reporting.ModelloDataSources.ContoCorrente.FillMergeFields(new MergeFieldDefinition(parent, "ContoCorrente", "Conto Corrente", MergeFieldType.Complex));
            // The same DestinatarioComunicazione layout is used twice, once under Soggetto and
            // once under DestinatarioOriginale.
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Soggetto", "Soggetto", MergeFieldType.Complex));
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "DestinatarioOriginale", "Destinatario Originale", MergeFieldType.Complex));

            LegendaUnita.FillMergeFields(new MergeFieldDefinition(parent, "Unita", "Unita", MergeFieldType.Collection));
            RipartizionePersonaleMastroConsuntivo.FillMergeFields(new MergeFieldDefinition(parent, "Mastri", "Mastri", MergeFieldType.Collection));
            new MergeFieldDefinition(parent, "TipoRiepilogo", "Tipo Riepilogo");


            // The format sections are positive;negative;zero. Because the negative section is
            // empty, negatives reuse the first pattern, and zero prints "-". For example, 1234.5
            // shows as "€ 1,234.50" under a culture with comma grouping, while 0 shows "-".
            new MergeFieldDefinition(parent, "Versamenti", "Versamenti") { FormatExpression = "€ #,##.00;;-" };
            new MergeFieldDefinition(parent, "VersamentoPrev", "Versamento Prev.") { FormatExpression = "€ #,##.00;;-" };

            new MergeFieldDefinition(parent, "TotaleSaldo", "Tot. Saldo") { FormatExpression = "€ #,##.00;;-" };
            new MergeFieldDefinition(parent, "TotaleSaldoOrdinario", "Saldo ordinario") { FormatExpression = "€ #,##.00;;-" };
            new MergeFieldDefinition(parent, "TotaleSaldoStraordinario", "Saldo straordinario") { FormatExpression = "€ #,##.00;;-" };
            new MergeFieldDefinition(parent, "TotaleRipartizioni", "Tot. Ripartizioni") { FormatExpression = "€ #,##.00;;-" };
            new MergeFieldDefinition(parent, "TotalePreventivi", "Tot. Preventivi") { FormatExpression = "€ #,##.00;;-" };
            new MergeFieldDefinition(parent, "TotaleComparativo", "Tot. Comparativo") { FormatExpression = "€ #,##.00;;-" };
            new MergeFieldDefinition(parent, "SaldoAttuale", "Saldo Attuale") { FormatExpression = "€ #,##.00;;-" };

            new MergeFieldDefinition(parent, "TotaleAnnoPrecedente", "Rate non Pagate") { FormatExpression = "€ #,##.00;;-" };
        }

        /// <summary>
        /// Sample instance: the index is passed to Condominio, Gestione and TestData, and five
        /// Unita and five Mastri are built from indexes 0 to 4.
        /// </summary>
        public RipartizionePersonaleConsuntivo(int index)
        {
            Condominio = new Condominio(index);
            Gestione = new Gestione(index);
            TipoRiepilogo = TestData("TIPO RIEPILOGO", index);

            Unita = new List<LegendaUnita>();
            for (var i = 0; i < 5; i++)
                Unita.Add(new LegendaUnita(i));

            Mastri = new List<RipartizionePersonaleMastroConsuntivo>();
            for (var i = 0; i < 5; i++)
                Mastri.Add(new RipartizionePersonaleMastroConsuntivo(i));


            // Fixed sample totals: ordinary 100 and extraordinary 50, with the same values for
            // preventivo and consuntivo.
            TotaleSaldoOrdinarioPreventivo = 100;
            TotaleSaldoOrdinarioConsuntivo = 100;

            TotaleSaldoStraordinarioPreventivo = 50;
            TotaleSaldoStraordinarioConsuntivo = 50;
        }
    }
}
