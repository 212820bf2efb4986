/*
 * Builds the report data for RipartizioneIstantanea: a list of ripartizioni, the amounts per
 * intestatario row by row, the same amounts merged per soggetto, and two totals. The static
 * FillMergeFields methods register, under a parent MergeFieldDefinition, the field tree a template
 * can bind to, and each list class adds its own fields beneath a collection node. The int
 * constructors fill fixed sample rows through TestData, while the other constructors copy from Dto
 * rows. Both root constructors fill the lists first and then compute the totals from them, so the
 * totals match the lists at construction but are not recomputed if the lists change later.
 */
using TormeRa.Common.Extensions;
using TormeRa.Dto.Rate;
using TormeRa.Model.Anagrafiche;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.Assemblee
{
    public class RipartizioneIstantanea : BaseModelloDataSource
    {
        /// <summary>
        /// Each collection node is created here and handed to the item class, which attaches that
        /// item's fields as its children; the two totals are leaf fields formatted as euro amounts
        /// with two decimals and thousands separators.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            RipartizioneIstantaneaRipartizione.FillMergeFields(new MergeFieldDefinition(parent, "Ripartizioni", "Ripartizioni", MergeFieldType.Collection));
            RipartizioneIstantaneaImportoAccorpato.FillMergeFields(new MergeFieldDefinition(parent, "Accorpati", "Accorpati", MergeFieldType.Collection));
            RipartizioneIstantaneaImportoDettagliato.FillMergeFields(new MergeFieldDefinition(parent, "Dettagliati", "Accorpati", MergeFieldType.Collection));
            var c = new MergeFieldDefinition(parent, "TotaleRipartizioni", "Tot. Ripartizioni"); c.FormatExpression = "€ #,##0.00";
            var c1 = new MergeFieldDefinition(parent, "TotaleSuddivisioni", "Tot. Suddivisioni"); c1.FormatExpression = "€ #,##0.00";
        }

        /// <summary>
        /// Sample content: 5 ripartizioni and 25 rows each of dettagliati and accorpati, every
        /// amount 100, so TotaleRipartizioni comes to 500 and TotaleSuddivisioni to 2500.
        /// </summary>
        public RipartizioneIstantanea(int index)
        {
            this.Ripartizioni = new List<RipartizioneIstantaneaRipartizione>();
            this.Accorpati = new List<RipartizioneIstantaneaImportoAccorpato>();
            this.Dettagliati = new List<RipartizioneIstantaneaImportoDettagliato>();
            for (int i = 0; i < 5; i++)
            {
                this.Ripartizioni.Add(new RipartizioneIstantaneaRipartizione(i));
            }

            for (int i = 0; i < 25; i++)
            {
                this.Dettagliati.Add(new RipartizioneIstantaneaImportoDettagliato(i));
            }

            for (int i = 0; i < 25; i++)
            {
                this.Accorpati.Add(new RipartizioneIstantaneaImportoAccorpato(i));
            }
            this.TotaleRipartizioni = Ripartizioni.Sum(x => x.Importo);
            this.TotaleSuddivisioni = Dettagliati.Sum(x => x.Importo);
        }

        /// <summary>
        /// A null list makes the LINQ calls throw ArgumentNullException; empty lists give empty
        /// collections and both totals 0.
        /// </summary>
        public RipartizioneIstantanea(List<Dto.Rate.RipartizioneIstantaneaRipartizione> ripartizioni, List<RipartizioneIstantaneaImportoIntestatario> importi)
        {
            this.Ripartizioni = ripartizioni.Select(x => new RipartizioneIstantaneaRipartizione(x)).ToList();
            // Rows are sorted on the source Codice before it is turned into a string, so the order
            // follows that value's own comparison rather than text order.
            this.Dettagliati = importi.OrderBy(x => x.Codice).Select(x => new RipartizioneIstantaneaImportoDettagliato(x)).ToList();
            // Rows sharing an IdSoggetto collapse into one entry whose amount is their sum and
            // whose name is the greatest Denominazione in the group; for example, rows of 30 and
            // 20 for the same soggetto give one accorpato of 50. Each importo lands in exactly one
            // group, so the accorpati add up to the same figure as TotaleSuddivisioni.
            var accorpati = importi.GroupBy(x => x.IdSoggetto).Select(xG => new RipartizioneIstantaneaImportoAccorpato(xG.Max(r => r.Denominazione), xG.Sum(r => r.Importo))).ToList();
            // Sorted by name after grouping, since GroupBy keeps the order in which each
            // IdSoggetto first appears.
            this.Accorpati = accorpati.OrderBy(x => x.Denominazione).ToList();

            // Computed from the converted lists, so later edits to those lists do not update these
            // properties.
            this.TotaleRipartizioni = Ripartizioni.Sum(x => x.Importo);
            this.TotaleSuddivisioni = Dettagliati.Sum(x => x.Importo);
        }

        public List<RipartizioneIstantaneaRipartizione> Ripartizioni { get; set; }
        public List<RipartizioneIstantaneaImportoDettagliato> Dettagliati { get; set; }
        public List<RipartizioneIstantaneaImportoAccorpato> Accorpati { get; set; }

        public decimal TotaleRipartizioni { get; set; }
        public decimal TotaleSuddivisioni { get; set; }
    }

    /// <summary>
    /// One ripartizione row: an amount, a description and four flags, copied field by field from
    /// the Dto of the same name.
    /// </summary>
    public class RipartizioneIstantaneaRipartizione : BaseModelloDataSource
    {        
        public RipartizioneIstantaneaRipartizione(int index)
        {
            Importo = 100;
            Descrizione = TestData("DESCRIZIONE", index);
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
        /// The four flags share the same bool format function and X/- expression, so they are
        /// rendered alike.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            var c = new MergeFieldDefinition(parent, "Importo"); c.FormatExpression = "€ #,##0.00";
            new MergeFieldDefinition(parent, "Descrizione");
            var c1 = new MergeFieldDefinition(parent, "Conduzione"); c1.FormatFunction = "bool"; c1.FormatExpression = "X/-";
            var c2 = new MergeFieldDefinition(parent, "Usufrutto"); c2.FormatFunction = "bool"; c2.FormatExpression = "X/-";
            var c3 = new MergeFieldDefinition(parent, "Proprieta"); c3.FormatFunction = "bool"; c3.FormatExpression = "X/-";
            var c4 = new MergeFieldDefinition(parent, "NudaProprieta"); c4.FormatFunction = "bool"; c4.FormatExpression = "X/-";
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
            new MergeFieldDefinition(parent, "Codice");
            new MergeFieldDefinition(parent, "Corpo");
            new MergeFieldDefinition(parent, "Unita");
            new MergeFieldDefinition(parent, "Ruolo");
            new MergeFieldDefinition(parent, "Denominazione");
            var c = new MergeFieldDefinition(parent, "Importo"); c.FormatExpression = "€ #,##0.00";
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
        /// Codice is turned into a string and Ruolo into its short description through
        /// GetDescrizioneBreve; a null item throws NullReferenceException at the first member read.
        /// </summary>
        public RipartizioneIstantaneaImportoDettagliato(RipartizioneIstantaneaImportoIntestatario item)
        {
            this.Codice = item.Codice.ToString();
            this.Corpo = item.Corpo;
            this.Unita = item.Unita;
            this.Denominazione = item.Denominazione;
            this.Ruolo = item.Ruolo.GetDescrizioneBreve();
            this.Importo = item.Importo;
        }

        public string Codice { get; set; }
        public string Corpo { get; set; }
        public string Unita { get; set; }
        public string Ruolo { get; set; }
        public string Denominazione { get; set; }
        public decimal Importo { get; set; }
    }

    /// <summary>
    /// Holds only a name and an amount; the grouping per soggetto that produces these rows happens
    /// in RipartizioneIstantanea.
    /// </summary>
    public class RipartizioneIstantaneaImportoAccorpato : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Denominazione");
            var c = new MergeFieldDefinition(parent, "Importo"); c.FormatExpression = "€ #,##0.00";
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
