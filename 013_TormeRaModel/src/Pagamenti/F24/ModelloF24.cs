/*
 * Models an F24 tax payment form for a condominium as an XPO persistent object. It owns six
 * aggregated collections of form rows, and its totals are persistent-alias criteria that XPO
 * evaluates over those rows and over the linked SpesaF24 expenses. AggiornaPagamenti keeps the
 * linked Pagamento objects in line with the rows. It calls AggiornamentoRichiesto to detect drift,
 * uses EliminaPagamento to delete the stale bank, tax-credit and overpayment payments, recreates
 * them, and spreads each due date's amounts across them as PagamentoScadenzaFattura records. The
 * remaining methods pick banking coordinates from either the current account or the condominium,
 * and name the exported PDF.
 */
namespace TormeRa.Model.Pagamenti.F24
{
    using TormeRa.Common;
    using TormeRa.Common.Attributes;
    using TormeRa.Common.Enums;
    using TormeRa.Common.Extensions;
    using TormeRa.Common.Utils;
    using TormeRa.Common.Utils.Fondi;
    using TormeRa.Core.Logging;
    using TormeRa.Model.Anagrafiche;
    using TormeRa.Model.Condomini;
    using TormeRa.Model.Condomini.Fondi;
    using TormeRa.Model.Documenti;
    using TormeRa.Model.Fatture;
    using TormeRa.Model.Movimenti;
    using TormeRa.Model.Spese;
    using TormeRa.Model.Studi;
    using DevExpress.Xpo;
    using FluentValidation.Attributes;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Validation rules live in ModelloF24Validator, which is attached through the FluentValidation
    /// attribute rather than being called from this class.
    /// </summary>
    [Validator(typeof(ModelloF24Validator))]
    public class ModelloF24 : ConvertedEntity<Guid>, IDocumentoEsportabile
    {
        #region interface
        /// <summary>
        /// The row collections are marked Aggregated and DeleteOnRemove, so XPO handles them
        /// together with the form. Pagamenti carries neither attribute, so it is passed to
        /// RimuoviRelazione before the base deletion runs.
        /// </summary>
        protected override void OnDeleting()
        {
            RimuoviRelazione(Pagamenti);
            base.OnDeleting();
        }

        /// <summary>
        /// Each alias total is computed from its criteria string by EvaluateAlias. The IsNull(...,
        /// 0m) wrapper turns the sum over an empty collection into 0 instead of null, so
        /// Convert.ToDecimal always receives a number.
        /// </summary>
        [PersistentAlias("IsNull(RigheErario.Sum(NettoRiga), 0m)")]
        public decimal TotaleErario => Convert.ToDecimal(EvaluateAlias("TotaleErario"));

        [PersistentAlias("IsNull(RigheInps.Sum(NettoRiga), 0m)")]
        public decimal TotaleInps => Convert.ToDecimal(EvaluateAlias("TotaleInps"));

        [PersistentAlias("IsNull(RigheRegione.Sum(NettoRiga), 0m)")]
        public decimal TotaleRegioni => Convert.ToDecimal(EvaluateAlias("TotaleRegioni"));

        [PersistentAlias("IsNull(RigheIci.Sum(NettoRiga), 0m)")]
        public decimal TotaleIci => Convert.ToDecimal(EvaluateAlias("TotaleIci"));

        [PersistentAlias("IsNull(RigheInail.Sum(NettoRiga), 0m)")]
        public decimal TotaleInail => Convert.ToDecimal(EvaluateAlias("TotaleInail"));

        [PersistentAlias("IsNull(RigheAltriEnti.Sum(NettoRiga), 0m)")]
        public decimal TotaleAltriEnti => Convert.ToDecimal(EvaluateAlias("TotaleAltriEnti"));

        /// <summary>
        /// This sums the six net totals by referring to their alias names inside the string.
        /// Renaming any of those properties breaks this expression when it is evaluated, not when
        /// the code is compiled.
        /// </summary>
        [PersistentAlias("TotaleErario + TotaleInps + TotaleRegioni + TotaleIci + TotaleInail + TotaleAltriEnti")]
        public decimal ImportoTotale => Convert.ToDecimal(EvaluateAlias("ImportoTotale"));

        /// <summary>
        /// Gross debit amounts across all six collections, summed before any credits are netted
        /// off; compare the NettoRiga-based totals above.
        /// </summary>
        [PersistentAlias(
            "IsNull(RigheAltriEnti.Sum(ImportoDebito), 0m) " +
            "+IsNull(RigheErario.Sum(ImportoDebito), 0m) " +
            "+IsNull(RigheIci.Sum(ImportoDebito), 0m) " +
            "+IsNull(RigheInail.Sum(ImportoDebito), 0m) " +
            "+IsNull(RigheInps.Sum(ImportoDebito), 0m) " +
            "+IsNull(RigheRegione.Sum(ImportoDebito), 0m)")]
        public decimal TotaleDebiti => Convert.ToDecimal(EvaluateAlias("TotaleDebiti"));

        /// <summary>
        /// Gross credit amounts across all six collections. TotaleNormali adds this figure, and
        /// AggiornaPagamenti uses it to decide whether a bank payment is needed even when
        /// ImportoTotale is zero.
        /// </summary>
        [PersistentAlias(
            "IsNull(RigheAltriEnti.Sum(ImportoCredito), 0m) " +
            "+IsNull(RigheErario.Sum(ImportoCredito), 0m) " +
            "+IsNull(RigheIci.Sum(ImportoCredito), 0m) " +
            "+IsNull(RigheInail.Sum(ImportoCredito), 0m) " +
            "+IsNull(RigheInps.Sum(ImportoCredito), 0m) " +
            "+IsNull(RigheRegione.Sum(ImportoCredito), 0m)")]
        public decimal TotaleCrediti => Convert.ToDecimal(EvaluateAlias("TotaleCrediti"));

        /// <summary>
        /// Completamente utilizzati
        /// </summary>
        public decimal CreditiCompensati => this.RigheErario
            .Where(x => x.UtilizzoCredito)
            .Sum(x => x.ImportoCredito);

        /// <summary>
        /// This is a plain LINQ sum over the loaded RigheErario rows, like CreditiCompensati above.
        /// It adds up ImportoCredito, not debit, of the rows flagged VersamentoInEccesso.
        /// AggiornaPagamenti uses it as the amount of the overpayment payment.
        /// </summary>
        public decimal VersamentiInEccesso => this.RigheErario
            .Where(x => x.VersamentoInEccesso)
            .Sum(x => x.ImportoCredito);

        /// <summary>
        /// The criteria compare the stored integer value of TipoVersamento. AggiornaPagamenti, by
        /// contrast, tests against TipoVersamentoF24.Normale, so reordering that enum changes which
        /// rows each total counts.
        /// </summary>
        [PersistentAlias("IsNull(RigheErario[TipoVersamento == 1].Sum(NettoRiga), 0m)")]
        public decimal TotaleInteressi => Convert.ToDecimal(EvaluateAlias("TotaleInteressi"));

        /// <summary>
        /// Net of the Erario rows of type 0 that are not overpayments, plus TotaleCrediti from all
        /// six collections. For example, normal net 500 and credits 120 give 620.
        /// </summary>
        [PersistentAlias("IsNull(RigheErario[TipoVersamento == 0 && ! VersamentoInEccesso ].Sum(NettoRiga), 0m) +IsNull(TotaleCrediti, 0m)")]
        public decimal TotaleNormali => Convert.ToDecimal(EvaluateAlias("TotaleNormali"));

        /// <summary>
        /// Net of the Erario rows of type 2. TotaleRigheF24 and StatoSpese combine this with
        /// TotaleInteressi.
        /// </summary>
        [PersistentAlias(
            "IsNull(RigheErario[TipoVersamento == 2].Sum(NettoRiga), 0m)")]
        public decimal TotaleRavvedimenti => Convert.ToDecimal(EvaluateAlias("TotaleRavvedimenti"));

        /// <summary>
        /// VersamentoInEccesso is a boolean that the criteria compare with 1, so only flagged rows
        /// count. This is the alias counterpart of the in-memory VersamentiInEccesso, but it sums
        /// NettoRiga instead of ImportoCredito.
        /// </summary>
        [PersistentAlias(
            "IsNull(RigheErario[VersamentoInEccesso == 1].Sum(NettoRiga), 0m)")]
        public decimal TotaleVersamentoInEccesso => Convert.ToDecimal(EvaluateAlias("TotaleVersamentoInEccesso"));

        /// <summary>
        /// Total Importo of the linked SpesaF24 records. StatoSpese compares it with
        /// TotaleRigheF24.
        /// </summary>
        [PersistentAlias("IsNull(Spese.Sum(Importo), 0m)")]
        public decimal SpeseRegistrateImporto => Convert.ToDecimal(EvaluateAlias("SpeseRegistrateImporto"));

        /// <summary>
        /// Total withheld amount of the linked expenses. StatoSpese compares it with
        /// TotaleInteressi + TotaleRavvedimenti.
        /// </summary>
        [PersistentAlias("IsNull(Spese.Sum(ImportoRitenute), 0m)")]
        public decimal SpeseRegistrateRitenute => Convert.ToDecimal(EvaluateAlias("SpeseRegistrateRitenute"));

        /// <summary>
        /// Gross debits of the five non-Erario collections, plus the net interest and ravvedimento
        /// Erario rows. Erario rows of type 0 are left out of this figure.
        /// </summary>
        [PersistentAlias("IsNull(RigheAltriEnti.Sum(ImportoDebito), 0m) " +
            "+ IsNull(RigheIci.Sum(ImportoDebito), 0m) " +
            "+ IsNull(RigheInail.Sum(ImportoDebito), 0m) " +
            "+ IsNull(RigheInps.Sum(ImportoDebito), 0m) " +
            "+ IsNull(RigheRegione.Sum(ImportoDebito), 0m) " +
            "+ TotaleInteressi + TotaleRavvedimenti")]
        public decimal TotaleRigheF24 => Convert.ToDecimal(EvaluateAlias("TotaleRigheF24"));

        /// <summary>
        /// If every part of TotaleRigheF24 is zero, the result is 1. Otherwise a mismatch with
        /// SpeseRegistrateImporto gives 0, then SospendiRegistrazioneSpesa gives 4, then having no
        /// expenses gives 0. Past the first test the amounts are already equal, so the choice
        /// between 1, 3 and 2 depends only on the withholdings. Example: totals 100/100 with
        /// interest plus ravvedimento of 10 gives 1 if withholdings are 10, 3 if they are 12, and 2
        /// if they are 8.
        /// </summary>
        [PersistentAlias("Iif(IsNull(RigheAltriEnti.Sum(ImportoDebito), 0m) != 0 OR IsNull(RigheIci.Sum(ImportoDebito), 0m) != 0 OR IsNull(RigheInail.Sum(ImportoDebito), 0m) != 0 OR IsNull(RigheInps.Sum(ImportoDebito), 0m) != 0 OR IsNull(RigheRegione.Sum(ImportoDebito), 0m) != 0 OR TotaleInteressi != 0 OR TotaleRavvedimenti != 0, " +
            "Iif(TotaleRigheF24 != SpeseRegistrateImporto, " +
                    "0, " +
                    "Iif(SospendiRegistrazioneSpesa, " +
                        "4," +
                    "Iif(Spese.Count() == 0," +
                    "0," +
                    "Iif(TotaleRigheF24 == SpeseRegistrateImporto AND TotaleInteressi + TotaleRavvedimenti == SpeseRegistrateRitenute, " +
                        "1, " +
                        "Iif(Abs(SpeseRegistrateImporto) > Abs(TotaleRigheF24) OR Abs(SpeseRegistrateRitenute) > " +
                        "Abs(TotaleInteressi + TotaleRavvedimenti), " +
                            "3, " +
                            "2))))), " +
                    "1)")]
        public StatoSpesaF24 StatoSpese => (StatoSpesaF24)EvaluateAlias("StatoSpese");

        /// <summary>
        /// Tax-credit payments are always excluded. fondoSpecifico keeps only payments whose Fondo
        /// has the same Id, and fondoDiverso keeps only payments whose Fondo has a different Id.
        /// Either filter also drops payments that have no Fondo. The result is the first match in
        /// collection order, or null.
        /// </summary>
        public Pagamento GetPagamento(Fondo fondoSpecifico = null, Fondo fondoDiverso = null)
        {
            var ret = Pagamenti.Where(p => p.PagamentoCreditiImposta == false);
            if (fondoSpecifico != null)
            {
                ret = ret.Where(p => p.Fondo != null && p.Fondo.Id == fondoSpecifico.Id);
            }
            if (fondoDiverso != null)
            {
                ret = ret.Where(p => p.Fondo != null && p.Fondo.Id != fondoDiverso.Id);
            }
            return ret.FirstOrDefault();
        }

        /// <summary>
        /// Returns the first payment flagged PagamentoCreditiImposta, or null. AggiornaPagamenti
        /// sets that flag only on the payment it builds from CreditiCompensati.
        /// </summary>
        public Pagamento GetPagamentoCrediti()
        {
            return Pagamenti.FirstOrDefault(x => x.PagamentoCreditiImposta == true);
        }

        /// <summary>
        /// Returns true at the first sign that the stored payments no longer match the rows. The
        /// checks run in this order: dates, each payment's amount, the combined amount, the set of
        /// due dates referenced, and finally per-due-date coverage. Any null argument is treated as
        /// a payment that does not exist.
        /// </summary>
        private bool AggiornamentoRichiesto(Pagamento pagBanca, Pagamento pagCrediti, Pagamento pagVersamentiEccesso)
        {
            // Any existing payment dated differently from DataVersamento triggers a rebuild.
            // Changing DataVersamento is therefore enough to force one.
            if (pagBanca != null && pagBanca.DataPagamento != DataVersamento
                || pagCrediti != null && pagCrediti.DataPagamento != DataVersamento
                || pagVersamentiEccesso != null && pagVersamentiEccesso.DataPagamento != DataVersamento)
            {
                return true;
            }

            // A nonzero target with no payment, or with a payment of a different amount, forces a
            // rebuild. A zero target skips this test, so a stray leftover payment is caught by the
            // combined check below instead.
            if (ImportoTotale != 0 && (pagBanca == null || pagBanca.Importo != ImportoTotale))
            {
                return true;
            }
            if (CreditiCompensati != 0 && (pagCrediti == null || pagCrediti.Importo != CreditiCompensati))
            {
                return true;
            }
            if (VersamentiInEccesso != 0 && (pagVersamentiEccesso == null || pagVersamentiEccesso.Importo != VersamentiInEccesso))
            {
                return true;
            }

            // Catches payments that exist but should not. Example: ImportoTotale 0, no credits,
            // and a bank payment of 50 give 50 against 0, which returns true.
            var importoPagamenti = (pagBanca?.Importo ?? 0) + (pagCrediti?.Importo ?? 0) + (pagVersamentiEccesso?.Importo ?? 0);
            if (importoPagamenti != ImportoTotale + CreditiCompensati + VersamentiInEccesso)
            {
                return true;
            }

            // Due dates referenced by Erario rows. Distinct works on the entity references, while
            // the comparisons further down match them by Id.
            var scadenzeRighe = RigheErario
                .Where(x => x.ScadenzaFattura != null)
                .Select(x => x.ScadenzaFattura)
                .Distinct()
                .ToList();

            // Only the bank and credit payments contribute to this set. The overpayment payment's
            // allocations are not compared as a set, but they are counted in the coverage loop
            // further down.
            var scadenzePagamenti = new List<ScadenzaFattura>();
            if (pagBanca != null)
            {
                scadenzePagamenti.AddRange(pagBanca.PagamentiScadenzeFattura.Where(x => x.Scadenza != null).Select(x => x.Scadenza).ToList());
            }
            if (pagCrediti != null)
            {
                scadenzePagamenti.AddRange(pagCrediti.PagamentiScadenzeFattura.Where(x => x.Scadenza != null).Select(x => x.Scadenza).ToList());
            }

            // A due date booked on a payment but no longer present on any row means the
            // allocations are stale.
            foreach (var sf in scadenzePagamenti)
            {
                if (scadenzeRighe.All(x => x.Id != sf.Id))
                {
                    return true;
                }
            }

            // The reverse case: a row's due date with no allocation on the bank or credit payment.
            foreach (var sf in scadenzeRighe)
            {
                if (scadenzePagamenti.All(x => x.Id != sf.Id))
                {
                    return true;
                }
            }

            // Example of the coverage check: 300 of debit for a due date, 100 booked on the credit
            // payment and 150 on the bank payment leave 50 uncovered, which returns true. Booking
            // more than the debit does not trigger a rebuild.
            foreach (var sf in scadenzeRighe)
            {
                var importoDebiti = RigheErario
                    .Where(x => x.ScadenzaFattura != null && x.ScadenzaFattura.Id == sf.Id)
                    .Sum(x => x.ImportoDebito);
                decimal importoCrediti = 0;
                decimal importoBanca = 0;
                decimal importoVersamentiEccesso = 0;

                if (pagCrediti != null)
                {
                    foreach (var psf in pagCrediti.PagamentiScadenzeFattura)
                    {
                        if (psf.Scadenza != null && sf.Id == psf.Scadenza.Id)
                        {
                            importoCrediti += psf.ImportoRitenute;
                        }
                    }
                }
                if (pagBanca != null)
                {
                    foreach (var psf in pagBanca.PagamentiScadenzeFattura)
                    {
                        if (psf.Scadenza != null && sf.Id == psf.Scadenza.Id)
                        {
                            importoBanca += psf.ImportoRitenute;
                        }
                    }
                }
                if (pagVersamentiEccesso != null)
                {
                    foreach (var psf in pagVersamentiEccesso.PagamentiScadenzeFattura)
                    {
                        if (psf.Scadenza != null && sf.Id == psf.Scadenza.Id)
                        {
                            importoVersamentiEccesso += psf.ImportoRitenute;
                        }
                    }
                }

                // Each due date's debit must be fully covered by what the credit, bank and overpayment
                // payments book for it. Only an uncovered leftover forces a rebuild.
                if (importoDebiti - importoCrediti - importoBanca - importoVersamentiEccesso > 0)
                {
                    return true;
                }
            }
            // Reaching this point means the dates, amounts and due-date coverage all agree, so the
            // existing payments are kept.
            return false;
        }

        /// <summary>
        /// Returns false when nothing needs rebuilding, in which case only the funds on the
        /// existing payments are refreshed. Otherwise it deletes all three kinds of payment,
        /// recreates those with a nonzero amount, distributes each due date's debits and credits
        /// across them, and returns true. It works on the current Session and does not commit.
        /// </summary>
        public bool AggiornaPagamenti()
        {
            // An explicit FondoPagamenti wins; otherwise the first fund of the current account is
            // used. The result is null when neither exists.
            Fondo fondoPagamenti = FondoPagamenti ?? ContoCorrente?.Fondi.FirstOrDefault();
            Fondo fondoCreditiImposta = Condominio.GetFondoCreditiImposta();
            Fondo fondoVersamentiEccesso = Condominio.GetFondoVersamentiEccesso(FondoConsts.CODICETRIBUTO_VERSAMENTIECCESSO, false);

            // Passing the overpayment fund as fondoDiverso keeps the overpayment payment from
            // being picked up as the bank payment. That filter drops payments with no Fondo, so
            // those are looked up separately.
            var pagamento = GetPagamento(null, fondoVersamentiEccesso)
                ?? Pagamenti.FirstOrDefault(p => p.PagamentoCreditiImposta == false && p.Fondo == null);
            // The credit payment is found by its flag alone, independent of any fund.
            var pagamentoCrediti = GetPagamentoCrediti();
            Pagamento pagamentoVersamentiEccesso = null;
            // Without an overpayment fund, no overpayment payment is searched for, so none is
            // deleted or compared.
            if (fondoVersamentiEccesso != null)
            {
                pagamentoVersamentiEccesso = GetPagamento(fondoVersamentiEccesso);
            }

            // In the no-rebuild path only the bank and credit payments have their Fondo
            // reassigned. The overpayment payment keeps whatever fund it had.
            if (!AggiornamentoRichiesto(pagamento, pagamentoCrediti, pagamentoVersamentiEccesso))
            {
                //Manteniamo aggiornati i fondi
                if (pagamento != null)
                {
                    pagamento.Fondo = fondoPagamenti;
                }
                if (pagamentoCrediti != null)
                {
                    pagamentoCrediti.Fondo = fondoCreditiImposta;
                }
                return false;
            }

            // Each old payment's SospendiRegistrazionePagamento value is carried over to its
            // replacement. After these three calls all three references are null, so every payment
            // used below is newly created.
            bool sospendiRegistrazionePagamento = EliminaPagamento(ref pagamento);
            bool sospendiRegistrazionePagamentoCrediti = EliminaPagamento(ref pagamentoCrediti);
            bool sospendiRegistrazionePagamentoVersamentiEccesso = EliminaPagamento(ref pagamentoVersamentiEccesso);

            // Groups the Erario rows by due date. Debiti holds type-Normale debits, Ravvedimenti
            // holds the debits of every other type (interest included), and Crediti holds all
            // credits. Rows without a due date still count in the totals but receive no
            // allocation.
            var righeRaggruppate = RigheErario
                .Where(r => r.ScadenzaFattura != null)
                .GroupBy(r => r.ScadenzaFattura)
                .Select(rG => new
                {
                    Scadenza = rG.Key,
                    Debiti = rG.Where(x => x.TipoVersamento == TipoVersamentoF24.Normale).Sum(x => x.ImportoDebito),
                    Ravvedimenti = rG.Where(x => x.TipoVersamento != TipoVersamentoF24.Normale).Sum(x => x.ImportoDebito),
                    Crediti = rG.Sum(x => x.ImportoCredito)
                })
                .ToList();

            //*************************************************
            //create di tutti i PAGAMENTI e PAGAMENTISCADENZEFATTURA
            if (ImportoTotale != 0 || righeRaggruppate.Any(x => x.Debiti != x.Crediti) && TotaleCrediti == 0)
            {
                // The bank payment is created when ImportoTotale is nonzero or, since && binds
                // tighter than ||, when some due date's debits differ from its credits and
                // TotaleCrediti is 0. In that second case the payment can be created with an
                // Importo of 0.
                pagamento = new Pagamento(Session);
                pagamento.SospendiRegistrazionePagamento = sospendiRegistrazionePagamento;
                pagamento.Condominio = Condominio;
                pagamento.DataPagamento = DataVersamento;
                pagamento.Fondo = fondoPagamenti;
                pagamento.Importo = ImportoTotale.Round(2);
                pagamento.Metodo = MetodoPagamento.F24;
                pagamento.Tipo = TipoPagamento.Ritenute;
                Pagamenti.Add(pagamento);
            }

            // The PagamentoCreditiImposta flag set here is what GetPagamentoCrediti looks for and
            // what GetPagamento excludes on later runs.
            if (CreditiCompensati != 0)
            {
                pagamentoCrediti = new Pagamento(Session);
                pagamentoCrediti.SospendiRegistrazionePagamento = sospendiRegistrazionePagamentoCrediti;
                pagamentoCrediti.Condominio = Condominio;
                pagamentoCrediti.DataPagamento = DataVersamento;
                pagamentoCrediti.Fondo = fondoCreditiImposta;
                pagamentoCrediti.Importo = CreditiCompensati.Round(2);
                pagamentoCrediti.Metodo = MetodoPagamento.F24;
                pagamentoCrediti.Tipo = TipoPagamento.Ritenute;
                pagamentoCrediti.PagamentoCreditiImposta = true;
                Pagamenti.Add(pagamentoCrediti);
            }

            // Its Fondo is the overpayment fund, which is how GetPagamento(fondoVersamentiEccesso)
            // finds it again and how GetPagamento(null, fondoVersamentiEccesso) keeps it out of
            // the bank lookup.
            if (VersamentiInEccesso != 0)
            {
                pagamentoVersamentiEccesso = new Pagamento(Session);
                pagamentoVersamentiEccesso.SospendiRegistrazionePagamento = sospendiRegistrazionePagamentoVersamentiEccesso;
                pagamentoVersamentiEccesso.Condominio = Condominio;
                pagamentoVersamentiEccesso.DataPagamento = DataVersamento;
                pagamentoVersamentiEccesso.Fondo = fondoVersamentiEccesso;
                pagamentoVersamentiEccesso.Importo = VersamentiInEccesso.Round(2);
                pagamentoVersamentiEccesso.Metodo = MetodoPagamento.F24;
                pagamentoVersamentiEccesso.Tipo = TipoPagamento.Ritenute;

                Pagamenti.Add(pagamentoVersamentiEccesso);
            }
            //FINE create di tutti i PAGAMENTI

            var importoCreditoRestante = CreditiCompensati;
            // Both running balances carry over from one due date to the next, so what one due date
            // consumes is no longer available to the following ones.
            var importoVersamentiEccessoRestante = VersamentiInEccesso;
            // Ascending Debiti order means the smallest debts absorb the remaining credit first.
            // Example: with 100 of credit and debts of 30 and 200, the 30 is fully covered before
            // the 200 is reached.
            foreach (var item in righeRaggruppate.OrderBy(x => x.Debiti))
            {
                var tempCrediti = item.Crediti;
                var tempDebiti = item.Debiti;
                var tempRavvedimenti = item.Ravvedimenti;
                // The due date's own credits are booked on the credit payment first and reduce the
                // remaining credit balance.
                if (pagamentoCrediti != null && tempCrediti != 0)
                {
                    //occorre fare il trial&error perchè ad esempio può esserci un unico pagamento con due crediti
                    var psf = new PagamentoScadenzaFattura(Session);
                    psf.Scadenza = item.Scadenza;
                    psf.ImportoRitenute = tempCrediti;
                    psf.Pagamento = pagamentoCrediti;
                    pagamentoCrediti.PagamentiScadenzeFattura.Add(psf);
                    importoCreditoRestante -= tempCrediti;
                }

                // Any credit still left then covers this due date's normal debit, up to the
                // smaller of the two. Example: 80 remaining against a debit of 50 books 50,
                // leaving a debit of 0 and 30 of credit.
                if (pagamentoCrediti != null && importoCreditoRestante != 0)
                {
                    var importoDaRegistrare = Math.Min(importoCreditoRestante, tempDebiti);
                    var psf = new PagamentoScadenzaFattura(Session);
                    psf.Scadenza = item.Scadenza;
                    psf.ImportoRitenute = importoDaRegistrare;
                    psf.Pagamento = pagamentoCrediti;
                    pagamentoCrediti.PagamentiScadenzeFattura.Add(psf);
                    tempDebiti -= importoDaRegistrare;
                    importoCreditoRestante -= importoDaRegistrare;
                }
                // The overpayment payment is used only once the credit balance is exactly zero.
                // That balance starts at zero when no credit payment was created.
                if (importoCreditoRestante == 0)
                {
                    // The same two steps as for credits: first book the due date's credits, then
                    // cover its normal debit from the remaining overpayment balance, capped with
                    // Math.Min.
                    if (pagamentoVersamentiEccesso != null && tempCrediti != 0)
                    {
                        var psf = new PagamentoScadenzaFattura(Session);
                        psf.Scadenza = item.Scadenza;
                        psf.ImportoRitenute = tempCrediti;
                        psf.Pagamento = pagamentoVersamentiEccesso;
                        pagamentoVersamentiEccesso.PagamentiScadenzeFattura.Add(psf);
                        importoVersamentiEccessoRestante -= tempCrediti;
                    }

                    if (pagamentoVersamentiEccesso != null && importoVersamentiEccessoRestante != 0)
                    {
                        var importoDaRegistrare = Math.Min(importoVersamentiEccessoRestante, tempDebiti);
                        var psf = new PagamentoScadenzaFattura(Session);
                        psf.Scadenza = item.Scadenza;
                        psf.ImportoRitenute = importoDaRegistrare;
                        psf.Pagamento = pagamentoVersamentiEccesso;
                        pagamentoVersamentiEccesso.PagamentiScadenzeFattura.Add(psf);
                        tempDebiti -= importoDaRegistrare;
                        importoVersamentiEccessoRestante -= importoDaRegistrare;
                    }
                }

                // Whatever normal debit remains goes to the bank payment, if one was created.
                if (pagamento != null && tempDebiti != 0)
                {
                    // A negative combined total of debit and ravvedimenti is booked as it is, and
                    // both amounts are cleared so that nothing reaches the fallback below.
                    if (tempDebiti + tempRavvedimenti < 0)
                    {
                        //significa che una scadenza ha solo ravvedimenti? IN questo caso registro il ravvedimento negativo
                        var psf = new PagamentoScadenzaFattura(Session);
                        psf.Scadenza = item.Scadenza;
                        psf.ImportoRitenute = tempDebiti + tempRavvedimenti;
                        psf.Pagamento = pagamento;
                        pagamento.PagamentiScadenzeFattura.Add(psf);
                        tempDebiti = 0;
                        tempRavvedimenti = 0;
                    }
                    else if (pagamento.Importo - pagamento.PagamentiScadenzeFattura.Sum(x => x.ImportoRitenute) > 0)
                    {
                        // The whole remaining debit is booked here. The condition above only
                        // requires that the bank payment still has some amount unallocated; it
                        // does not cap the booking at that amount. Example: Importo 200 with 150
                        // already booked and a debit of 80 books 80.
                        var psf = new PagamentoScadenzaFattura(Session);
                        psf.Scadenza = item.Scadenza;
                        psf.ImportoRitenute = tempDebiti;
                        psf.Pagamento = pagamento;
                        pagamento.PagamentiScadenzeFattura.Add(psf);
                        tempDebiti -= psf.ImportoRitenute;
                    }
                }

                // Any residue, including ravvedimenti that the bank step never books, goes to the
                // credit payment if there is one, otherwise to the overpayment payment. In both
                // cases the amount is capped by that payment's unallocated delta.
                if (tempDebiti + tempRavvedimenti != 0)
                {
                    if (pagamentoCrediti != null || pagamentoVersamentiEccesso != null)
                    {
                        if (pagamentoCrediti != null)
                        {
                            var delta = pagamentoCrediti.Importo - pagamentoCrediti.PagamentiScadenzeFattura.Sum(x => x.ImportoRitenute);
                            if (delta > 0)
                            {
                                var psf = new PagamentoScadenzaFattura(Session);
                                psf.Scadenza = item.Scadenza;
                                // Books the smaller of the residue and the delta. Example: a
                                // residue of 30 against a delta of 20 books 20, leaving 10 that is
                                // logged below.
                                psf.ImportoRitenute = tempDebiti + tempRavvedimenti >= delta ? delta : tempDebiti + tempRavvedimenti;
                                psf.Pagamento = pagamentoCrediti;
                                pagamentoCrediti.PagamentiScadenzeFattura.Add(psf);
                                tempDebiti -= psf.ImportoRitenute;
                            }
                        }
                        else
                        {
                            var delta = pagamentoVersamentiEccesso.Importo - pagamentoVersamentiEccesso.PagamentiScadenzeFattura.Sum(x => x.ImportoRitenute);
                            if (delta > 0)
                            {
                                var psf = new PagamentoScadenzaFattura(Session);
                                psf.Scadenza = item.Scadenza;
                                psf.ImportoRitenute = tempDebiti + tempRavvedimenti >= delta ? delta : tempDebiti + tempRavvedimenti;
                                psf.Pagamento = pagamentoVersamentiEccesso;
                                pagamentoVersamentiEccesso.PagamentiScadenzeFattura.Add(psf);
                                tempDebiti -= psf.ImportoRitenute;
                            }
                        }
                    }
                }

                // A residue left at this point has no payment to absorb it. It is only logged; the
                // rebuild still succeeds.
                if (tempDebiti + tempRavvedimenti != 0)
                {
                    LogExtensions.ErrorFormat(Log, "Debiti residui scadenza fattura {0:#,##0.00}", tempDebiti + tempRavvedimenti);
                }
            }
            // True tells the caller that the payments were rebuilt.
            return true;
        }

        /// <summary>
        /// Deletes a payment together with its PagamentiSpesa and MovimentiAFondo children. It
        /// removes element 0 in a loop rather than iterating, because each removal changes the
        /// collection. It then detaches the payment from Pagamenti, deletes it, and sets the
        /// caller's reference to null. The return value is the old SospendiRegistrazionePagamento,
        /// or false when pag is null.
        /// </summary>
        private bool EliminaPagamento(ref Pagamento pag)
        {
            bool sospendiRegistrazionePagamento = false;
            if (pag != null)
            {
                sospendiRegistrazionePagamento = pag.SospendiRegistrazionePagamento;

                while (pag.PagamentiSpesa.Count > 0)
                {
                    var pS = pag.PagamentiSpesa[0];
                    pag.PagamentiSpesa.Remove(pS);
                    Session.Delete(pS);
                }

                while (pag.MovimentiAFondo.Count > 0)
                {
                    var movimentiAFondo = pag.MovimentiAFondo[0];
                    pag.MovimentiAFondo.Remove(movimentiAFondo);
                    Session.Delete(movimentiAFondo);
                }

                Pagamenti.Remove(pag);

                Session.Delete(pag);
                pag = null;
            }
            return sospendiRegistrazionePagamento;
        }

        #region Fatturazione elettronica
        /// <summary>
        /// Fixed folder name under which exported F24 documents are grouped.
        /// </summary>
        public string GetCartellaEsportazione()
        {
            return "F24";
        }

        /// <summary>
        /// Combines DataVersamento in yyyy-MM-dd format with the condominium's Denominazione and a
        /// .pdf extension, then removes characters not valid in file names.
        /// </summary>
        public string NomeFileConEstensione
        {
            get
            {
                return string.Format(@"{0:yyyy-MM-dd} {1}.pdf", DataVersamento, Condominio.Denominazione).SafeRemoveFileNameInvalidChars();
            }
        }
        #endregion

        /// <summary>
        /// Candidates are tried in order: the account's SIA when the account's coordinates are
        /// selected, then the condominium's home-banking SIA, then the account's SIA again, with an
        /// empty string when there is no account.
        /// </summary>
        public string GetCodiceSiaPerInvio()
        {
            string siaDaLocale = null;
            // Account coordinates are used when the flag is true, or when it is null and the
            // account is the default. A missing account counts as not the default.
            if (UtilizzaCoordinateContoCorrente == true || (UtilizzaCoordinateContoCorrente == null && ContoCorrente?.Predefinito == true))
            {
                siaDaLocale = ContoCorrente.CodiceSia;
            }

            //con Firstornull non funziona perchè le stringhe vuote "" non sono considerate null
            return
                StringUtils.FirstNotNullNotEmpty(
                    siaDaLocale,
                    Condominio.GetCodiceSiaHomeBanking(),
                    ContoCorrente?.CodiceSia ?? "");
        }

        /// <summary>
        /// Follows the same selection and fallback order as GetCodiceSiaPerInvio, applied to the
        /// ABI code.
        /// </summary>
        public string GetAbiHomeBanking()
        {
            string localeAbi = null;
            if (UtilizzaCoordinateContoCorrente == true || (UtilizzaCoordinateContoCorrente == null && ContoCorrente?.Predefinito == true))
            {
                localeAbi = ContoCorrente.Abi;
            }

            return StringUtils.FirstNotNullNotEmpty(
                    localeAbi,
                    Condominio.GetAbiHomeBanking(),
                    ContoCorrente?.Abi ?? "");
        }

        /// <summary>
        /// Follows the same selection and fallback order, applied to the CAB code.
        /// </summary>
        public string GetCabHomeBanking()
        {
            string localeCab = null;
            if (UtilizzaCoordinateContoCorrente == true || (UtilizzaCoordinateContoCorrente == null && ContoCorrente?.Predefinito == true))
            {
                localeCab = ContoCorrente.Cab;
            }
            return StringUtils.FirstNotNullNotEmpty(
                    localeCab,
                    Condominio.GetCabHomeBanking(),
                    ContoCorrente?.Cab ?? "");
        }

        /// <summary>
        /// The body matches GetCodiceSiaPerInvio exactly, so both return the same SIA code.
        /// </summary>
        public string GetCodiceSia()
        {
            string localeCodiceSia = null;
            if (UtilizzaCoordinateContoCorrente == true || (UtilizzaCoordinateContoCorrente == null && ContoCorrente?.Predefinito == true))
            {
                localeCodiceSia = ContoCorrente.CodiceSia;
            }
            return StringUtils.FirstNotNullNotEmpty(
                    localeCodiceSia,
                    Condominio.GetCodiceSiaHomeBanking(),
                    ContoCorrente?.CodiceSia ?? "");
        }

        #endregion

        #region constructors
        public ModelloF24()
        {
        }

        /// <summary>
        /// XPO objects are normally created with the Session they belong to; AggiornaPagamenti
        /// creates its Pagamento and PagamentoScadenzaFattura records in this object's Session.
        /// </summary>
        public ModelloF24(Session session) : base(session)
        {
        }
        #endregion

        #region properties
        /// <summary>
        /// Supplies the fund lookups and the home-banking fallbacks, and is copied onto every
        /// payment that AggiornaPagamenti creates.
        /// </summary>
        [Association("Condominio-ModelloF24"), DisplayName("Condominio")]
        public Condominio Condominio
        {
            get
            {
                return _condominio;
            }
            set
            {
                SetPropertyValue(nameof(Condominio), ref _condominio, value);
            }
        }

        /// <summary>
        /// Used both as a fallback source of funds and as the source of the account's banking
        /// coordinates. Its Predefinito flag decides the coordinate choice when
        /// UtilizzaCoordinateContoCorrente is null.
        /// </summary>
        [Association("ContoCorrenteCondominio-ModelloF24"), DisplayName("ContoCorrente")]
        public ContoCorrenteCondominio ContoCorrente
        {
            get
            {
                return _contoCorrente;
            }
            set
            {
                SetPropertyValue(nameof(ContoCorrente), ref _contoCorrente, value);
            }
        }

        /// <summary>
        /// When set, this fund takes precedence over the account's first fund for the bank payment.
        /// </summary>
        [Association("Fondo-ModelloF24"), DisplayName("FondoPagamenti")]
        public Fondo FondoPagamenti
        {
            get
            {
                return _fondoPagamenti;
            }
            set
            {
                SetPropertyValue(nameof(FondoPagamenti), ref _fondoPagamenti, value);
            }
        }

        [Association("Amministratore-ModelloF24"), DisplayName("Amministratore")]
        public Amministratore Amministratore
        {
            get
            {
                return _amministratore;
            }
            set
            {
                SetPropertyValue(nameof(Amministratore), ref _amministratore, value);
            }
        }

        /// <summary>
        /// Every payment must carry this date; a payment with a different date makes
        /// AggiornamentoRichiesto return true. It also forms part of the export file name.
        /// </summary>
        [DisplayName("DataVersamento")]
        public DateTime DataVersamento
        {
            get
            {
                return _dataVersamento;
            }
            set
            {
                SetPropertyValue(nameof(DataVersamento), ref _dataVersamento, value);
            }
        }

        [DisplayName("PeriodoImpostaCoincide")]
        public bool PeriodoImpostaCoincide
        {
            get
            {
                return _periodoImpostaCoincide;
            }
            set
            {
                SetPropertyValue(nameof(PeriodoImpostaCoincide), ref _periodoImpostaCoincide, value);
            }
        }

        [DisplayName("InvioConfermato")]
        public bool InvioConfermato
        {
            get
            {
                return _invioConfermato;
            }
            set
            {
                SetPropertyValue(nameof(InvioConfermato), ref _invioConfermato, value);
            }
        }

        [DisplayName("InvioConfermato")]
        public int StatoNexi
        {
            get
            {
                return _statoNexi;
            }
            set
            {
                SetPropertyValue(nameof(StatoNexi), ref _statoNexi, value);
            }
        }

        /// <summary>
        /// When true, and the F24 row total matches the registered expenses, StatoSpese evaluates
        /// to 4 regardless of how many expenses there are.
        /// </summary>
        [DisplayName("SospendiRegistrazioneSpesa")]
        public bool SospendiRegistrazioneSpesa
        {
            get
            {
                return _sospendiRegistrazioneSpesa;
            }
            set
            {
                SetPropertyValue(nameof(SospendiRegistrazioneSpesa), ref _sospendiRegistrazioneSpesa, value);
            }
        }

        [System.ComponentModel.DisplayName(nameof(StatoFatturazione))]
        public TipoFatturazione StatoFatturazione
        {
            get
            {
                return _statoFatturazione;
            }
            set
            {
                SetPropertyValue(nameof(StatoFatturazione), ref _statoFatturazione, value);
            }
        }

        [System.ComponentModel.DisplayName(nameof(NumeroFattura))]
        public string NumeroFattura
        {
            get
            {
                return _numeroFattura;
            }
            set
            {
                SetPropertyValue(nameof(NumeroFattura), ref _numeroFattura, value);
            }
        }

        /// <summary>
        /// A tri-state flag: true always uses the account's coordinates, false never does, and null
        /// defers to the account's Predefinito flag.
        /// </summary>
        [DisplayName("UtilizzaCoordinateContoCorrente")]
        public bool? UtilizzaCoordinateContoCorrente
        {
            get
            {
                return _UtilizzaCoordinateContoCorrente;
            }
            set
            {
                SetPropertyValue(nameof(UtilizzaCoordinateContoCorrente), ref _UtilizzaCoordinateContoCorrente, value);
            }
        }

        #endregion

        #region collections
        /// <summary>
        /// With DeleteOnRemove, removing a row from this collection deletes that row rather than
        /// just unlinking it.
        /// </summary>
        [Aggregated, Association("ModelloF24-RigaAltriEnti"), DisplayName("RigheAltriEnti")]
        [DeleteOnRemove]
        public XPCollection<RigaAltriEnti> RigheAltriEnti
        {
            get
            {
                return GetCollection<RigaAltriEnti>(nameof(RigheAltriEnti));
            }
        }

        /// <summary>
        /// Only these rows carry a ScadenzaFattura in this class. They alone drive the in-memory
        /// credit and overpayment totals and the due-date allocation.
        /// </summary>
        [Aggregated, Association("ModelloF24-RigaErario"), DisplayName("RigheErario")]
        [DeleteOnRemove]
        public XPCollection<RigaErario> RigheErario => GetCollection<RigaErario>(nameof(RigheErario));

        [Aggregated, Association("ModelloF24-RigaIci"), DisplayName("RigheIci")]
        [DeleteOnRemove]
        public XPCollection<RigaIci> RigheIci => GetCollection<RigaIci>(nameof(RigheIci));

        [Aggregated, Association("ModelloF24-RigaInail"), DisplayName("RigheInail")]
        [DeleteOnRemove]
        public XPCollection<RigaInail> RigheInail => GetCollection<RigaInail>(nameof(RigheInail));

        [Aggregated, Association("ModelloF24-RigaInps"), DisplayName("RigheInps")]
        [DeleteOnRemove]
        public XPCollection<RigaInps> RigheInps => GetCollection<RigaInps>(nameof(RigheInps));

        [Aggregated, Association("ModelloF24-RigaRegione"), DisplayName("RigheRegione")]
        [DeleteOnRemove]
        public XPCollection<RigaRegione> RigheRegione => GetCollection<RigaRegione>(nameof(RigheRegione));

        /// <summary>
        /// Holds the bank, tax-credit and overpayment payments. AggiornaPagamenti tells them apart
        /// by the credit flag and by Fondo.
        /// </summary>
        [Association("ModelloF24-Pagamento")]
        public XPCollection<Pagamento> Pagamenti
        {
            get
            {
                return GetCollection<Pagamento>(nameof(Pagamenti));
            }
        }

        /// <summary>
        /// Source of SpeseRegistrateImporto and SpeseRegistrateRitenute, and of the expense count
        /// tested by StatoSpese.
        /// </summary>
        [Association("ModelloF24-SpesaF24")]
        public XPCollection<SpesaF24> Spese
        {
            get
            {
                return GetCollection<SpesaF24>(nameof(Spese));
            }
        }

        /// <summary>
        /// Not stored; evaluated in memory over RigheErario by matching CodiceTributo against the
        /// literal string.
        /// </summary>
        [NonPersistent]
        public bool Fondo1628 => RigheErario.Any(x => x.CodiceTributo == "1628");

        /// <summary>
        /// Picks the highest StatoRiconciliazioneEsteso by integer value among the payments.
        /// Returns the enum's default when there are no payments.
        /// </summary>
        public StatoRiconciliazioneEsteso PagamentiMaxStatoRiconciliazioneEsteso =>
            Pagamenti?.OrderByDescending(x => (int)x.StatoRiconciliazioneEsteso).FirstOrDefault()?.StatoRiconciliazioneEsteso ?? default(StatoRiconciliazioneEsteso);

        #endregion

        #region membervariables
        private Condominio _condominio;
        private ContoCorrenteCondominio _contoCorrente;
        private Fondo _fondoPagamenti;
        private Amministratore _amministratore;
        private DateTime _dataVersamento;
        private bool _periodoImpostaCoincide;
        private bool _invioConfermato;
        private int _statoNexi;
        private bool _sospendiRegistrazioneSpesa;
        private TipoFatturazione _statoFatturazione;
        private string _numeroFattura;
        private bool? _UtilizzaCoordinateContoCorrente;
        #endregion

        #region logger
        /// <summary>
        /// Shared static logger; AggiornaPagamenti uses it to record residual debits that could not
        /// be allocated.
        /// </summary>
        private static readonly ILog Log = LogProvider.GetCurrentClassLogger();
        #endregion
    }
}
