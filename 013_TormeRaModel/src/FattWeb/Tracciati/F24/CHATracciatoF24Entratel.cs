using System;
using System.Linq;
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.FattWeb.Tracciati.F24;
using TormeRa.Tracciati.AgenziaEntrate.F24;

namespace TormeRa.Model.FattWeb.Tracciati.F24
{
    /// <summary>
    /// Fills and writes one F24 payment file made of four fixed-width records. CreaF24 fills
    /// RecordA, RecordM, RecordV and RecordZ from the model, and GeneraFile writes them in that
    /// order.
    /// </summary>
    public class CHATracciatoF24Entratel
    {
        /// <summary>
        /// Studio, Studio.Indirizzo, Amministratore and RigheErario are read without null checks,
        /// so they must be set. ContoCorrente is read only when ImportoTotale is positive. Every
        /// text field set here goes through RimuoviCaratteriNonConsigliati and then SafeUpper.
        /// </summary>
        public void CreaF24(CHAModelloF24 m)
        {
        
            // RECORD A
            RecordA.CodiceFiscale        = CbiUtils.RimuoviCaratteriNonConsigliati(m.Studio.CodiceFiscale).SafeUpper();
            RecordA.DenominazioneNonFisica = CbiUtils.RimuoviCaratteriNonConsigliati(m.Studio.Denominazione).SafeUpper();

            RecordA.ComuneNonFisica      = CbiUtils.RimuoviCaratteriNonConsigliati(m.Studio.Indirizzo.Comune).SafeUpper();
            RecordA.ProvinciaNonFisica   = CbiUtils.RimuoviCaratteriNonConsigliati(m.Studio.Indirizzo.SiglaProvincia).SafeUpper();
            RecordA.IndirizzoNonFisica   = CbiUtils.RimuoviCaratteriNonConsigliati(m.Studio.Indirizzo.StampeViaCivico).SafeUpper();
            RecordA.CapNonFisica         = CbiUtils.RimuoviCaratteriNonConsigliati(m.Studio.Indirizzo.Cap).SafeUpper();

            // RECORD M
            RecordM.CodiceFiscale        = CbiUtils.RimuoviCaratteriNonConsigliati(m.Studio.CodiceFiscale).SafeUpper();
            if (m.PeriodoImpostaCoincide)
            {
                // periodo di imposta per le persone fisiche non soggette a cessazione del rapporto di lavoro
                // il flag sarà 0 nel caso le date coincidano
                RecordM.EsercizioCavallo = 0;
            }
            else
            {
                // periodo di imposta per i soggetti passivi diversi dalle persone fisiche,
                // oppure in caso di limitazioni per il versamento separato delle imposte delle persone fisiche
                // soggette a cessazione del rapporto di lavoro,
                // il campo sarà 1 nel caso le date periodo iniziale e finale siano diverse
                RecordM.EsercizioCavallo = 1;
            }
            RecordM.FlagVersante = 1;
            RecordM.CodiceFiscaleVersante =CbiUtils.RimuoviCaratteriNonConsigliati(m.Studio.CodiceFiscale).SafeUpper();
            RecordM.TipoVersante = 1;
            RecordM.CognomeVersante       = CbiUtils.RimuoviCaratteriNonConsigliati(m.Amministratore.Cognome).SafeUpper();
            RecordM.NomeVersante          = CbiUtils.RimuoviCaratteriNonConsigliati(m.Amministratore.Nome).SafeUpper();
            // A missing Sesso counts as Maschio and gives "M". Any other value gives "F".
            RecordM.SessoVersante         = m.Amministratore.Sesso.GetValueOrDefault(Sesso.Maschio) == Sesso.Maschio ? "M" : "F";
            // Eight digits, day first; for example, 5 March 1970 becomes "05031970". A missing
            // birth date leaves the field empty.
            RecordM.DataNascitaVersante   = m.Amministratore.DataNascita.HasValue ? $"{m.Amministratore.DataNascita:ddMMyyyy}" : "";
            RecordM.ComuneNascitaVersante = CbiUtils.RimuoviCaratteriNonConsigliati(m.Amministratore.ComuneNascita).SafeUpper();
            RecordM.ProvinciaNascitaVersante = CbiUtils.RimuoviCaratteriNonConsigliati(m.Amministratore.ProvinciaNascita).SafeUpper();
            RecordM.DenominazioneNonFisica   = CbiUtils.RimuoviCaratteriNonConsigliati(m.Studio.Denominazione).SafeUpper();


            // The IBAN and the amount are written only for a positive total. The amount uses the
            // invariant culture with the dot replaced by a comma, so 1234.5 becomes "1234,50" with
            // no thousands separator. A zero or negative total writes "0,00" and leaves Iban
            // unset.
            if (m.ImportoTotale > 0)
            {
                // IBAN
                // !!! A PARTIRE DA GENNAIO 2024 IL CAMPO IBAN VIENE COMPLETAMENTE IGNORATO DA AGENZIA DELLE ENTRATE !!!
                RecordM.Iban = m.ContoCorrente.IbanCbi;

                // IMPORTO DA DEBITARE
                // Si tratta dell’ammontare che l’AE sommerà agli altri debiti per diverse tipologie di imposte
                // (dall’erario, gli inps, regioni, province e comuni)
                RecordM.SaldoDebito = m.ImportoTotale.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Replace(".", ",");
            }
            else
            {
                // saldo negativo o a zero
                RecordM.SaldoDebito = "0,00";
            }

            // Records M and V both get this same DataVersamento value.
            RecordM.DataVersamento = m.DataVersamento;


            // RECORD V
            RecordV.CodiceFiscale = CbiUtils.RimuoviCaratteriNonConsigliati(m.Studio.CodiceFiscale).SafeUpper();
            // Progressivo 1 and RecordZ.NumeroRecordV = 1 go together, because this method always
            // produces exactly one V record.
            RecordV.Progressivo   = 1;

            // CODICE TRIBUTO 1 - vado a pescare il primo codice tributo erariale
            if (m.RigheErario.Count > 0)
            {
                // Record V has six tribute slots, filled from RigheErario[0] to [5]. Rows past the
                // sixth get no slot, but the section totals below still sum every row.
                CHARigaErarioF24 rigaErario = m.RigheErario[0];

                RecordV.CodiceTributo1     = rigaErario.ScadenzaCodiceTributo;
                RecordV.RateRegioneProv1   = rigaErario.Rateazione;
                RecordV.AnnoRif1           = rigaErario.ScadenzaAnnoRiferimento;
                RecordV.ImportoDebito1     = rigaErario.ScadenzaImportoDebito;
                RecordV.ImportoCredito1    = rigaErario.ScadenzaImportoCredito;
            }

            // CODICE TRIBUTO 2 - vado a pescare il secondo codice tributo erariale
            if (m.RigheErario.Count > 1)
            {
                CHARigaErarioF24 rigaErario = m.RigheErario[1];

                RecordV.CodiceTributo2 = rigaErario.ScadenzaCodiceTributo;
                RecordV.RateRegioneProv2 = rigaErario.Rateazione;
                RecordV.AnnoRif2 = rigaErario.ScadenzaAnnoRiferimento;
                RecordV.ImportoDebito2 = rigaErario.ScadenzaImportoDebito;
                RecordV.ImportoCredito2 = rigaErario.ScadenzaImportoCredito;
            }

            // CODICE TRIBUTO 3 - vado a pescare il terzo codice tributo erariale
            if (m.RigheErario.Count > 2)
            {
                CHARigaErarioF24 rigaErario = m.RigheErario[2];

                RecordV.CodiceTributo3 = rigaErario.ScadenzaCodiceTributo;
                RecordV.RateRegioneProv3 = rigaErario.Rateazione;
                RecordV.AnnoRif3 = rigaErario.ScadenzaAnnoRiferimento;
                RecordV.ImportoDebito3 = rigaErario.ScadenzaImportoDebito;
                RecordV.ImportoCredito3 = rigaErario.ScadenzaImportoCredito;
            }

            // CODICE TRIBUTO 4 - vado a pescare il quarto codice tributo erariale
            if (m.RigheErario.Count > 3)
            {
                CHARigaErarioF24 rigaErario = m.RigheErario[3];

                RecordV.CodiceTributo4 = rigaErario.ScadenzaCodiceTributo;
                RecordV.RateRegioneProv4 = rigaErario.Rateazione;
                RecordV.AnnoRif4 = rigaErario.ScadenzaAnnoRiferimento;
                RecordV.ImportoDebito4 = rigaErario.ScadenzaImportoDebito;
                RecordV.ImportoCredito4 = rigaErario.ScadenzaImportoCredito;
            }

            // CODICE TRIBUTO 5 - vado a pescare il quinto codice tributo erariale
            if (m.RigheErario.Count > 4)
            {
                CHARigaErarioF24 rigaErario = m.RigheErario[4];

                RecordV.CodiceTributo5 = rigaErario.ScadenzaCodiceTributo;
                RecordV.RateRegioneProv5 = rigaErario.Rateazione;
                RecordV.AnnoRif5 = rigaErario.ScadenzaAnnoRiferimento;
                RecordV.ImportoDebito5 = rigaErario.ScadenzaImportoDebito;
                RecordV.ImportoCredito5 = rigaErario.ScadenzaImportoCredito;
            }
            // CODICE TRIBUTO 6 - vado a pescare il sesto codice tributo erariale
            if (m.RigheErario.Count > 5)
            {
                CHARigaErarioF24 rigaErario = m.RigheErario[5];

                RecordV.CodiceTributo6 = rigaErario.ScadenzaCodiceTributo;
                RecordV.RateRegioneProv6 = rigaErario.Rateazione;
                RecordV.AnnoRif6 = rigaErario.ScadenzaAnnoRiferimento;
                RecordV.ImportoDebito6 = rigaErario.ScadenzaImportoDebito;
                RecordV.ImportoCredito6 = rigaErario.ScadenzaImportoCredito;
            }

            // TOTALE IMPORTI
            if(m.RigheErario.Count > 0)
            {
                // solo debiti
                RecordV.TotaleDebitoErario = m.RigheErario.Sum(x => x.ScadenzaImportoDebito);
                // solo crediti
                RecordV.TotaleCreditoErario = m.RigheErario.Sum(x => x.ScadenzaImportoCredito);
                // segno totale
                RecordV.SegnoSaldoErario = (RecordV.TotaleDebitoErario - RecordV.TotaleCreditoErario) < 0 ? "N" : "P";
                // saldo di sezione (somma di tutti i codici sezione)
                RecordV.SaldoErario = Math.Abs(RecordV.TotaleDebitoErario - RecordV.TotaleCreditoErario);
            }

            // The section sign is "N" only when credits exceed debits. Debits 300 and credits 500
            // give "N" with SaldoErario 200, and equal totals give "P" with 0. SaldoFinaleF24
            // comes from ImportoTotale instead, clamped to 0 when not positive, so it need not
            // equal SaldoErario.
            if (m.ImportoTotale > 0)
            {
                RecordV.SaldoFinaleF24 = m.ImportoTotale;
            }
            else
            {
                // saldo negativo o a zero
                RecordV.SaldoFinaleF24 = 0;
            }

            // This is the same date as RecordM.DataVersamento.
            RecordV.DataVersamento = m.DataVersamento;

            // RECORD Z
            RecordZ.NumeroRecordV = 1;
        }

        /// <summary>
        /// Call this only after CreaF24; otherwise the records are written with their default
        /// values. Each record type has its own FixedFileEngine because an engine is built for a
        /// single record class.
        /// </summary>
        public void GeneraFile(string nomeFile)
        {
            // RECORD A
            var engineA = new FileHelpers.FixedFileEngine(typeof(RecordA));
            // WriteFile creates or overwrites the file, so record A must come first and the other
            // records must append. Using AppendToFile here would keep whatever the file already
            // held.
            engineA.WriteFile(nomeFile, new[] { RecordA });

            // RECORD M
            var engineM = new FileHelpers.FixedFileEngine(typeof(RecordM));
            engineM.AppendToFile(nomeFile, new[] { RecordM });

            // RECORD V
            var engineV = new FileHelpers.FixedFileEngine(typeof(RecordV));
            engineV.AppendToFile(nomeFile, new[] { RecordV });

            // RECORD Z
            var engineZ = new FileHelpers.FixedFileEngine(typeof(RecordZ));
            engineZ.AppendToFile(nomeFile, new[] { RecordZ });
        }

        /// <summary>
        /// The record instances are created once and filled in place by CreaF24. GeneraFile writes
        /// whatever they hold at that moment.
        /// </summary>
        public RecordA RecordA { get; set; } = new RecordA();
        public RecordM RecordM { get; set; } = new RecordM();
        public RecordV RecordV { get; set; } = new RecordV();
        public RecordZ RecordZ { get; set; } = new RecordZ();

    }

}
