/*
 * Builds one F24 payment delegation as a set of fixed-length records from a model, a delegation
 * number and a header record. The constructor creates the five mandatory records (taxpayer, fiscal
 * domicile, payment, payment attestation, additional information) and stamps each one with the
 * same delegation number. If the model has Erario rows, it adds grouped Erario rows and their
 * balance record. The other section lists are never filled here, so they stay null.
 * GetNumeroRecord counts the records this object yields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using TormeRa.Tracciati.F24;

namespace TormeRa.Model.FattWeb.Tracciati.F24
{
    public class CHADelega
    {
        public CHARecord10 DatiContribuente { get; set; }
        public CHARecord20 DomicilioFiscale { get; set; }
        public List<CHARecord4001> RigheErario { get; set; }
        public CHARecord4002 SaldoErario { get; set; }
        public List<CHARecord4003> RigheInps { get; set; }
        public CHARecord4004 SaldoInps { get; set; }
        public List<CHARecord4005> RigheRegione { get; set; }
        public CHARecord4006 SaldoRegione { get; set; }
        public List<CHARecord4007> RigheIci { get; set; }
        public CHARecord4008 SaldoIci { get; set; }
        public List<CHARecord4009> RigheInail { get; set; }
        public CHARecord4010 SaldoInail { get; set; }
        public List<CHARecord4011> RigheAltriEnti { get; set; }
        public CHARecord4012 SaldoAltriEnti { get; set; }
        public CHARecord5001 Pagamento { get; set; }
        public Record5002 AttestazionePagamento { get; set; }
        public Record5003 InformazioniAggiuntive { get; set; }

        public int GetNumeroRecord()
        {
            // The five are the records the constructor always creates: 10, 20, 5001, 5002 and
            // 5003.
            int nr = 5;   //Record obbligatori
            
            if (RigheErario != null && RigheErario.Count > 0)
            {
                // Each non-empty section adds its rows plus one balance record. For example, 3
                // Erario rows give 5 + 1 + 3 = 9. A null or empty list adds nothing.
                nr += 1 + RigheErario.Count;
            }
            if (RigheInps != null && RigheInps.Count > 0)
            {
                nr += 1 + RigheInps.Count;
            }
            if (RigheRegione != null && RigheRegione.Count > 0)
            {
                nr += 1 + RigheRegione.Count;
            }
            if (RigheIci != null && RigheIci.Count > 0)
            {
                nr += 1 + RigheIci.Count;
            }
            if (RigheInail != null && RigheInail.Count > 0)
            {
                nr += 1 + RigheInail.Count;
            }
            if (RigheAltriEnti != null && RigheAltriEnti.Count > 0)
            {
                nr += 1 + RigheAltriEnti.Count;
            }
            return nr;
        }

        /// <summary>
        /// Studio, its IndirizzoFiscale and Indirizzo, ContoCorrente and RigheErario are read
        /// without null checks, so the model must supply all of them. testata only provides the
        /// receiving bank.
        /// </summary>
        public CHADelega(CHAModelloF24 modello, int progressivo, RecordF4 testata)
        {
            DatiContribuente = new CHARecord10();
            DomicilioFiscale = new CHARecord20();
            Pagamento = new CHARecord5001();
            AttestazionePagamento = new Record5002();
            InformazioniAggiuntive = new Record5003();

            //Valori comuni
            DatiContribuente.ProgressivoDelega = progressivo;
            // The shared delegation number is what ties every record to this delegation in the
            // output.
            DomicilioFiscale.ProgressivoDelega = progressivo;
            Pagamento.ProgressivoDelega = progressivo;
            AttestazionePagamento.ProgressivoDelega = progressivo;
            InformazioniAggiuntive.ProgressivoDelega = progressivo;

            //Dati contribente
            DatiContribuente.CodiceFiscale = modello.Studio.CodiceFiscale;
            DatiContribuente.ProtocolloDelega = progressivo;

            //Dati domicilio
            DomicilioFiscale.Comune = modello.Studio.IndirizzoFiscale.Comune;
            DomicilioFiscale.Provincia = modello.Studio.IndirizzoFiscale.SiglaProvincia;
            DomicilioFiscale.Indirizzo = modello.Studio.IndirizzoFiscale.TracciatiViaCivico;
            DomicilioFiscale.DataPagamento = modello.DataVersamento;
            // The flag is "0" when the tax period matches the payment year and "1" otherwise.
            DomicilioFiscale.FlagAnnoImposta = modello.PeriodoImpostaCoincide ? "0": "1";
        
            //Sezione Erario
            if (modello.RigheErario.Count > 0)
            {
                RigheErario = new List<CHARecord4001>();
                SaldoErario = new CHARecord4002();

                // Rows with the same tax code, reference year and instalment collapse into one.
                // For example, two such rows with debits 100 and 50 become one row with debit 150,
                // and their credits are summed the same way.
                var righeErario = modello.RigheErario.GroupBy(r => new
                {
                    r.ScadenzaCodiceTributo,
                    r.ScadenzaAnnoRiferimento,
                    r.Rateazione,
                }).Select(rG =>
                new
                {
                    Riferimenti = rG.Key,
                    Debito = rG.Sum(x => x.ScadenzaImportoDebito),
                    Credito = rG.Sum(x => x.ScadenzaImportoCredito)
                }).ToList();

                int idx = 1;
                foreach (var g in righeErario)
                {
                    CHARecord4001 rigaErario = new CHARecord4001();
                    rigaErario.ProgressivoDelega = progressivo;
                    // Numbering starts at 1 and follows the order of the groups. This number goes
                    // into a two-digit zero-padded field.
                    rigaErario.ProgressivoTributo = idx++;
                    rigaErario.CodiceTributo = g.Riferimenti.ScadenzaCodiceTributo;
                    // The instalment is followed by the year padded to four digits. For example,
                    // instalment "0102" and year 21 give "01020021".
                    rigaErario.RiferimentiTributo = string.Format("{0}{1:0000}", g.Riferimenti.Rateazione, g.Riferimenti.ScadenzaAnnoRiferimento);
                    rigaErario.ImportoADebitoVersato = g.Debito;
                    rigaErario.ImportoACreditoCompensato = g.Credito;
                    RigheErario.Add(rigaErario);
                }

                //Totali
                SaldoErario.ProgressivoDelega = progressivo;
                // The totals are taken from the grouped rows, so they equal the sums over all
                // model rows.
                SaldoErario.TotaleImportoACreditoCompensato = RigheErario.Sum(x => x.ImportoACreditoCompensato);
                SaldoErario.TotaleImportoADebitoVersato = RigheErario.Sum(x => x.ImportoADebitoVersato);
                // The sign is "N" only when credit exceeds debit. A zero difference gives "P". For
                // example, debit 100 and credit 150 give "N" with a balance of 50.
                SaldoErario.SegnoSezione = (SaldoErario.TotaleImportoADebitoVersato - SaldoErario.TotaleImportoACreditoCompensato) < 0 ? "N" : "P";
                SaldoErario.SaldoSezione = Math.Abs(SaldoErario.TotaleImportoADebitoVersato - SaldoErario.TotaleImportoACreditoCompensato);
            }

            //Dati pagamento
            Pagamento.BancaPassiva = testata.Ricevente;
            // The receiving bank comes from the header. The branch, account and check codes come
            // from the model's current account.
            Pagamento.SportelloBancaPassiva = modello.ContoCorrente.Cab;
            Pagamento.ContoAddebito = modello.ContoCorrente.NumeroConto;
            Pagamento.Cin = modello.ContoCorrente.Cin;
            Pagamento.CodicePaese = modello.ContoCorrente.Paese;
            Pagamento.CheckDigit = modello.ContoCorrente.CinNumerico;
            Pagamento.SaldoFinaleDelega = modello.ImportoTotale;
            Pagamento.FlagFirmatario = "0";
            Pagamento.CodiceFiscale = modello.Studio.CodiceFiscale;
            // TitolarePagamento is set only when the final balance is zero. Otherwise it keeps
            // whatever the record starts with.
            if (Pagamento.SaldoFinaleDelega == 0)
            {
                Pagamento.TitolarePagamento = "0";
            }
            // The date is copied from the domicile record, so it depends on DataPagamento being
            // assigned there first.
            Pagamento.DataPagamento = DomicilioFiscale.DataPagamento;

            //Dettagli pagamento
            AttestazionePagamento.AbiMittenteFisico = modello.Studio.HomeBankingAbi;
            AttestazionePagamento.CabMittenteFisico = modello.Studio.HomeBankingCab;
            AttestazionePagamento.DestinatarioStampa = "2";
            AttestazionePagamento.DenominazioneDestinatarioStampa = modello.Studio.DenominazioneFiscale;

            //Indirizzo secondario
            InformazioniAggiuntive.Cap = modello.Studio.Indirizzo.Cap;
            InformazioniAggiuntive.Comune = modello.Studio.Indirizzo.Comune;
            InformazioniAggiuntive.Provincia = modello.Studio.Indirizzo.SiglaProvincia;
            InformazioniAggiuntive.Indirizzo = modello.Studio.Indirizzo.TracciatiViaCivico;
        }
    }
}
