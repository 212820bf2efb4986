/*
 * Builds one F24 payment delegation from a ModelloF24 as a set of fixed-layout records that can be
 * written out one after another. The constructor first fills the five records every delegation
 * has: contributor data, fiscal domicile, payment, payment attestation and additional information.
 * Then, for each tax section whose model rows are non-empty, it creates a list of detail records
 * plus one balance record. GetNumeroRecord counts exactly these records, so its result matches
 * what the constructor built. Every record carries the same progressivo, which ties it back to
 * this delegation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Extensions;
using TormeRa.Model.Pagamenti.F24;
using TormeRa.Model.Pagamenti;
using TormeRa.Model.FattWeb.Tracciati.F24;

namespace TormeRa.Tracciati.F24
{
    /// <summary>
    /// A section that is empty in the model keeps its list and balance properties null, not empty.
    /// GetNumeroRecord, and any code that writes the records, must test for null.
    /// </summary>
    public class Delega
    {
        public Record10 DatiContribuente { get; set; }
        public Record20 DomicilioFiscale { get; set; }
        public List<Record4001> RigheErario { get; set; }
        public CHARecord4002 SaldoErario { get; set; }
        public List<Record4003> RigheInps { get; set; }
        public CHARecord4004 SaldoInps { get; set; }
        public List<Record4005> RigheRegione { get; set; }
        public CHARecord4006 SaldoRegione { get; set; }
        public List<Record4007> RigheIci { get; set; }
        public CHARecord4008 SaldoIci { get; set; }
        public List<Record4009> RigheInail { get; set; }
        public CHARecord4010 SaldoInail { get; set; }
        public List<Record4011> RigheAltriEnti { get; set; }
        public Record4012 SaldoAltriEnti { get; set; }
        public Record5001 Pagamento { get; set; }
        public Record5002 AttestazionePagamento { get; set; }
        public Record5003 InformazioniAggiuntive { get; set; }

        /// <summary>
        /// Counts the records this delegation produces. The five always-present records give 5.
        /// Each section with at least one row adds its rows plus one balance record. For example, 3
        /// erario rows and 2 INPS rows give 5 + (1+3) + (1+2) = 12. A null list and an empty list
        /// both add nothing.
        /// </summary>
        public int GetNumeroRecord()
        {
            int numero = 5;
            if (RigheErario != null && RigheErario.Count > 0)
            {
                numero += 1 + RigheErario.Count;
            }
            if (RigheInps != null && RigheInps.Count > 0)
            {
                numero += 1 + RigheInps.Count;
            }
            if (RigheRegione != null && RigheRegione.Count > 0)
            {
                numero += 1 + RigheRegione.Count;
            }
            if (RigheIci != null && RigheIci.Count > 0)
            {
                numero += 1 + RigheIci.Count;
            }
            if (RigheInail != null && RigheInail.Count > 0)
            {
                numero += 1 + RigheInail.Count;
            }
            if (RigheAltriEnti != null && RigheAltriEnti.Count > 0)
            {
                numero += 1 + RigheAltriEnti.Count;
            }
            return numero;
        }

        /// <summary>
        /// Fills every record from the model in one pass. testata is read only for the receiving
        /// bank. Sections are built in a fixed order, and each only when its model list has rows.
        /// </summary>
        public Delega(ModelloF24 modello, int progressivo, RecordF4 testata)
        {
            this.DatiContribuente = new Record10();
            this.DomicilioFiscale = new Record20();
            this.Pagamento = new Record5001();
            this.AttestazionePagamento = new Record5002();
            this.InformazioniAggiuntive = new Record5003();

            // All records share the progressivo, and it is also used as the delegation protocol
            // number below.
            this.DatiContribuente.ProgressivoDelega = progressivo;
            this.DomicilioFiscale.ProgressivoDelega = progressivo;
            this.Pagamento.ProgressivoDelega = progressivo;
            this.AttestazionePagamento.ProgressivoDelega = progressivo;
            this.InformazioniAggiuntive.ProgressivoDelega = progressivo;

            this.DatiContribuente.CodiceFiscale = modello.Condominio.CodiceFiscale;
            // The extended description is split at fixed positions. Its first 24 characters go to
            // the surname or company field. The next 20 characters, positions 25 to 44, go to the
            // name field.
            this.DatiContribuente.CognomeRagioneSociale = modello.Condominio.DescrizioneEstesa.SafeLeft(24);
            this.DatiContribuente.NomeRagioneSociale = modello.Condominio.DescrizioneEstesa.SafeSubstring(24, 20);
            this.DatiContribuente.ProtocolloDelega = progressivo;

            this.DomicilioFiscale.Comune = modello.Condominio.IndirizzoFiscaleCorrente.Comune;
            this.DomicilioFiscale.Provincia = modello.Condominio.IndirizzoFiscaleCorrente.SiglaProvincia;
            this.DomicilioFiscale.Indirizzo = modello.Condominio.IndirizzoFiscaleCorrente.TracciatiViaCivico;
            this.DomicilioFiscale.DataPagamento = modello.DataVersamento;
            // "0" when the tax period coincides, "1" otherwise.
            this.DomicilioFiscale.FlagAnnoImposta = modello.PeriodoImpostaCoincide ? "0" : "1";

            // The model's row lists are read without null checks, so each must be non-null. Only a
            // count above zero creates the section.
            if (modello.RigheErario.Count > 0)
            {
                RigheErario = new List<Record4001>();
                SaldoErario = new CHARecord4002();
                // Erario rows are merged by tax code, reference year and instalment, summing debit
                // and credit. Two rows with the same three keys and debits of 100 and 50 become
                // one row with a debit of 150. Only this section merges; the others copy rows one
                // to one.
                var righeErario = modello.RigheErario.GroupBy(r => new { r.CodiceTributo, r.AnnoRiferimento, r.Rateazione }).Select(rG => new { Riferimenti = rG.Key, Debito = rG.Sum(x => x.ImportoDebito), Credito = rG.Sum(x => x.ImportoCredito) }).ToList();
                // Numbering restarts at 1 in each section and follows the order in which each
                // group first appears in the model.
                var cnt = 1;
                foreach (var righ in righeErario)
                {
                    var riga = new Record4001();
                    riga.ProgressivoDelega = progressivo;
                    riga.ProgressivoTributo = cnt++;
                    riga.CodiceTributo = righ.Riferimenti.CodiceTributo;
                    // Instalment text followed by the year padded to four digits. For example,
                    // instalment "0102" and year 987 give "01020987".
                    riga.RiferimentiTributo = string.Format("{0}{1:0000}", righ.Riferimenti.Rateazione, righ.Riferimenti.AnnoRiferimento);
                    riga.ImportoADebitoVersato = righ.Debito;
                    riga.ImportoACreditoCompensato = righ.Credito;
                    this.RigheErario.Add(riga);
                }

                this.SaldoErario.ProgressivoDelega = progressivo;
                // Totals are summed from the records just built, so for erario they equal the sum
                // of the merged rows.
                this.SaldoErario.TotaleImportoACreditoCompensato = RigheErario.Sum(x => x.ImportoACreditoCompensato);
                this.SaldoErario.TotaleImportoADebitoVersato = RigheErario.Sum(x => x.ImportoADebitoVersato);

                // The balance is debit minus credit, stored as a sign plus a magnitude. Debit 100
                // and credit 250 give -150, stored as "N" and 150. A zero balance is written with
                // "P".
                var importo = this.SaldoErario.TotaleImportoADebitoVersato - this.SaldoErario.TotaleImportoACreditoCompensato;
                this.SaldoErario.SegnoSezione = importo < 0 ? "N" : "P";
                this.SaldoErario.SaldoSezione = Math.Abs(importo);
            }

            // The INPS, region, ICI, INAIL and other-entities sections follow the erario pattern
            // without grouping. Each builds one detail record per model row, then totals and a
            // signed balance computed the same way.
            if (modello.RigheInps.Count > 0)
            {
                RigheInps = new List<Record4003>();
                SaldoInps = new CHARecord4004();

                var cnt = 1;
                foreach (var righ in modello.RigheInps)
                {
                    var riga = new Record4003();
                    riga.ProgressivoDelega = progressivo;
                    riga.ProgressivoContributo = cnt++;
                    riga.CodiceSede = righ.CodiceSede;
                    riga.CausaleContributo = righ.CausaleTributo;
                    riga.MatricolaInps = righ.MatricolaInps;
                    // Month and year are joined with no padding, so the length of the result
                    // depends entirely on the model values.
                    riga.PeriodoRiferimentoInizio = string.Format("{0}{1}", righ.MeseInizio, righ.AnnoInizio);
                    riga.PeriodoRiferimentoFine = string.Format("{0}{1}", righ.MeseFine, righ.AnnoFine);
                    riga.ImportoADebitoVersato = righ.ImportoDebito;
                    riga.ImportoACreditoCompensato = righ.ImportoCredito;
                    this.RigheInps.Add(riga);
                }

                this.SaldoInps.ProgressivoDelega = progressivo;
                this.SaldoInps.TotaleImportoACreditoCompensato = RigheInps.Sum(x => x.ImportoACreditoCompensato);
                this.SaldoInps.TotaleImportoADebitoVersato = RigheInps.Sum(x => x.ImportoADebitoVersato);

                var importo = this.SaldoInps.TotaleImportoADebitoVersato - this.SaldoInps.TotaleImportoACreditoCompensato;
                this.SaldoInps.SegnoSezione = importo < 0 ? "N" : "P";
                this.SaldoInps.SaldoSezione = Math.Abs(importo);
            }

            if (modello.RigheRegione.Count > 0)
            {
                RigheRegione = new List<Record4005>();
                SaldoRegione = new CHARecord4006();

                var cnt = 1;
                foreach (var righ in modello.RigheRegione)
                {
                    var riga = new Record4005();
                    riga.ProgressivoDelega = progressivo;
                    riga.ProgressivoTributo = cnt++;
                    riga.CodiceRegione = righ.CodiceRegione;
                    riga.CodiceTributo = righ.CodiceTributo;
                    riga.RiferimentiTributo = string.Format("{0}{1}", righ.MeseRiferimento, righ.AnnoRiferimento);
                    riga.ImportoADebitoVersato = righ.ImportoDebito;
                    riga.ImportoACreditoCompensato = righ.ImportoCredito;
                    this.RigheRegione.Add(riga);
                }

                this.SaldoRegione.ProgressivoDelega = progressivo;
                this.SaldoRegione.TotaleImportoACreditoCompensato = RigheRegione.Sum(x => x.ImportoACreditoCompensato);
                this.SaldoRegione.TotaleImportoADebitoVersato = RigheRegione.Sum(x => x.ImportoADebitoVersato);

                var importo = this.SaldoRegione.TotaleImportoADebitoVersato - this.SaldoRegione.TotaleImportoACreditoCompensato;
                this.SaldoRegione.SegnoSezione = importo < 0 ? "N" : "P";
                this.SaldoRegione.SaldoSezione = Math.Abs(importo);
            }

            if (modello.RigheIci.Count > 0)
            {
                RigheIci = new List<Record4007>();
                SaldoIci = new CHARecord4008();

                var cnt = 1;
                foreach (var righ in modello.RigheIci)
                {
                    var riga = new Record4007();
                    riga.ProgressivoDelega = progressivo;
                    riga.ProgressivoTributo = cnt++;
                    riga.CodiceEnte = righ.CodiceEnte;
                    riga.CodiceTributo = righ.CodiceTributo;
                    riga.RiferimentiTributo = string.Format("{0}{1}", righ.MeseRiferimento, righ.AnnoRiferimento);
                    riga.ImportoADebitoVersato = righ.ImportoDebito;
                    riga.ImportoACreditoCompensato = righ.ImportoCredito;
                    // Boolean flags are written as "1" for true and "0" for false.
                    riga.Ravvedimento = righ.Ravvedimento ? "1" : "0";
                    riga.ImmobiliVariati = righ.ImmobiliVariati ? "1" : "0";
                    riga.Acconto = righ.Acconto ? "1" : "0";
                    riga.Saldo = righ.Saldo ? "1" : "0";
                    riga.NumeroFabbricati = righ.NumeroFabbricati;
                    riga.DetrazioneIci = righ.DetrazioneIci;
                    riga.Ravvedimento = righ.Ravvedimento ? "1" : "0";
                    this.RigheIci.Add(riga);
                }

                this.SaldoIci.ProgressivoDelega = progressivo;
                this.SaldoIci.TotaleImportoACreditoCompensato = RigheIci.Sum(x => x.ImportoACreditoCompensato);
                this.SaldoIci.TotaleImportoADebitoVersato = RigheIci.Sum(x => x.ImportoADebitoVersato);

                var importo = this.SaldoIci.TotaleImportoADebitoVersato - this.SaldoIci.TotaleImportoACreditoCompensato;
                this.SaldoIci.SegnoSezione = importo < 0 ? "N" : "P";
                this.SaldoIci.SaldoSezione = Math.Abs(importo);
            }

            if (modello.RigheInail.Count > 0)
            {
                RigheInail = new List<Record4009>();
                SaldoInail = new CHARecord4010();

                var cnt = 1;
                foreach (var righ in modello.RigheInail)
                {
                    var riga = new Record4009();
                    riga.ProgressivoDelega = progressivo;
                    riga.ProgressivoContributo = cnt++;
                    riga.CodiceSede = righ.CodiceSede;
                    riga.NumeroPosizioneAssicurativa = righ.PosizioneAssicurativa;
                    riga.CodiceControllo = righ.CodiceControllo;
                    riga.Causale = righ.Causale;
                    riga.NumeroRiferimento = righ.NumeroRiferimento;
                    riga.ImportoADebitoVersato = righ.ImportoDebito;
                    riga.ImportoACreditoCompensato = righ.ImportoCredito;
                    this.RigheInail.Add(riga);
                }

                this.SaldoInail.ProgressivoDelega = progressivo;
                this.SaldoInail.TotaleImportoACreditoCompensato = RigheInail.Sum(x => x.ImportoACreditoCompensato);
                this.SaldoInail.TotaleImportoADebitoVersato = RigheInail.Sum(x => x.ImportoADebitoVersato);

                var importo = this.SaldoInail.TotaleImportoADebitoVersato - this.SaldoInail.TotaleImportoACreditoCompensato;
                this.SaldoInail.SegnoSezione = importo < 0 ? "N" : "P";
                this.SaldoInail.SaldoSezione = Math.Abs(importo);
            }

            if (modello.RigheAltriEnti.Count > 0)
            {
                RigheAltriEnti = new List<Record4011>();
                // This section's balance is a Record4012 rather than a CHARecord type, but it is
                // filled the same way.
                SaldoAltriEnti = new Record4012();

                var cnt = 1;
                foreach (var righ in modello.RigheAltriEnti)
                {
                    var riga = new Record4011();
                    riga.ProgressivoDelega = progressivo;
                    riga.ProgressivoTributo = cnt++;
                    riga.CodiceEnte = righ.CodiceEnte;
                    riga.CodiceSede = righ.CodiceSede;
                    riga.Causale = righ.CausaleTributo;
                    riga.CodicePosizione = righ.CodicePosizione;
                    // Month then year. Record4011 right-aligns these in 6 characters with '0'
                    // padding, so a shorter result gets leading zeros.
                    riga.PeriodoRiferimentoInizio = string.Format("{0}{1}", righ.MeseInizio, righ.AnnoInizio);
                    riga.PeriodoRiferimentoFine = string.Format("{0}{1}", righ.MeseFine, righ.AnnoFine);
                    riga.ImportoADebitoVersato = righ.ImportoDebito;
                    riga.ImportoACreditoCompensato = righ.ImportoCredito;
                    this.RigheAltriEnti.Add(riga);
                }

                this.SaldoAltriEnti.ProgressivoDelega = progressivo;
                this.SaldoAltriEnti.TotaleImportoACreditoCompensato = RigheAltriEnti.Sum(x => x.ImportoACreditoCompensato);
                this.SaldoAltriEnti.TotaleImportoADebitoVersato = RigheAltriEnti.Sum(x => x.ImportoADebitoVersato);

                var importo = this.SaldoAltriEnti.TotaleImportoADebitoVersato - this.SaldoAltriEnti.TotaleImportoACreditoCompensato;
                this.SaldoAltriEnti.SegnoSezione = importo < 0 ? "N" : "P";
                this.SaldoAltriEnti.SaldoSezione = Math.Abs(importo);
            }

            // The debiting bank comes from the file header's receiver. Branch, account, CIN,
            // country and check digit come from the model's current account.
            this.Pagamento.BancaPassiva = testata.Ricevente;
            this.Pagamento.SportelloBancaPassiva = modello.ContoCorrente.Cab;
            this.Pagamento.ContoAddebito = modello.ContoCorrente.NumeroConto;
            this.Pagamento.Cin = modello.ContoCorrente.Cin;
            this.Pagamento.CodicePaese = modello.ContoCorrente.Paese;
            this.Pagamento.CheckDigit = modello.ContoCorrente.CinNumerico;
            // The final balance, and the total credits below, are taken straight from the model,
            // not recomputed from the section balances. Changing the section sums does not change
            // them.
            this.Pagamento.SaldoFinaleDelega = modello.ImportoTotale;
            this.Pagamento.FlagFirmatario = "0";
            this.Pagamento.CodiceFiscale = modello.Condominio.CodiceFiscale;

            // A zero final balance sets the payer code to "0" regardless of the condominium
            // setting. Otherwise "2" marks the contributor as payer and "3" marks the sender.
            if (this.Pagamento.SaldoFinaleDelega == 0)
            {
                this.Pagamento.TitolarePagamento = "0";
            }
            else
            {
                switch (modello.Condominio.TitolarePagamentoF24)
                {
                    case Model.Condomini.TitolarePagamentoF24.Contribuente:
                        this.Pagamento.TitolarePagamento = "2";
                        break;
                    case Model.Condomini.TitolarePagamentoF24.Mittente:
                        this.Pagamento.TitolarePagamento = "3";
                        break;
                }
            }

            // Copied from the domicile record, so both records carry the model's payment date.
            this.Pagamento.DataPagamento = this.DomicilioFiscale.DataPagamento;
            this.Pagamento.TotaleImportiACreditoCompensati = modello.TotaleCrediti;

            // The sender code comes from the condominium, and the physical sender's ABI and CAB
            // come from the model's home-banking data. The print recipient is fixed to "2" and
            // named with the studio's fiscal name.
            this.AttestazionePagamento.CodiceMittente = modello.Condominio.GetCodiceMittenteF24();
            this.AttestazionePagamento.AbiMittenteFisico = modello.GetAbiHomeBanking();
            this.AttestazionePagamento.CabMittenteFisico = modello.GetCabHomeBanking();
            this.AttestazionePagamento.DestinatarioStampa = "2";
            this.AttestazionePagamento.DenominazioneDestinatarioStampa = modello.Condominio.Studio.DenominazioneFiscale;

            // These fields hold the studio's address, while the domicile record above uses the
            // condominium's current fiscal address.
            this.InformazioniAggiuntive.Cap = modello.Condominio.Studio.Indirizzo.Cap;
            this.InformazioniAggiuntive.Comune = modello.Condominio.Studio.Indirizzo.Comune;
            this.InformazioniAggiuntive.Provincia = modello.Condominio.Studio.Indirizzo.SiglaProvincia;
            this.InformazioniAggiuntive.Indirizzo = modello.Condominio.Studio.Indirizzo.TracciatiViaCivico;
        }
    }
}
