/*
 * Report data sources for instalment statements: InfoRata holds one instalment with its paid,
 * remaining, overdue and not-yet-due amounts, InfoGestione groups instalments, and InfoVersamento
 * holds one payment. Each class has a static FillMergeFields that registers its merge fields under
 * a parent definition, and InfoGestione hangs the InfoRata fields under its Rate collection node.
 * Index constructors build sample rows through TestData and fixed numbers, while the other
 * constructors copy values from callers or model objects.
 */
using TormeRa.Common.Extensions;
using TormeRa.Dto.Rate;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Versamenti;
using System;
using System.Collections.Generic;
using TormeRa.Model.Condomini.Pratiche;

namespace TormeRa.Reporting.ModelloDataSources.Rate
{
    public class InfoRata : BaseModelloDataSource
    {
        /// <summary>
        /// Registers each InfoRata property as a child of parent. Money fields share the euro mask
        /// with a thousands separator and two decimals, Data uses a day/month/year mask, and
        /// RataScaduta uses the "bool" format function instead of a number mask.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            MergeFieldDefinition data = new MergeFieldDefinition(parent, nameof(Data));
            data.FormatExpression = "dd/MM/yyyy";
            MergeFieldDefinition descrizione = new MergeFieldDefinition(parent, nameof(Descrizione));
            MergeFieldDefinition importo = new MergeFieldDefinition(parent, nameof(Importo));
            importo.FormatExpression = "€ #,##0.00";
            MergeFieldDefinition versato = new MergeFieldDefinition(parent, nameof(Versato));
            versato.FormatExpression = "€ #,##0.00";
            MergeFieldDefinition residuo = new MergeFieldDefinition(parent, nameof(Residuo));
            residuo.FormatExpression = "€ #,##0.00";
            MergeFieldDefinition scaduto = new MergeFieldDefinition(parent, nameof(Scaduto));
            scaduto.FormatExpression = "€ #,##0.00";
            MergeFieldDefinition nonScaduto = new MergeFieldDefinition(parent, nameof(NonScaduto));
            nonScaduto.FormatExpression = "€ #,##0.00";
            MergeFieldDefinition rataScaduta = new MergeFieldDefinition(parent, nameof(RataScaduta));
            rataScaduta.FormatFunction = "bool";
            rataScaduta.FormatExpression = "scaduta/";
            MergeFieldDefinition praticaLegale = new MergeFieldDefinition(parent, nameof(PraticaLegale), "Pratica Legale");
        }

        /// <summary>
        /// Sample instalment where even indexes are overdue and settled and odd ones are open but
        /// not yet due. Index 1 gives Residuo 50, RataScaduta false, Scaduto 0 and NonScaduto 50.
        /// Index 2 gives Residuo 0 and RataScaduta true, so Scaduto and NonScaduto are both 0.
        /// </summary>
        public InfoRata(int index)
        {
            Data = new DateTime(2013, 1, 1).AddDays(index);
            Descrizione = TestData("DESCRIZIONE", index);
            Importo = 100;
            Versato = 50;
            Residuo = ((index % 2 == 0) ? 0 : 50);
            RataScaduta = index % 2 == 0;
            Scaduto = RataScaduta ? Residuo : 0;
            NonScaduto = RataScaduta ? 0 : Residuo;
            PraticaLegale = index % 2 == 0 ? "messa in mora" : "";
        }

        /// <summary>
        /// A due date on or before DateTime.Today counts as overdue, so a date equal to today is
        /// already overdue. A value with a time later on today's date compares greater and is not
        /// overdue. RataScaduta is set before Residuo is split, and the split puts Residuo wholly
        /// in Scaduto or in NonScaduto with the other at 0. For example, residuo 30 with
        /// yesterday's date gives Scaduto 30 and NonScaduto 0.
        /// </summary>
        public InfoRata(DateTime data, string descrizione, decimal importo, decimal versato, decimal residuo, TipoPratica? tipoPratica)
        {
            Data = data;
            Descrizione = descrizione;
            Importo = importo;
            Versato = versato;
            RataScaduta = data <= DateTime.Today;
            Residuo = residuo;
            Scaduto = RataScaduta ? Residuo : 0;
            NonScaduto = RataScaduta ? 0 : Residuo;
            // A null tipoPratica gives an empty string, so the field prints blank.
            PraticaLegale = tipoPratica.HasValue ? tipoPratica.Value.GetDescrizione() : string.Empty;
        }

        public DateTime Data { get; set; }
        public string Descrizione { get; set; }
        public decimal Importo { get; set; }
        public decimal Versato { get; set; }
        public decimal Residuo { get; set; }
        public decimal NonScaduto { get; set; }
        public decimal Scaduto { get; set; }
        public string PraticaLegale { get; set; }
        public bool RataScaduta { get; set; }
    }

    public class InfoGestione : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            MergeFieldDefinition descrizione = new MergeFieldDefinition(parent, nameof(Descrizione));
            // Rate is a Collection node, so the instalment fields attach beneath it rather than
            // under parent.
            MergeFieldDefinition rate = new MergeFieldDefinition(parent, nameof(Rate), "Rate", MergeFieldType.Collection);
            InfoRata.FillMergeFields(rate);
        }

        /// <summary>
        /// Sample with four instalments for indexes 0 to 3. Indexes 0 and 2 are overdue with
        /// nothing left, and 1 and 3 each have 50 not yet due.
        /// </summary>
        public InfoGestione(int index)
        {
            Descrizione = TestData("GESTIONE", index);
            Rate = new List<InfoRata>();
            for (int i = 0; i < 4; i++)
            {
                Rate.Add(new InfoRata(i));
            }
        }

        /// <summary>
        /// Starts with an empty, non-null Rate list for callers to fill.
        /// </summary>
        public InfoGestione(string descrizione)
        {
            Descrizione = descrizione;
            this.Rate = new List<InfoRata>();
        }

        public string Descrizione { get; set; }
        public List<InfoRata> Rate { get; set; }
    }

    public class InfoVersamento : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            MergeFieldDefinition data = new MergeFieldDefinition(parent, nameof(Data));
            MergeFieldDefinition importo = new MergeFieldDefinition(parent, nameof(Importo));
            importo.FormatExpression = "€ #,##0.00";
            MergeFieldDefinition informazioni = new MergeFieldDefinition(parent, nameof(Informazioni));
            MergeFieldDefinition informazioniPagamento = new MergeFieldDefinition(parent, nameof(InformazioniPagamento), "Info. Pagamento");
            MergeFieldDefinition nrIncasso = new MergeFieldDefinition(parent, nameof(NrIncasso), "Nr. Incasso");
            MergeFieldDefinition annoIncasso = new MergeFieldDefinition(parent, nameof(AnnoIncasso), "Anno Incasso");
            MergeFieldDefinition acconto = new MergeFieldDefinition(parent, nameof(Acconto), "Acconto");
        }

        /// <summary>
        /// Sample payment dated a fixed start plus index days. NrIncasso and AnnoIncasso take the
        /// current day and year, so this sample changes from day to day.
        /// </summary>
        public InfoVersamento(int index)
        {
            Data = new DateTime(2013, 2, 4).AddDays(index);
            Importo = 200;
            Informazioni = TestData("DESCRIZIONE AGGIUNTIVA", index);
            InformazioniPagamento = TestData("INFO PAGAMENTO", index);
            NrIncasso = DateTime.Today.Day;
            AnnoIncasso = DateTime.Today.Year;
            Acconto = string.Empty;
        }

        /// <summary>
        /// A null nrIncasso or annoIncasso becomes 0 through GetValueOrDefault.
        /// </summary>
        public InfoVersamento(DateTime data, decimal importo, string informazioni, string informazioniPagamento, int? nrIncasso, int? annoIncasso)
        {
            Data = data;
            Importo = importo;
            Informazioni = informazioni;
            InformazioniPagamento = informazioniPagamento;
            NrIncasso = nrIncasso.GetValueOrDefault();
            AnnoIncasso = annoIncasso.GetValueOrDefault();
        }

        /// <summary>
        /// Importo takes the total amount of the versamento, Informazioni is an empty string, and a
        /// null receipt number or year becomes 0.
        /// </summary>
        public InfoVersamento(Versamento versamento)
        {
            Data = versamento.Data;
            Importo = versamento.ImportoComplessivo;
            Informazioni = "";
            InformazioniPagamento = versamento.InformazioniPagamento;
            NrIncasso = versamento.IncassoNumero.GetValueOrDefault();
            AnnoIncasso = versamento.IncassoAnno.GetValueOrDefault();
        }

        public DateTime Data { get; set; }
        public decimal Importo { get; set; }
        public string Informazioni { get; set; }
        public string InformazioniPagamento { get; set; }
        public string Acconto { get; set; }
        public int NrIncasso { get; set; }
        public int AnnoIncasso { get; set; }
    }
}
