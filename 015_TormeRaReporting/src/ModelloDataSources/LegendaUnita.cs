/*
 * Builds the unit legend for reports from unit holders as code and description pairs. It takes one
 * holder or many, and for many it drops duplicates and sorts by code. The index constructor gives
 * preview placeholders, and ToString joins the pair into one label.
 */
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Utils;

namespace TormeRa.Reporting.ModelloDataSources
{
    public class LegendaUnita : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, nameof(Codice));
            new MergeFieldDefinition(parent, nameof(Descrizione));
        }
        public LegendaUnita(int index)
        {
            Codice = TestData("COD", index);
            Descrizione = TestData("DESCRIZIONE", index);
        }
        public static List<LegendaUnita> GetElenco(IntestatarioUnitaImmobiliare intestatario)
        {
            return new List<LegendaUnita>
            {
                new LegendaUnita(intestatario.CodiceUnitaInGestione, intestatario.DescrizioneUnitaInGestione)
            };
        }
        public static List<LegendaUnita> GetElenco(IEnumerable<IntestatarioUnitaImmobiliare> elenco)
        {
            // Grouping on the code and description pair collapses duplicates, but one code with
            // two descriptions gives two entries. For example, A1 Box, A1 Box, B2 Cantina yields
            // A1 then B2.
            return elenco.GroupBy(u => new { u.CodiceUnitaInGestione, u.DescrizioneUnitaInGestione }).OrderBy(uG => uG.Key.CodiceUnitaInGestione).Select(uG => new LegendaUnita(uG.Key.CodiceUnitaInGestione, uG.Key.DescrizioneUnitaInGestione)).ToList();
        }
        public LegendaUnita(string codice, string descrizione)
        {
            Codice = codice;
            Descrizione = descrizione;
        }

        public string Codice { get; set; }

        public string Descrizione { get; set; }

        /// <summary>
        /// With both set the result is "A1 - Box". Otherwise it returns the non-blank code, else
        /// the description, which may itself be null or blank.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrWhiteSpace(Codice) && !string.IsNullOrWhiteSpace(Descrizione))
            {
                return $"{Codice} - {Descrizione}";
            }
            return !string.IsNullOrWhiteSpace(Codice) ? Codice : Descrizione;
        }
    }
}
