/*
 * Report data source for an instant split of amounts: the root RipartizioneIstantanea combines
 * condominium and management data with three row lists and two totals. Its FillMergeFields wires
 * Condominio and Gestione as complex nodes filled by their own classes, and wires each row class
 * as a collection node. The model-based constructor maps split lines one to one, lists every
 * holder amount sorted by code, and merges amounts per subject into one row each. Totals are
 * summed only after those lists exist. Index constructors produce sample rows.
 */
using System.Linq;
using TormeRa.Dto.Rate;
using TormeRa.Model.Gestioni;
using System.Collections.Generic;
using TormeRa.Common.Extensions;

namespace TormeRa.Reporting.ModelloDataSources.Rate
{
    public class RipartizioneIstantanea : BaseModelloDataSource, IModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            // Condominio and Gestione are complex nodes whose children come from those classes'
            // own FillMergeFields, so their fields appear nested under these names.
            TormeRa.Reporting.ModelloDataSources.Condominio.FillMergeFields(new MergeFieldDefinition(parent,
                nameof(Condominio), nameof(Condominio), MergeFieldType.Complex));
            TormeRa.Reporting.ModelloDataSources.Gestione.FillMergeFields(new MergeFieldDefinition(parent,
                nameof(Gestione), nameof(Gestione), MergeFieldType.Complex));
            RipartizioneIstantaneaRipartizione.FillMergeFields(new MergeFieldDefinition(parent, nameof(Ripartizioni), nameof(Ripartizioni), MergeFieldType.Collection));
            RipartizioneIstantaneaImportoAccorpato.FillMergeFields(new MergeFieldDefinition(parent, nameof(Accorpati), nameof(Accorpati), MergeFieldType.Collection));
            RipartizioneIstantaneaImportoDettagliato.FillMergeFields(new MergeFieldDefinition(parent, nameof(Dettagliati), nameof(Accorpati), MergeFieldType.Collection));
            MergeFieldDefinition tot = new MergeFieldDefinition(parent, nameof(TotaleRipartizioni), "Tot. Ripartizioni");
            tot.FormatExpression = "€ #,##0.00";
            MergeFieldDefinition totxx = new MergeFieldDefinition(parent, nameof(TotaleSuddivisioni), "Tot. Suddivisioni");
            totxx.FormatExpression = "€ #,##0.00";
        }

        /// <summary>
        /// Sample data has five split lines and 25 rows in each of the other lists, each worth 100.
        /// That gives TotaleRipartizioni 500 and TotaleSuddivisioni 2500.
        /// </summary>
        public RipartizioneIstantanea(int index)
        {
            Condominio = new Condominio(index);
            Gestione = new Gestione(index);
            Ripartizioni = new List<RipartizioneIstantaneaRipartizione>();
            Accorpati = new List<RipartizioneIstantaneaImportoAccorpato>();
            Dettagliati = new List<RipartizioneIstantaneaImportoDettagliato>();
            for (int a = 0; a < 5; a++)
            {
                Ripartizioni.Add(new RipartizioneIstantaneaRipartizione(a));
            }

            for (int a = 0; a < 25; a++)
            {
                Dettagliati.Add(new RipartizioneIstantaneaImportoDettagliato(a));
            }

            for (int a = 0; a < 25; a++)
            {
                Accorpati.Add(new RipartizioneIstantaneaImportoAccorpato(a));
            }
            TotaleRipartizioni = Ripartizioni.Sum(x => x.Importo);
            TotaleSuddivisioni = Dettagliati.Sum(x => x.Importo);
        }

        /// <summary>
        /// The gestione and ripartizioni parameter types are written with full names because this
        /// namespace has data source classes with the same simple names. Null lists make the LINQ
        /// calls throw. Empty lists give empty rows and totals of 0.
        /// </summary>
        public RipartizioneIstantanea(TormeRa.Model.Gestioni.Gestione gestione, List<Dto.Rate.RipartizioneIstantaneaRipartizione> ripartizioni, List<RipartizioneIstantaneaImportoIntestatario> importi)
        {
            Condominio = new Condominio(gestione.Condominio);
            Gestione = new Gestione(gestione);

            Ripartizioni = ripartizioni.Select(x => new RipartizioneIstantaneaRipartizione(x)).ToList();
            // The sort uses the source Codice value before each row turns it into text.
            Dettagliati = importi.OrderBy(x=>x.Codice).Select(x => new RipartizioneIstantaneaImportoDettagliato(x)).ToList();
            // Amounts are merged per IdSoggetto. Each merged row takes the greatest Denominazione
            // in its group by default string comparison and the sum of the group's amounts, so a
            // subject with rows of 40 and 60 yields one row of 100. Grouping keeps the total, so
            // these rows add up to the same figure as TotaleSuddivisioni.
            List<RipartizioneIstantaneaImportoAccorpato> accorpatiTemp = importi.GroupBy(x=>x.IdSoggetto).Select(xG=>
                new RipartizioneIstantaneaImportoAccorpato(xG.Max(r=>r.Denominazione), xG.Sum(r=>r.Importo))).ToList();
            // Merged rows are ordered by name for display, not by subject id.
            Accorpati = accorpatiTemp.OrderBy(x => x.Denominazione).ToList();

            // Both totals read the lists built above, so these lines must follow them.
            TotaleRipartizioni = Ripartizioni.Sum(x => x.Importo);
            TotaleSuddivisioni = Dettagliati.Sum(x => x.Importo);
        }

        public Condominio Condominio { get; set; }

        public Gestione Gestione { get; set; }

        public List<RipartizioneIstantaneaRipartizione> Ripartizioni { get; set; }

        public List<RipartizioneIstantaneaImportoDettagliato> Dettagliati { get; set; }

        public List<RipartizioneIstantaneaImportoAccorpato> Accorpati { get; set; }
        public decimal TotaleRipartizioni { get; set; }
        public decimal TotaleSuddivisioni { get; set; }
    }

    /// <summary>
    /// One split line with its amount, description and four boolean flags copied from the DTO.
    /// </summary>
    public class RipartizioneIstantaneaRipartizione : BaseModelloDataSource
    {
        public RipartizioneIstantaneaRipartizione(int index)
        {
            Importo = 100;
            Descrizione = TestData("DESCRIZIONE", index);

            // Sample flags set Conduzione and Proprieta and clear the other two, so both flag
            // outcomes appear in a template.
            Conduzione = true;
            Usufrutto = false;
            Proprieta = true;
            NudaProprieta = false;
        }

        public RipartizioneIstantaneaRipartizione(Dto.Rate.RipartizioneIstantaneaRipartizione item)
        {
            Importo = item.Importo;
            Descrizione = item.Descrizione;

            Conduzione = item.Conduzione;
            Usufrutto = item.Usufrutto;
            Proprieta = item.Proprieta;
            NudaProprieta = item.NudaProprieta;
        }

        /// <summary>
        /// Each flag uses the "bool" format function with the expression "X/-" instead of a number
        /// mask, and Importo uses the euro mask.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            MergeFieldDefinition importo = new MergeFieldDefinition(parent, nameof(Importo));
            importo.FormatExpression = "€ #,##0.00";
            MergeFieldDefinition descrizione = new MergeFieldDefinition(parent, nameof(Descrizione));
            MergeFieldDefinition conduzione = new MergeFieldDefinition(parent, nameof(Conduzione));
            conduzione.FormatFunction = "bool";
            conduzione.FormatExpression = "X/-";
            MergeFieldDefinition usufrutto = new MergeFieldDefinition(parent, nameof(Usufrutto));
            usufrutto.FormatFunction = "bool";
            usufrutto.FormatExpression = "X/-";
            MergeFieldDefinition proprieta = new MergeFieldDefinition(parent, nameof(Proprieta));
            proprieta.FormatFunction = "bool";
            proprieta.FormatExpression = "X/-";
            MergeFieldDefinition nudaProprieta = new MergeFieldDefinition(parent, nameof(NudaProprieta));
            nudaProprieta.FormatFunction = "bool";
            nudaProprieta.FormatExpression = "X/-";
        }

        public decimal Importo { get; set; }
        public string Descrizione { get; set; }

        public bool Conduzione { get; set; }
        public bool Usufrutto { get; set; }
        public bool Proprieta { get; set; }
        public bool NudaProprieta { get; set; }
    }

    public class RipartizioneIstantaneaImportoDettagliato : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            MergeFieldDefinition codice = new MergeFieldDefinition(parent, nameof(Codice));
            MergeFieldDefinition corpo = new MergeFieldDefinition(parent, nameof(Corpo));
            MergeFieldDefinition unita = new MergeFieldDefinition(parent, nameof(Unita));
            MergeFieldDefinition ruolo = new MergeFieldDefinition(parent, nameof(Ruolo));
            MergeFieldDefinition denominazione = new MergeFieldDefinition(parent, nameof(Denominazione));
            MergeFieldDefinition importo = new MergeFieldDefinition(parent, nameof(Importo));
            importo.FormatExpression = "€ #,##0.00";
        }

        public RipartizioneIstantaneaImportoDettagliato(int index)
        {
            Codice = TestData("CODICE", index);
            Corpo = TestData("CORPO", index);
            Unita = TestData("UNITA", index);
            Ruolo = TestData("RUOLO", index);
            Denominazione = TestData("DENOMINAZIONE", index);
            Importo = 100;
        }

        /// <summary>
        /// Codice is converted with ToString and Ruolo uses GetDescrizioneBreve. The other fields
        /// are copied unchanged.
        /// </summary>
        public RipartizioneIstantaneaImportoDettagliato(RipartizioneIstantaneaImportoIntestatario item)
        {
            Codice = item.Codice.ToString();
            Corpo = item.Corpo;
            Unita = item.Unita;
            Denominazione = item.Denominazione;
            Ruolo = item.Ruolo.GetDescrizioneBreve();
            Importo = item.Importo;
        }

        public string Codice { get; set; }
        public string Corpo { get; set; }
        public string Unita { get; set; }
        public string Ruolo { get; set; }
        public string Denominazione { get; set; }
        public decimal Importo { get; set; }
    }

    /// <summary>
    /// One row per subject, built by the grouping in RipartizioneIstantanea, holding a name and the
    /// summed amount.
    /// </summary>
    public class RipartizioneIstantaneaImportoAccorpato : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            MergeFieldDefinition denominazione = new MergeFieldDefinition(parent, nameof(Denominazione));
            MergeFieldDefinition importo = new MergeFieldDefinition(parent, nameof(Importo));
            importo.FormatExpression = "€ #,##0.00";
        }

        public RipartizioneIstantaneaImportoAccorpato(int index)
        {
            Denominazione = TestData("DENOMINAZIONE", index);
            Importo = 100;
        }

        public RipartizioneIstantaneaImportoAccorpato(string denominazione, decimal importo)
        {
            Denominazione = denominazione;
            Importo = importo;
        }

        public string Denominazione { get; set; }
        public decimal Importo { get; set; }
    }
}
