/*
 * Prepares the data a template needs to write about a legal case. This covers the studio, the
 * condominium, the recipient, the lawyer, the case's protocol, type, court and dates, its
 * counterparties, and its instalments and payments with totals. FillMergeFields declares those
 * fields, including four collections and three formatted totals whose names come from
 * ComunicazionePraticaLegaleConfig. Both constructors fill the lists first and then call
 * PopolaTotaliCalcolati, which derives the totals from Rate, so that call must stay after Rate is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini.Pratiche;
using DevExpress.Xpo;

namespace TormeRa.Reporting.ModelloDataSources.PraticheLegali
{
    public class ComunicazionePraticaLegale : BaseModelloDataSource, IModelloDataSource
    {

        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            StudioAmministratori.FillMergeFields(new MergeFieldDefinition(parent, "Studio", "Studio", MergeFieldType.Complex));
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Soggetto", "Soggetto",
                MergeFieldType.Complex));
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Legale", "Legale",
                MergeFieldType.Complex));
            new MergeFieldDefinition(parent, "NumeroProtocollo", "Numero Protocollo");
            new MergeFieldDefinition(parent, "AnnoProtocollo", "Anno Protocollo");
            new MergeFieldDefinition(parent, "NumeroPratica", "Nr. Pratica");
            new MergeFieldDefinition(parent, "Descrizione", "Descrizione");
            new MergeFieldDefinition(parent, "TipoPratica", "Tipo Pratica");
            new MergeFieldDefinition(parent, "GradoGiudizio", "Grado Giudizio");
            new MergeFieldDefinition(parent, "Tribunale", "Tribunale");
            new MergeFieldDefinition(parent, "Sentenza", "Sentenza");
            new MergeFieldDefinition(parent, "Note", "Note");
            CreateDateMergeField(parent, "DataPratica", "Data Pratica");
            CreateDateMergeField(parent, "DataChiusura", "Data Chiusura");
            InfoControparte.FillMergeFields(new MergeFieldDefinition(parent, "Controparti", "Controparti", MergeFieldType.Collection));
            InfoControparteCensita.FillMergeFields(new MergeFieldDefinition(parent, "ContropartiCensite", "Controparti Censite", MergeFieldType.Collection));
            // The three total fields take their names and labels from the config constants instead
            // of literals. Each one pairs with one of the total properties below, formatted as a
            // euro amount with two decimals.
            var totRate = new MergeFieldDefinition(parent, ComunicazionePraticaLegaleConfig.Fields.TotaleRate, ComunicazionePraticaLegaleConfig.DisplayNames.TotaleRate);
            totRate.FormatExpression = "€ #,##0.00";

            var totVers = new MergeFieldDefinition(parent, ComunicazionePraticaLegaleConfig.Fields.TotaleVersato, ComunicazionePraticaLegaleConfig.DisplayNames.TotaleVersato);
            totVers.FormatExpression = "€ #,##0.00";

            var totRes = new MergeFieldDefinition(parent, ComunicazionePraticaLegaleConfig.Fields.TotaleResiduo, ComunicazionePraticaLegaleConfig.DisplayNames.TotaleResiduo);
            totRes.FormatExpression = "€ #,##0.00";

            InfoRataPratica.FillMergeFields(new MergeFieldDefinition(parent, "Rate", "Rate", MergeFieldType.Collection));
            // The payment row type is written with its full namespace because, inside this class,
            // the short name Rate binds to the Rate property.
            TormeRa.Reporting.ModelloDataSources.Rate.InfoVersamento.FillMergeFields(new MergeFieldDefinition(parent, "Versamenti", "Versamenti", MergeFieldType.Collection));
        }

        /// <summary>
        /// Sample case: the protocol number is today's day of the year (1 to 366) and the protocol
        /// year is the current year. It has three of each counterparty kind, five rates and five
        /// payments. The sample payments are generated independently of the rates, so the totals
        /// come only from the sample rates.
        /// </summary>
        public ComunicazionePraticaLegale(int i)
        {
            Studio = new StudioAmministratori(i);
            Condominio = new Condominio(i);
            Soggetto = new DestinatarioComunicazione(i);
            Legale = new DestinatarioComunicazione(i);
            NumeroProtocollo = DateTime.Today.DayOfYear;
            AnnoProtocollo = DateTime.Today.Year;
            NumeroPratica = TestData("NUMERO PRATICA", i);
            Descrizione = TestData("DESCRIZIONE", i);
            TipoPratica = TestData("TIPO PRATICA", i);
            GradoGiudizio = TestData("GRADO GIUDIZIO", i);
            Tribunale = TestData("TRIBUNALE", i);
            Sentenza = TestData("SENTENZA", i);
            Note = TestData("NOTE", i);
            DataPratica = DateTime.Today;
            DataChiusura = DateTime.Today;
            Controparti = GetTestData<InfoControparte>(3);
            ContropartiCensite = GetTestData<InfoControparteCensita>(3);
            Rate = GetTestData<InfoRataPratica>(5);
            Versamenti = GetTestData<TormeRa.Reporting.ModelloDataSources.Rate.InfoVersamento>(5);
            PopolaTotaliCalcolati();
        }

        /// <summary>
        /// Real case: Soggetto is the recipient passed in, and Legale comes from the case. The case
        /// type and the degree of judgment are stored as their description texts.
        /// </summary>
        public ComunicazionePraticaLegale(Pratica item, IDestinatarioComunicazione destinatario)
        {
            Studio = new StudioAmministratori(item.Condominio.Studio);
            Condominio = new Condominio(item.Condominio);
            Soggetto = new DestinatarioComunicazione(destinatario);
            Legale = new DestinatarioComunicazione(item.Legale);
            NumeroProtocollo = item.NumeroProtocollo;
            AnnoProtocollo = item.AnnoProtocollo;
            NumeroPratica = item.NumeroPratica;
            Descrizione = item.Descrizione;
            TipoPratica = item.TipoPratica.GetDescrizione();
            GradoGiudizio = item.GradoPratica.GetDescrizione();
            Tribunale = item.Tribunale;
            Sentenza = item.Sentenza;
            Note = item.Note;
            DataPratica = item.DataPratica;
            DataChiusura = item.DataChiusuraPratica;

            // Both lists start empty, so any case type other than the two below still gets empty
            // collections and zero totals.
            Rate = new List<InfoRataPratica>();
            Versamenti = new List<TormeRa.Reporting.ModelloDataSources.Rate.InfoVersamento>();

            // Rates and payments are gathered only for an action against a condominium owner or
            // for a decree.
            if (item.TipoPratica == TormeRa.Model.Condomini.Pratiche.TipoPratica.AzioneVersoCondomino ||
                item.TipoPratica == TormeRa.Model.Condomini.Pratiche.TipoPratica.Decreto)
            {
                // Rates run by due date, then by the holder's name. Each rate's payments are
                // appended right after that rate, so Versamenti follows the same order. A payment
                // linked to more than one of these rates is listed once for each of them.
                foreach (var rataPratica in item.RateCollegate.OrderBy(x=>x.Rata.DataScadenza).ThenBy(x => x.Rata.Intestatario.Soggetto.Denominazione))
                {
                    var newItem = new InfoRataPratica(rataPratica);
                    Rate.Add(newItem);

                    var versamenti = rataPratica.Rata.Versamenti.ToList();
                    foreach (var versamento in versamenti)
                    {
                        var infoVersamento = new TormeRa.Reporting.ModelloDataSources.Rate.InfoVersamento(versamento.Versamento);
                        Versamenti.Add(infoVersamento);
                    }                    
                }
            }

            Controparti = new List<InfoControparte>();

            // The source is sorted by its counterparty type and description, and the built rows
            // are then sorted again by their own Tipo and Descrizione. OrderBy is stable, so the
            // first order only decides between rows that tie on the second.
            foreach (var contro in item.ContropartiPratica.OrderBy(x => x.TipoContropartePratica)
                         .ThenBy(x => x.Descrizione))
            {
                Controparti.Add(new InfoControparte(contro));
            }

            if (Controparti.Any())
            {
                Controparti = Controparti.OrderBy(x => x.Tipo).ThenBy(x => x.Descrizione).ToList();
            }

            ContropartiCensite = new List<InfoControparteCensita>();

            foreach (var contro in item.ContropartiCensitePratica.OrderBy(x => x.TipoContropartePratica).ThenBy(x => x.DescrizioneControparte))
            {
                ContropartiCensite.Add(new InfoControparteCensita(contro));
            }

            if (ContropartiCensite.Any())
            {
                // Registered counterparties end up ordered by type, then by the name of the linked
                // counterpart.
                ContropartiCensite = ContropartiCensite.OrderBy(x => x.Tipo).ThenBy(x => x.Controparte.Denominazione).ToList();
            }

            PopolaTotaliCalcolati();
        }

        /// <summary>
        /// Sums Importo, Versato and Residuo across Rate. Versamenti is not read here, so payments
        /// count only through the rates. For example, rates of 100 and 250, paid 100 and 50, with
        /// residuals of 0 and 200, give totals of 350, 150 and 200. A null Rate leaves all three
        /// totals at 0.
        /// </summary>
        private void PopolaTotaliCalcolati()
        {
            if (Rate == null)
            {
                return;
            }
            TotaleRate = Rate.Sum(x => x.Importo);
            TotaleVersato = Rate.Sum(x => x.Versato);
            TotaleResiduo = Rate.Sum(x => x.Residuo);
        }

        public StudioAmministratori Studio { get; set; }
        public Condominio Condominio { get; set; }
        public DestinatarioComunicazione Soggetto { get; set; }
        public DestinatarioComunicazione Legale { get; set; }
        public Int32 NumeroProtocollo { get; set; }
        public Int32 AnnoProtocollo { get; set; }
        public String NumeroPratica { get; set; }
        public String Descrizione { get; set; }
        public String TipoPratica { get; set; }
        public String GradoGiudizio { get; set; }
        public String Tribunale { get; set; }
        public String Sentenza { get; set; }
        public String Note { get; set; }
        public DateTime DataPratica { get; set; }
        public DateTime? DataChiusura { get; set; }
        public List<InfoControparte> Controparti { get; set; }
        public List<InfoControparteCensita> ContropartiCensite { get; set; }
        public List<InfoRataPratica> Rate { get; set; }
        public List<TormeRa.Reporting.ModelloDataSources.Rate.InfoVersamento> Versamenti { get; set; }

        [DisplayName("Totale rate")]
        public Decimal TotaleRate { get; set; }
        [DisplayName("Totale versato")]
        public Decimal TotaleVersato { get; set; }
        [DisplayName("Totale residuo")]
        public Decimal TotaleResiduo { get; set; }
    }
}
