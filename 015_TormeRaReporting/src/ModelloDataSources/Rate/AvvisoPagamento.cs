/*
 * Builds the merge data for a payment notice ("avviso di pagamento") print template and declares
 * the template fields that bind to it. The constructor that takes a model notice copies its
 * recipient, building and numbering. It groups the notice's rates by management period into
 * InfoGestioneAvviso/InfoRataAvviso rows, and collects the bank accounts for periods that have
 * their own. The index constructors fill the same shape from TestData and fixed amounts. Totals
 * are computed on each read from Gestioni.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Avvisi;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.Rate;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;

namespace TormeRa.Reporting.ModelloDataSources.Rate
{
    public class AvvisoPagamento : CambiaDestinatarioDataSource, IModelloDataSource
    {
        /// <summary>
        /// Declares the field tree the template can use; Complex entries get nested fields from the
        /// child type and Collection entries declare the per-item fields. DestinatarioOriginale is
        /// declared here but no constructor in this class assigns it.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            CreateDateMergeField(parent, "DataGenerazione", "Data Generazione");
            new MergeFieldDefinition(parent, "CodiceGruppo", "Codice Gruppo");
            new MergeFieldDefinition(parent, "NumeroAvviso", "Nr. Avviso");
            new MergeFieldDefinition(parent, "TotaleRate", "Tot. Rate");
            new MergeFieldDefinition(parent, "TotaleVersato", "Tot. Versato");
            new MergeFieldDefinition(parent, "TotaleResiduo", "Tot. Residuo");
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Soggetto", "Soggetto", MergeFieldType.Complex));
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "DestinatarioOriginale", "Destinatario Originale", MergeFieldType.Complex));
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
            LegendaUnita.FillMergeFields(new MergeFieldDefinition(parent, "Unita", "Unita", MergeFieldType.Collection));
            InfoGestioneAvviso.FillMergeFields(new MergeFieldDefinition(parent, "Gestioni", "Gestioni", MergeFieldType.Collection));
            ContoGestione.FillMergeFields(new MergeFieldDefinition(parent, "ContiGestioni", "C/C Gestioni", MergeFieldType.Collection));
        }

        /// <summary>
        /// Fills every list with a fixed count (3 periods, 4 units, 2 accounts), so the layout can
        /// be filled without a model notice; neither Hide flag is set, so both unit legends stay
        /// visible.
        /// </summary>
        public AvvisoPagamento(int index)
        {
            this.Soggetto = new DestinatarioComunicazione(index);
            this.Condominio = new Condominio(index);
            this.DataGenerazione = DateTime.Today;
            this.CodiceGruppo = TestData("Codice Gruppo", index);
            this.NumeroAvviso = TestData("Nr. AVVISO", index);
            this.Gestioni = new List<InfoGestioneAvviso>();
            for (int i = 0; i < 3; i++)
            {
                this.Gestioni.Add(new InfoGestioneAvviso(i));
            }
            this.Unita = new List<LegendaUnita>();
            for (int i = 0; i < 4; i++)
            {
                this.Unita.Add(new LegendaUnita(i));
            }

            this.ContiGestioni = new List<ContoGestione>();
            for (int i = 0; i < 2; i++)
            {
                this.ContiGestioni.Add(new ContoGestione(i));
            }
        }
        
        public AvvisoPagamento(TormeRa.Model.Gestioni.Avvisi.AvvisoPagamento item)
        {
            // The explicit cast throws InvalidCastException if the notice's Soggetto does not
            // implement IDestinatarioComunicazione.
            this.Soggetto = new DestinatarioComunicazione((IDestinatarioComunicazione)item.Soggetto);
            this.Condominio = new Condominio(item.GruppoAvvisi.Condominio);
            this.DataGenerazione = item.GruppoAvvisi.DataGenerazione;
            // When the codes are numeric each is padded to three digits, e.g. building 7 and
            // studio 12 give "007-012".
            this.CodiceGruppo = string.Format("{0:000}-{1:000}", item.GruppoAvvisi.Condominio.Codice, item.GruppoAvvisi.Condominio.Studio.Codice);
            // Notice and group numbers are padded to four digits, then the four-digit year of the
            // generation date follows, e.g. notice 5 in group 3 gives "0005-0003/" and the year.
            this.NumeroAvviso = string.Format("{0:0000}-{1:0000}/{2:yyyy}", item.NumeroAvviso, item.GruppoAvvisi.NumeroGruppo, item.GruppoAvvisi.DataGenerazione);

            // This rate list is only used to build the unit legend; CompilaGestioni works on the
            // AvvisoRata items so it can read the paid amount too.
            var rate = item.AvvisiRate.Select(x => x.Rata).ToList();

            this.CompilaGestioni(item.AvvisiRate.ToList());
            this.Unita = LegendaUnita.GetElenco(rate.Select(x => x.Intestatario));
            // Exactly one of the two legend positions is hidden: 11 or more units hides the top
            // legend, 10 or fewer (including none) hides the footer one.
            if (Unita.Count > 10)
            {
                this.HideUnitaTop = true;
            }
            else
            {
                this.HideUnitaPiePagina = true;
            }

        }

        /// <summary>
        /// Replaces Gestioni and ContiGestioni with lists rebuilt from the given rates; an empty
        /// list yields two empty lists and all totals zero.
        /// </summary>
        private void CompilaGestioni(List<AvvisoRata> rate)
        {
            // Grouping is by the Gestione object itself, so each distinct period instance becomes
            // one section.
            var groupGestioni = rate.GroupBy(r => r.Rata.Intestatario.Gestione)
                .Select(rG => new {Gestione = rG.Key, Rate = rG.ToList()}).ToList();
            this.Gestioni = new List<InfoGestioneAvviso>();

            // Sections are ordered by period start, ties broken by the Gestione default ordering;
            // rows inside a section by due date, then unit code.
            foreach (var g in groupGestioni.OrderBy(x => x.Gestione.Inizio).ThenBy(x => x.Gestione))
            {
                var g2 = new InfoGestioneAvviso(g.Gestione.Descrizione);
                foreach (var r in g.Rate.OrderBy(x => x.Rata.DataScadenza).ThenBy(x => x.Rata.Intestatario.CodiceUnitaInGestione))
                {
                    // Versato comes from the AvvisoRata, not the Rata, so it is the amount paid
                    // against this notice entry.
                    g2.Rate.Add(new InfoRataAvviso(r.Rata.DataScadenza, r.Rata.Descrizione, r.Rata.Intestatario.CodiceUnitaInGestione, r.Rata.Intestatario.UnitaImmobiliare.Interno, r.Rata.Intestatario.DescrizioneUnitaInGestione, r.Rata.Importo, r.Rata.Conguaglio, r.Rata.Arrotondamenti, r.Versato));
                }

                this.Gestioni.Add(g2);
            }

            this.ContiGestioni = new List<ContoGestione>();
            // Accounts are listed only for periods with a custom current account, sorted by
            // description; if none has one, ContiGestioni stays empty rather than null.
            if (groupGestioni.Any(x => x.Gestione.HasContoCorrentePersonalizzato) is bool haveCCP && haveCCP)
            {
                groupGestioni.Where(x => x.Gestione.HasContoCorrentePersonalizzato).Select(x => x.Gestione).Distinct().OrderBy(x => x.Descrizione)
                    .ToList().ForEach(x =>
                    {
                        this.ContiGestioni.Add(new ContoGestione(x));
                    });
            }
        }
        public DateTime DataGenerazione { get; set; }
        public string CodiceGruppo { get; set; }
        public string NumeroAvviso { get; set; }

        public Condominio Condominio { get; set; }
        public List<InfoGestioneAvviso> Gestioni { get; set; }
        public List<ContoGestione> ContiGestioni { get; set; }
        public List<LegendaUnita> Unita { get; set; }
        public bool HideUnitaTop { get; set; }
        public bool HideUnitaPiePagina { get; set; }

        /// <summary>
        /// Sums over every row of every section; both constructors assign Gestioni, so it is never
        /// null here.
        /// </summary>
        public decimal TotaleRate => this.Gestioni.Sum(x => x.Rate.Sum(r => r.TotaleRata));
        public decimal TotaleVersato => this.Gestioni.Sum(x => x.Rate.Sum(r => r.Versato));
        public decimal TotaleResiduo => this.Gestioni.Sum(x => x.Rate.Sum(r => r.Residuo));
    }

    /// <summary>
    /// One management-period section of the notice, holding its rate rows in print order.
    /// </summary>
    public class InfoGestioneAvviso : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Descrizione");
            InfoRataAvviso.FillMergeFields(new MergeFieldDefinition(parent, "Rate", "Rate", MergeFieldType.Collection));
        }

        public InfoGestioneAvviso(int index)
        {
            this.Descrizione = TestData("GESTIONE", index);
            this.Rate = new List<InfoRataAvviso>();
            for (int i = 0; i < 4; i++)
            {
                this.Rate.Add(new InfoRataAvviso(i));
            }
        }

        /// <summary>
        /// Starts with an empty Rate list that CompilaGestioni fills.
        /// </summary>
        public InfoGestioneAvviso(string descrizione)
        {
            this.Descrizione = descrizione;
            this.Rate = new List<InfoRataAvviso>();
        }

        public string Descrizione { get; set; }
        public List<InfoRataAvviso> Rate { get; set; }
    }

    /// <summary>
    /// One rate row; TotaleRata and Residuo are derived, so only the stored amounts need setting.
    /// </summary>
    public class InfoRataAvviso : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Data");
            new MergeFieldDefinition(parent, "Descrizione");
            new MergeFieldDefinition(parent, "Importo");
            new MergeFieldDefinition(parent, "Conguaglio");
            new MergeFieldDefinition(parent, "CodiceUnita");
            new MergeFieldDefinition(parent, "InternoUnita");
            new MergeFieldDefinition(parent, "DescrizioneUnita");
            new MergeFieldDefinition(parent, "Arrotondamento");
            new MergeFieldDefinition(parent, "TotaleRata");
            new MergeFieldDefinition(parent, "Versato");
            new MergeFieldDefinition(parent, "Residuo");
        }

        /// <summary>
        /// Sample row with fixed amounts: 100 + 100 + 20 gives TotaleRata 220 and, with 50 paid,
        /// Residuo 170; Data is offset by index days.
        /// </summary>
        public InfoRataAvviso(int index)
        {
            this.Data = new DateTime(2013, 1, 1).AddDays(index);
            this.Descrizione = TestData("DESCRIZIONE", index);
            this.CodiceUnita = TestData("UI", index);
            this.InternoUnita = TestData("INT", index);
            this.DescrizioneUnita = TestData("DU", index);
            this.Importo = 100;
            this.Conguaglio = 100;
            this.Arrotondamento = 20;
            this.Versato = 50;
        }

        public InfoRataAvviso(DateTime data, string descrizione, string codiceUnita, string internoUnita, string desUnita,
            decimal importo, decimal conguaglio, decimal arrotondamento, decimal versato)
        {
            this.Data = data;
            this.Descrizione = descrizione;
            this.CodiceUnita = codiceUnita;
            this.DescrizioneUnita = desUnita;
            this.Importo = importo;
            this.Conguaglio = conguaglio;
            this.Arrotondamento = arrotondamento;
            this.Versato = versato;
            this.InternoUnita = internoUnita;
        }

        public DateTime Data { get; set; }
        public string Descrizione { get; set; }
        public string CodiceUnita { get; set; }
        public string InternoUnita { get; set; }
        public string DescrizioneUnita { get; set; }
        public decimal Importo { get; set; }
        public decimal Conguaglio { get; set; }
        public decimal Arrotondamento { get; set; }
        /// <summary>
        /// Rounding is added as stored, so a negative Arrotondamento lowers the total.
        /// </summary>
        public decimal TotaleRata => this.Importo + this.Conguaglio + this.Arrotondamento;
        public decimal Versato { get; set; }
        /// <summary>
        /// Goes negative when more was paid than the rate total.
        /// </summary>
        public decimal Residuo => this.TotaleRata - this.Versato;
    }
}
