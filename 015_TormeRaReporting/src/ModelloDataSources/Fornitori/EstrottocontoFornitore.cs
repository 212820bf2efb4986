/*
 * Builds the data behind a supplier account statement report: one object holding studio, supplier,
 * period, a list of due installments and a list of ledger movements, plus the merge-field tree a
 * template uses to address them. The real constructor turns each invoice installment and each
 * manual expense into both an installment row and a movement row, and adds a movement for each
 * payment. It then sorts both lists and walks the sorted movements to fill a running balance. The
 * int-index constructors fill every class with fixed sample rows for template preview. Totals are
 * not stored but summed from the lists on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Studi;
using TormeRa.Model.Spese;
using TormeRa.Model.Fatture;
using TormeRa.Model.Pagamenti;

namespace TormeRa.Reporting.ModelloDataSources.Fornitori
{
    public class EstrottocontoFornitore : BaseModelloDataSource
    {
        /// <summary>
        /// Registers under parent the fields a template can use: the studio and supplier nodes, the
        /// period dates, the five totals and Saldo with a euro format expression, and the two row
        /// collections.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            // Studio and Fornitore are complex nodes whose child fields are declared by their own
            // reporting classes, not here.
            StudioAmministratori.FillMergeFields(new MergeFieldDefinition(parent, "Studio", "Studio", MergeFieldType.Complex));

            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Fornitore", "Fornitore", MergeFieldType.Complex));
            CreateDateMergeField(parent, nameof(Inizio), "Inizio");
            CreateDateMergeField(parent, nameof(Fine), "Fine");

            var totDovuto = new MergeFieldDefinition(parent, "TotDovuto", "Tot. Dovuto");
            totDovuto.FormatExpression = "€ #,##0.00;;-";
            var totPagato = new MergeFieldDefinition(parent, "TotPagato", "Tot. Pagato");
            totPagato.FormatExpression = "€ #,##0.00;;-";
            var totResiduo = new MergeFieldDefinition(parent, "TotResiduo", "Tot. Residuo");
            totResiduo.FormatExpression = "€ #,##0.00;;-";

            var totDebito = new MergeFieldDefinition(parent, "TotDebito", "Tot. Debito");
            totDebito.FormatExpression = "€ #,##0.00;;-";
            var totCredito = new MergeFieldDefinition(parent, "TotCredito", "Tot. Credito");
            totCredito.FormatExpression = "€ #,##0.00;;-";

            var dovuto = new MergeFieldDefinition(parent, nameof(Saldo), "Saldo");
            dovuto.FormatExpression = "€ #,##0.00;;-";

            // Scadenze and Movimenti are collection nodes; each row class declares the fields of a
            // single row beneath its node.
            EstrattoContoFornitoreScadenza.FillMergeFields(new MergeFieldDefinition(parent, nameof(Scadenze), nameof(Scadenze), MergeFieldType.Collection));
            EstrattoContoFornitoreMovimento.FillMergeFields(new MergeFieldDefinition(parent, nameof(Movimenti), nameof(Movimenti), MergeFieldType.Collection));
        }

        public StudioAmministratori Studio { get; set; }
        public string Condominio { get; set; }
        public DateTime Inizio { get; set; }
        public DateTime Fine { get; set; }
        public DestinatarioComunicazione Fornitore { get; set; }
        public List<EstrattoContoFornitoreScadenza> Scadenze { get; set; }
        public List<EstrattoContoFornitoreMovimento> Movimenti { get; set; }
        /// <summary>
        /// Totals are recomputed from the lists on every read, so they follow whatever the lists
        /// hold at that moment; since each row's Residuo is Dovuto minus Pagato, TotResiduo equals
        /// TotDovuto minus TotPagato.
        /// </summary>
        public decimal TotDovuto => Scadenze.Sum(x => x.Dovuto);
        public decimal TotPagato => Scadenze.Sum(x => x.Pagato);
        public decimal TotResiduo => Scadenze.Sum(x => x.Residuo);
        /// <summary>
        /// TotCredito minus TotDebito equals the final Saldo set by the model-based constructor,
        /// because that balance adds up the same per-row differences.
        /// </summary>
        public decimal TotDebito => Movimenti.Sum(x => x.Debito);
        public decimal TotCredito => Movimenti.Sum(x => x.Credito);
        /// <summary>
        /// Set by the model-based constructor to the closing value of the running balance; the
        /// index constructor leaves it at 0.
        /// </summary>
        public decimal Saldo { get; set; }

        /// <summary>
        /// Preview data: the period runs from today to ten days ahead, with ten sample installments
        /// and ten sample movements; no running balance is computed, so Saldo and every row Saldo
        /// stay 0.
        /// </summary>
        public EstrottocontoFornitore(int index)
        {
            Inizio = DateTime.Today;
            Fine = DateTime.Today.AddDays(10);

            Studio = new StudioAmministratori(index);
            Condominio = "tutti i condomini";
            Fornitore = new DestinatarioComunicazione(index);

            Scadenze = new List<EstrattoContoFornitoreScadenza>();
            for (int i = 0; i < 10; i++)
            {
                Scadenze.Add(new EstrattoContoFornitoreScadenza(i));
            }

            Movimenti = new List<EstrattoContoFornitoreMovimento>();
            for (int i = 0; i < 10; i++)
            {
                Movimenti.Add(new EstrattoContoFornitoreMovimento(i));
            }
        }

        /// <summary>
        /// Builds the statement from loaded model objects; all four lists are enumerated, so none
        /// may be null. The period bounds are handed to each installment row, which passes them to
        /// the item's GetPagato.
        /// </summary>
        public EstrottocontoFornitore(
            DateTime inizio,
            DateTime fine,
            Model.Studi.StudioAmministratori studio,
            Model.Condomini.Condominio condominio,
            Fornitore fornitore,
            List<ScadenzaFattura> scadenze,
            List<SpesaManualeFornitore> spese,
            List<PagamentoScadenzaFattura> pagamentiFatture,
            List<PagamentoSpesa> pagamentiSpese)
        {
            Inizio = inizio;
            Fine = fine;
            Studio = new StudioAmministratori(studio);
            // A null condominio means the statement spans every condominium, which the fixed label
            // expresses.
            Condominio = condominio != null ? condominio.Denominazione : "tutti i condomini";
            Fornitore = new DestinatarioComunicazione(fornitore);

            Scadenze = new List<EstrattoContoFornitoreScadenza>();
            Movimenti = new List<EstrattoContoFornitoreMovimento>();

            // Each invoice installment gives one row in each list: the installment row tracks due
            // and paid amounts, the movement row books its amount on the debit or credit side.
            foreach (var element in scadenze)
            {
                Scadenze.Add(new EstrattoContoFornitoreScadenza(element, inizio, fine));
                Movimenti.Add(new EstrattoContoFornitoreMovimento(element));
            }

            foreach (var element in spese)
            {
                Scadenze.Add(new EstrattoContoFornitoreScadenza(element, inizio, fine));
                Movimenti.Add(new EstrattoContoFornitoreMovimento(element));
            }

            // Payments produce only movements, never installment rows, and their amounts land on
            // the side opposite to installments, so they offset the debt in the running balance.
            foreach (var element in pagamentiFatture)
            {
                Movimenti.Add(new EstrattoContoFornitoreMovimento(element));
            }

            foreach (var element in pagamentiSpese)
            {
                Movimenti.Add(new EstrattoContoFornitoreMovimento(element));
            }

            // LINQ OrderBy is stable, so rows with equal due date, document date and condominium
            // keep insertion order, with invoice installments ahead of manual expenses.
            Scadenze = Scadenze
                .OrderBy(s => s.Scadenza)
                .ThenBy(s => s.Data)
                .ThenBy(s => s.Condominio)
                .ToList();

            // Sorting has to come before the running balance below, otherwise each row's Saldo
            // would accumulate in insertion order rather than by date. Ties keep insertion order:
            // invoice installments, manual expenses, invoice payments, expense payments.
            Movimenti = Movimenti
                .OrderBy(m => m.Data)
                .ThenBy(m => m.Condominio)
                .ToList();

            // Resets the class-level Saldo, then adds Credito minus Debito of each sorted movement
            // to it and copies the new value onto that row. Example: a debit of 100 followed by a
            // payment of 60 gives row balances -100 and -40, and Saldo ends at -40.
            Saldo = 0;
            Movimenti.ForEach(x => x.Saldo = Saldo += (x.Credito - x.Debito));
        }
    }

    /// <summary>
    /// One row of the installment list; Residuo is derived, and every other value is copied in by a
    /// constructor.
    /// </summary>
    public class EstrattoContoFornitoreScadenza : BaseModelloDataSource
    {
        /// <summary>
        /// Declares the fields of one Scadenze row; the three amounts use the euro format, and the
        /// two flags go through the bool format function with the X/- expression.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, nameof(Condominio));
            new MergeFieldDefinition(parent, nameof(Prot));
            new MergeFieldDefinition(parent, nameof(RifDoc), "Rif. Doc.");
            new MergeFieldDefinition(parent, nameof(Descrizione));
            CreateDateMergeField(parent, nameof(Data), "Data");
            CreateDateMergeField(parent, nameof(Scadenza), "Scadenza");

            var dovuto = new MergeFieldDefinition(parent, nameof(Dovuto), "Dovuto");
            dovuto.FormatExpression = "€ #,##0.00;;-";
            var pagato = new MergeFieldDefinition(parent, nameof(Pagato), "Pagato");
            pagato.FormatExpression = "€ #,##0.00;;-";
            var residuo = new MergeFieldDefinition(parent, nameof(Residuo), "Residuo");
            residuo.FormatExpression = "€ #,##0.00;;-";

            var sospesa = new MergeFieldDefinition(parent, nameof(Sospesa));
            sospesa.FormatExpression = "X/-";
            sospesa.FormatFunction = "bool";
            var annullata = new MergeFieldDefinition(parent, nameof(Annullata));
            annullata.FormatExpression = "X/-";
            annullata.FormatFunction = "bool";
        }

        public EstrattoContoFornitoreScadenza(ScadenzaFattura item, DateTime inizio, DateTime fine)
        {
            Condominio = item.Fattura.Condominio.Denominazione;
            Prot = item.Fattura.NumeroAnnoProtocollo;
            RifDoc = item.Fattura.NumeroFattura;
            // Joins the descriptions of the invoice's expenses, one per line. The Any check
            // matters because Aggregate without a seed throws on an empty sequence; an invoice
            // with no expenses gets an empty string instead.
            Descrizione = item.Fattura.Spese.Any() ? item.Fattura.Spese.Select(x => x.DescrizioneSpesa).Aggregate((cur, next) => cur + Environment.NewLine + next) : "";
            Data = item.Fattura.DataFattura;
            Scadenza = item.DataScadenza;

            Dovuto = item.Importo;
            // The paid amount is computed by the installment's own GetPagato with the statement's
            // period bounds, and Residuo follows from it.
            Pagato = item.GetPagato(inizio, fine);

            // The flags depend only on whether a suspension or cancellation date is set, not on
            // what that date is.
            Sospesa = item.DataSospensione.HasValue;
            Annullata = item.DataAnnullamento.HasValue;
        }

        /// <summary>
        /// A manual expense has no separate due date, so its invoice date serves as both Data and
        /// Scadenza. It counts as suspended when its flag is Contestata, and it is never marked
        /// cancelled.
        /// </summary>
        public EstrattoContoFornitoreScadenza(SpesaManualeFornitore item, DateTime inizio, DateTime fine)
        {
            Condominio = item.Condominio.Denominazione;
            Prot = item.RiferimentoDocumento;
            RifDoc = item.NumeroFattura;
            Descrizione = item.Descrizione;
            Data = item.DataFattura;
            Scadenza = item.DataFattura;

            Dovuto = item.Importo;
            Pagato = item.GetPagato(inizio, fine);

            Sospesa = item.Segnalazione == SegnalazioneSpesa.Contestata;
            Annullata = false;
        }

        /// <summary>
        /// Sample row: 100 due and 50 paid give Residuo 50. Sospesa is set on even indexes and
        /// Annullata on multiples of 3, so index 0 has both flags and index 1 has neither.
        /// </summary>
        public EstrattoContoFornitoreScadenza(int index)
        {
            Condominio = TestData("CONDOMINIO", index);
            Prot = TestData("PROT", index);
            RifDoc = TestData("RIF. DOC.", index);
            Descrizione = TestData("DESCRIZIONE", index);
            Data = DateTime.Today;
            Scadenza = DateTime.Today.AddDays(1);

            Dovuto = 100;
            Pagato = 50;
            Sospesa = index % 2 == 0;
            Annullata = index % 3 == 0;
        }

        public string Condominio { get; set; }
        public string Prot { get; set; }
        public string RifDoc { get; set; }
        public string Descrizione { get; set; }
        public DateTime Data { get; set; }
        public DateTime Scadenza { get; set; }
        public decimal Dovuto { get; set; }
        public decimal Pagato { get; set; }
        public decimal Residuo => Dovuto - Pagato;
        public bool Sospesa { get; set; }
        public bool Annullata { get; set; }
    }

    /// <summary>
    /// One row of the movement list; no constructor sets Saldo, which is filled only by the
    /// statement's running-balance pass.
    /// </summary>
    public class EstrattoContoFornitoreMovimento : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, nameof(Condominio));
            new MergeFieldDefinition(parent, nameof(Prot));
            new MergeFieldDefinition(parent, nameof(RifDoc), "Rif. Doc.");
            CreateDateMergeField(parent, nameof(Data), "Data");

            var debito = new MergeFieldDefinition(parent, nameof(Debito), "Debito");
            debito.FormatExpression = "€ #,##0.00;;-";
            var credito = new MergeFieldDefinition(parent, nameof(Credito), "Credito");
            credito.FormatExpression = "€ #,##0.00;;-";
            var saldo = new MergeFieldDefinition(parent, nameof(Saldo), "Saldo");
            saldo.FormatExpression = "€ #,##0.00;;-";
        }

        /// <summary>
        /// Installments and manual expenses go to Debito when positive and to Credito as the
        /// absolute value when negative; an amount of zero leaves both at 0. Example: an amount of
        /// -250 gives Credito 250 and Debito 0.
        /// </summary>
        public EstrattoContoFornitoreMovimento(ScadenzaFattura item)
        {
            Condominio = item.Fattura.Condominio.Denominazione;
            Prot = item.Fattura.NumeroAnnoProtocollo;
            RifDoc = item.Fattura.NumeroFattura;
            // The movement is dated on the installment's due date, not on the invoice date.
            Data = item.DataScadenza;
            Debito = (item.Importo > 0) ? item.Importo : 0;
            Credito = (item.Importo < 0) ? Math.Abs(item.Importo) : 0;
        }

        public EstrattoContoFornitoreMovimento(SpesaManualeFornitore item)
        {
            Condominio = item.Condominio.Denominazione;
            Prot = item.InfoRiferimentoDocumento;
            RifDoc = item.InfoNumeroFattura;
            Data = item.DataFattura;
            Debito = (item.Importo > 0) ? item.Importo : 0;
            Credito = (item.Importo < 0) ? Math.Abs(item.Importo) : 0;
        }

        /// <summary>
        /// Payments use the opposite mapping: a positive amount becomes Credito and a negative one
        /// becomes Debito as its absolute value. A payment of 100 therefore raises the running
        /// balance by 100, and the row is dated on the payment date.
        /// </summary>
        public EstrattoContoFornitoreMovimento(PagamentoScadenzaFattura item)
        {
            Condominio = item.Scadenza.Fattura.Condominio.Denominazione;
            Prot = item.Scadenza.Fattura.NumeroAnnoProtocollo;
            RifDoc = item.Scadenza.Fattura.NumeroFattura;
            Data = item.Pagamento.DataPagamento;
            Credito = (item.Importo > 0) ? item.Importo : 0;
            Debito = (item.Importo < 0) ? Math.Abs(item.Importo) : 0;
        }

        public EstrattoContoFornitoreMovimento(PagamentoSpesa item)
        {
            Condominio = item.Spesa.Condominio.Denominazione;
            Prot = item.Spesa.InfoRiferimentoDocumento;
            RifDoc = item.Spesa.InfoNumeroFattura;
            Data = item.Pagamento.DataPagamento;
            Credito = (item.Importo > 0) ? item.Importo : 0;
            Debito = (item.Importo < 0) ? Math.Abs(item.Importo) : 0;
        }

        /// <summary>
        /// Sample movements alternate: even indexes carry a debit of 100, odd indexes a credit of
        /// 50.
        /// </summary>
        public EstrattoContoFornitoreMovimento(int index)
        {
            Condominio = TestData("CONDOMINIO", index);
            Prot = TestData("PROT", index);
            RifDoc = TestData("RIF. DOC.", index);
            Data = DateTime.Today;
            Debito = index % 2 == 0 ? 100 : 0;
            Credito = index % 2 == 1 ? 50 : 0;
        }

        public string Condominio { get; set; }
        public string Prot { get; set; }
        public string RifDoc { get; set; }
        public DateTime Data { get; set; }
        public decimal Debito { get; set; }
        public decimal Credito { get; set; }
        public decimal Saldo { get; set; }
    }
}
