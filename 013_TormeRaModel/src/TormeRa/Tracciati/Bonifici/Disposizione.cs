/*
 * Builds one single-transfer instruction for a fixed-width bank file from a CHADistintaBonifico.
 * The Disposizione constructor creates one object per record type and fills them at once from the
 * batch: the ordering account, the beneficiary account, the company, the supplier, its address and
 * the reason text. Every record is stamped with the same progressive number. FileHelpers
 * attributes on the record classes fix each field's width and padding, and the widths of each
 * record class defined here add up to 120 characters. A reason longer than 90 characters is split
 * into Record60 lines instead of going into Record50, and GetNumeroRecord reports the resulting
 * record count.
 */
using System;
using System.Collections.Generic;
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.FattWeb;
using TormeRa.Model.Pagamenti.Bonifici;
using TormeRa.Tracciati.Converters;
using FileHelpers;

namespace TormeRa.Tracciati.Bonifici
{
    /// <summary>
    /// Disposizione di un bonifico singolo composta da 7 + n record da 120 caratteri totali
    /// </summary>
    public class Disposizione
    {
        /// <summary>
        /// The constructor creates all of these, so none of them is null after construction.
        /// </summary>
        public Record10 Record10 { get; set; }
        public Record16 Record16 { get; set; }
        public Record17 Record17 { get; set; }
        public Record20 Record20 { get; set; }
        public Record30 Record30 { get; set; }
        public Record40 Record40 { get; set; }
        public Record50 Record50 { get; set; }
        /// <summary>
        /// Record facoltativo da 0 a N
        /// </summary>
        public List<Record60> ListRecord60 { get; set; }
        public Record70 Record70 { get; set; }

        /// <summary>
        /// Costruttore della Disposizione
        /// </summary>
        /// <param name="distinta">distinta del bonifico del fornitore o dipendente</param>
        /// <param name="progressivo">progressivo del pagamento/disposizione</param>
        public Disposizione(CHADistintaBonifico distinta, int progressivo)
        {
            // Every record is created before CompilaDisposizione runs, because that method writes
            // into them; ListRecord60 starts empty and gains entries only for long reasons.
            Record10 = new Record10();
            Record16 = new Record16();
            Record17 = new Record17();
            Record20 = new Record20();
            Record30 = new Record30();
            Record40 = new Record40();
            Record50 = new Record50();
            Record70 = new Record70();
            ListRecord60 = new List<Record60>();

            // The distinta, its Bonifico, both ContoCorrente accounts, the Studio, the Fornitore
            // and its IndirizzoFiscaleCorrente must all be non-null, because CompilaDisposizione
            // dereferences each of them without checks.
            this.CompilaDisposizione(distinta, progressivo);
        }

        private void CompilaDisposizione(CHADistintaBonifico distinta, int progressivo)
        {
            // The same progressivo goes into every record so each 120-character line can be tied
            // back to this instruction; the 7-digit zero fill turns 12 into 0000012.
            Record10.NumeroProgressivo = progressivo;
            Record16.NumeroProgressivo = progressivo;
            Record17.NumeroProgressivo = progressivo;
            Record20.NumeroProgressivo = progressivo;
            Record30.NumeroProgressivo = progressivo;
            Record40.NumeroProgressivo = progressivo;
            Record50.NumeroProgressivo = progressivo;
            Record70.NumeroProgressivo = progressivo;

            //RECORD 10
            Record10.DataEsecuzioneDisposizione = distinta.Bonifico.DataVersamento;
            Record10.DataValuta = distinta.Bonifico.DataValuta;
            Record10.Importo = distinta.ImportoDistinta;
            // The ordering side comes from the Bonifico's account, and the destination side below
            // comes from the distinta's own account.
            Record10.AbiOrdinante = distinta.Bonifico.ContoCorrente.Abi;
            Record10.CabOrdinante = distinta.Bonifico.ContoCorrente.Cab;
            Record10.ContoOrdinante = distinta.Bonifico.ContoCorrente.NumeroConto;

            Record10.AbiDestinatario = distinta.ContoCorrente.Abi;
            Record10.CabDestinatario = distinta.ContoCorrente.Cab;
            Record10.ContoDestinatario = distinta.ContoCorrente.NumeroConto;

            //RECORD 16 - Datori di lavoro e Enti previdenziali
            Record16.CodicePaese = distinta.Bonifico.ContoCorrente.Paese;
            // Record16 carries the ordering account split into its IBAN parts (country, check
            // digits, CIN, ABI, CAB, account number), and Record17 carries the beneficiary's
            // account in the same layout.
            Record16.CheckDigit = distinta.Bonifico.ContoCorrente.CinNumerico;
            Record16.Cin = distinta.Bonifico.ContoCorrente.Cin;
            Record16.Abi = distinta.Bonifico.ContoCorrente.Abi;
            Record16.Cab = distinta.Bonifico.ContoCorrente.Cab;
            Record16.ContoCorrente = distinta.Bonifico.ContoCorrente.NumeroConto;

            //RECORD 17 beneficiario
            Record17.CodicePaese = distinta.ContoCorrente.Paese;
            Record17.CheckDigit = distinta.ContoCorrente.CinNumerico;
            Record17.Cin = distinta.ContoCorrente.Cin;
            Record17.Abi = distinta.ContoCorrente.Abi;
            Record17.Cab = distinta.ContoCorrente.Cab;
            Record17.ContoCorrente = distinta.ContoCorrente.NumeroConto;

            //RECORD 20 - Datori di lavoro e Enti previdenziali
            Record20.DenominazioneAzienda = (distinta.Bonifico.Studio.Denominazione.Length <= 30)
                ? distinta.Bonifico.Studio.Denominazione
                : distinta.Bonifico.Studio.Denominazione;
            // Indirizzo and Localita of Record20 are not assigned here, and nothing in this method
            // shortens DenominazioneAzienda to its 30-character field.
            Record20.CodiceFiscale = distinta.Bonifico.Studio.CodiceFiscale;

            //RECORD 30
            Record30.Destinatario = new[] { distinta.ContoCorrente.IntestazioneAlternativa, distinta.Fornitore.Denominazione }.FirstNotNullNotEmpty();
            // Destinatario above prefers the account's alternative heading and falls back to the
            // supplier name. Here ImpresaIndividuale suppliers give their codice fiscale, and
            // every other supplier type gives its partita IVA, into a 16-character field.
            Record30.CodiceFiscale = distinta.Fornitore.Tipo == TipologiaFornitore.ImpresaIndividuale ? distinta.Fornitore.CodiceFiscale : distinta.Fornitore.PartitaIva;

            //RECORD 40
            Record40.Indirizzo = distinta.Fornitore.IndirizzoFiscaleCorrente.StampeViaCivico.SafeLeft(30);
            // Cap is not cut, and its field is right-aligned with zero fill, so a shorter code
            // gains leading zeros up to 5 digits.
            Record40.Cap = distinta.Fornitore.IndirizzoFiscaleCorrente.Cap;
            // The comune and the province code are joined by one space, then cut to the
            // 25-character field; the street line and the bank name are likewise cut to 30 and 50,
            // matching their field widths.
            Record40.ComuneProvincia = $"{distinta.Fornitore.IndirizzoFiscaleCorrente.Comune} {distinta.Fornitore.IndirizzoFiscaleCorrente.SiglaProvincia}".SafeLeft(25);
            Record40.Sportello = distinta.ContoCorrente.Istituto.SafeLeft(50);

            //RECORD 50
            var causaleRimanente = distinta.Causale.Trim();
            // Trim runs first so surrounding spaces can't push a 90-character reason into the
            // Record60 path; a null Causale throws here.
            if (causaleRimanente.Length <= 90)
            {
                // A reason of up to 90 characters fits Record50 alone, and no Record60 is made.
                Record50.Descrizione = causaleRimanente;
            }
            else
            {
                //RECORD 60 - Causale aggiuntiva - Divido la stringa in posti da 90 caratteri (facoltativo)
                while (causaleRimanente.Length > 0)
                {
                    // Each pass takes the next 90 characters: a 200-character reason yields chunks
                    // of 90, 90 and 20, so three Record60 entries, and Record50.Descrizione is not
                    // assigned in that case.
                    var record60 = new Record60(); record60.NumeroProgressivo = progressivo;
                    record60.Descrizione = causaleRimanente.SafeSubstring(0, 90);
                    ListRecord60.Add(record60);
                    // The loop ends only once this remainder is empty, so it relies on
                    // SafeSubstring giving back an empty string when nothing is left past position
                    // 90.
                    causaleRimanente = causaleRimanente.SafeSubstring(90, causaleRimanente.Length); //Estraggo la sottostringa da 90 in poi
                }
            }
            
            //Record70
            Record70.FlagRichiesta = distinta.TipoEsito != TipoEsito.ComeDaAccordi ? ((int)distinta.TipoEsito).ToString() : "";
            // FlagRichiesta holds the TipoEsito value's integer as text, or is empty for
            // ComeDaAccordi; a 30-character CodiceUnivoco from StringUtils.GetUniqueKey is added
            // only when an outcome is requested.
            if (distinta.TipoEsito != TipoEsito.ComeDaAccordi)
            {
                Record70.CodiceUnivoco = StringUtils.GetUniqueKey(30);
            }
        }

        /// <summary>
        /// Returns seven plus the Record60 count when the reason was split, otherwise eight: the
        /// 200-character reason above gives 10, and a short reason gives 8.
        /// </summary>
        public int GetNumeroRecord() {
            return ListRecord60.Count > 0 ? 7 + ListRecord60.Count : 8;
        }
    }



    #region RECORD DEFINITIONS

    /// <summary>
    /// ExactLength ties each line to the total of the field widths, which for Record10 is 120
    /// characters.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class Record10
    {
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string TipoRecord;

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')] //Riempe da destra (A sinistra insieriebbe il carattere in maiera errata)
        public int NumeroProgressivo;

        /// <summary>
        /// The ddMMyy format writes six digits (day, month and two-digit year), which fills the
        /// field exactly.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Left, '0')] //Riempe da destra (A sinistra insieriebbe il carattere in maiera errata)
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime? DataEsecuzioneDisposizione;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Left, '0')] //Riempe da destra (A sinistra insieriebbe il carattere in maiera errata)
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime? DataValuta;

        /// <summary>
        /// The amount takes 13 characters, zero-filled from the left, and its text comes from
        /// TwoDecimalConverter.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')] //Riempe da sinistra (come S.W.I.F.T.) con 0 (A destra inserirebbe il carattere erroneamente)
        [FieldConverter(typeof(TwoDecimalConverter))]
        public decimal Importo;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string AbiOrdinante;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CabOrdinante;

        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ContoOrdinante;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string AbiDestinatario;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CabDestinatario;

        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ContoDestinatario;

        /// <summary>
        /// Disposizione never assigns SiaOrdinante, so it keeps its default value.
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string SiaOrdinante;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler1 = "";

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler11To16 = "";

        /// <summary>
        /// These readonly values are the same in every Record10: causale 48000, sign +, payment
        /// mode 1 and currency code E.
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Causale = "48000";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Segno = "+";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string TipoCodice = "";

        [FieldFixedLength(16)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string CodiceClienteBeneficiario = "";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')] //Riempe da sinistra (come S.W.I.F.T.) con 0
        public readonly int ModalitaPagamento = 1;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler115To118 = "";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string FlagPriorita = "";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string CodiceDivisa = "E";

        /// <summary>
        /// TipoRecord gets its value only here; the other assignments give the same values as their
        /// initializers.
        /// </summary>
        public Record10()
        {
            TipoRecord = "10";
            CodiceDivisa = "E";
            Segno = "+";
            ModalitaPagamento = 1;
        }
    }


    /// <summary>
    /// The beneficiary account record's widths are 2+7+2+2+1+5+5+12+1+83 = 120 characters.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class Record17
    {
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string TipoRecord;

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')] //Riempe da destra (A sinistra insieriebbe il carattere in maiera errata)
        public int NumeroProgressivo;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')] //Deve contenere il codice SEPA
        public string CodicePaese;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, '0')] //Riempe da destra (A sinistra insieriebbe il carattere in maiera errata)
        public string CheckDigit;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Cin;

        /// <summary>
        /// ABI, CAB and the account number are text but right-aligned with '0', so a short account
        /// number gains leading zeros up to 12 digits.
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')] //Riempe da sinistra (come S.W.I.F.T.) con 0
        public string Abi;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')] //Riempe da sinistra (come S.W.I.F.T.) con 0
        public string Cab;

        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')] //Riempe da sinistra (come S.W.I.F.T.) con 0
        public string ContoCorrente;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler1 = "";

        [FieldFixedLength(83)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler38To120 = "";

        public Record17()
        {
            TipoRecord = "17";
        }
    }

    /// <summary>
    /// The company record's widths add up to 120: type, progressive number, three 30-character text
    /// fields, a 16-character fiscal code and 5 filler characters.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class Record20
    {
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string TipoRecord;

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')] //Riempe da destra (A sinistra insieriebbe il carattere in maiera errata)
        public int NumeroProgressivo;

        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string DenominazioneAzienda;

        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Indirizzo;

        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Localita;

        [FieldFixedLength(16)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodiceFiscale;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Filler17To120;
        
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler1 = "";

        public Record20()
        {
            TipoRecord = "20";
        }
    }

    /// <summary>
    /// The beneficiary record holds a 90-character name and a 16-character code; together with the
    /// type, number and filler it makes 120 characters.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class Record30
    {
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string TipoRecord;

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')] //Riempe da destra (A sinistra insieriebbe il carattere in maiera errata)
        public int NumeroProgressivo;

        [FieldFixedLength(90)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Destinatario;

        [FieldFixedLength(16)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodiceFiscale;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Filler117To120;
        
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler1 = "";

        public Record30()
        {
            TipoRecord = "30";
        }
    }

    /// <summary>
    /// The address record's widths are 2+7+30+5+25+50+1 = 120; the three text fields are cut to
    /// these widths by SafeLeft in CompilaDisposizione.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class Record40
    {
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string TipoRecord;

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')] //Riempe da destra (A sinistra insieriebbe il carattere in maiera errata)
        public int NumeroProgressivo;

        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Indirizzo;
        
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')] //Riempe da sinistra (come S.W.I.F.T.) con 0
        public string Cap;

        [FieldFixedLength(25)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ComuneProvincia;

        [FieldFixedLength(50)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Sportello;
        
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler1 = "";

        public Record40()
        {
            TipoRecord = "40";
        }
    }

    /// <summary>
    /// The reason record holds up to 90 characters of Causale, then 21 filler characters to reach
    /// 120.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class Record50
    {
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string TipoRecord;

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')] //Riempe da destra (A sinistra insieriebbe il carattere in maiera errata)
        public int NumeroProgressivo;

        [FieldFixedLength(90)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Descrizione;
        
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler1 = "";

        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler101To120 = "";

        public Record50()
        {
            TipoRecord = "50";
        }
    }


    /// <summary>
    /// Record facoltativo.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class Record60
    {
        /// <summary>
        /// Unlike in the other records, TipoRecord here is not readonly: the constructor sets it to
        /// 60, and it can still be changed afterwards.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string TipoRecord;

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')] //Riempe da destra (A sinistra insieriebbe il carattere in maiera errata)
        public int NumeroProgressivo;

        /// <summary>
        /// Each Record60 gets one 90-character chunk of the trimmed reason, so the chunks read in
        /// list order rebuild the full text.
        /// </summary>
        [FieldFixedLength(90)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Descrizione;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler1 = "";

        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler101To120 = "";

        public Record60()
        {
            TipoRecord = "60";
        }
    }
    #endregion
}
