/*
 * Holds the data of one certification record and of its signer as properties that notify on
 * change, and marks them for YAXLib serialization, together with a validator that caps the
 * signer's string lengths. Every setter goes through RaiseAndSetIfChanged, so a backing field is
 * replaced, and a notification raised, only when the new value differs from the stored one.
 * CU_2022_Certificazione names its validator by attribute, while the signer's validator is defined
 * here. The two classes share no state, and each instance owns its own fields and the Scadenze
 * list it creates in its constructor.
 */
using TormeRa.Common.Extensions;
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using System;
using System.Collections.Generic;
using YAXLib;
using System.Linq.Expressions;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2022
{
    /// <summary>
    /// The Validator attribute ties this type to CU_2022_CertificazioneValidator, so
    /// FluentValidation's attribute-based lookup can find the rules from the type alone.
    /// </summary>
    [Validator(typeof(CU_2022_CertificazioneValidator))]
    public class CU_2022_Certificazione : BusinessObject, ICUFornitore
    {
        /// <summary>
        /// Scadenze starts as an empty list, so code can add entries to a new certification without
        /// a null check. The setter still accepts null or a different list. Adding to the list in
        /// place raises no property notification, because the list reference does not change.
        /// </summary>
        public CU_2022_Certificazione()
        {
            Scadenze = new List<CUDatiScadenza>();
        }

        /// <summary>
        /// The nullable fields (_tipoOperazione, _dataNascita, _annoRiferimento) can stay unset.
        /// The decimal amounts and int codes start at 0, so an amount that was never entered reads
        /// the same as an explicit zero.
        /// </summary>
        private Guid _idFornitore;
        private TipoOperazione? _tipoOperazione;
        private string _identificativoInvio;
        private string _progressivoCertificazione;
        private string _codiceFiscale;
        private string _cognome;
        private string _nome;
        private string _sesso;
        private DateTime? _dataNascita;
        private string _comuneNascita;
        private string _provinciaNascita;
        private string _codiceFiscaleRappresentante;
        private string _causale;
        private int? _annoRiferimento;
        private bool _anticipazione;
        private decimal _ammontareLordoCorrisposto;
        private decimal _sommeNSRRegimeConvenzionale;
        private int _altreSommeNSRCodice;
        private decimal _altreSommeNSR;
        private decimal _imponibile;
        private decimal _ritenuteAcconto;
        private decimal _ritenuteImposta;
        private decimal _ritenuteSospese;
        private decimal _addRegAcconto;
        private decimal _addRegImposta;
        private decimal _addRegSospesa;
        private decimal _addComAcconto;
        private decimal _addComImposta;
        private decimal _addComSospesa;
        private decimal _imponibileAnniPrecedenti;
        private decimal _ritenuteAnniPrecedenti;
        private decimal _speseRimborsate;
        private decimal _ritenuteRimborsate;
        private int _altreSommeNSRCodiceRM;
        private decimal _altreSommeNSRRM;
        private decimal _sommeRestituiteAlNettoDellaRitenutaSubita;


        /// <summary>
        /// Each property follows the same pattern. The getter returns the field, and the setter
        /// calls RaiseAndSetIfChanged, which compares with the default equality comparer and writes
        /// the field and raises changing and changed notifications only on a real change. Assigning
        /// the value already held does nothing.
        /// </summary>
        [YAXSerializableField]
        public Guid IdFornitore
        {
            get { return _idFornitore; }
            set { this.RaiseAndSetIfChanged(ref _idFornitore, value); }
        }

        /// <summary>
        /// The property is nullable, so "not chosen" stays distinct from every value of the enum,
        /// including its default.
        /// </summary>
        [YAXSerializableField]
        public TipoOperazione? TipoOperazione
        {
            get { return _tipoOperazione; }
            set { this.RaiseAndSetIfChanged(ref _tipoOperazione, value); }
        }

        [YAXSerializableField]
        public string IdentificativoInvio
        {
            get { return _identificativoInvio; }
            set { this.RaiseAndSetIfChanged(ref _identificativoInvio, value); }
        }

        [YAXSerializableField]
        public string ProgressivoCertificazione
        {
            get { return _progressivoCertificazione; }
            set { this.RaiseAndSetIfChanged(ref _progressivoCertificazione, value); }
        }

        [YAXSerializableField]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { this.RaiseAndSetIfChanged(ref _codiceFiscale, value); }
        }

        [YAXSerializableField]
        public string Cognome
        {
            get { return _cognome; }
            set { this.RaiseAndSetIfChanged(ref _cognome, value); }
        }

        [YAXSerializableField]
        public string Nome
        {
            get { return _nome; }
            set { this.RaiseAndSetIfChanged(ref _nome, value); }
        }

        [YAXSerializableField]
        public string Sesso
        {
            get { return _sesso; }
            set { this.RaiseAndSetIfChanged(ref _sesso, value); }
        }

        /// <summary>
        /// The round-trip "o" format writes the full date and time, for example
        /// 1980-05-12T00:00:00.0000000 for a value of unspecified kind, so the same DateTime is
        /// read back; a null value has no date to format.
        /// </summary>
        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime? DataNascita
        {
            get { return _dataNascita; }
            set { this.RaiseAndSetIfChanged(ref _dataNascita, value); }
        }

        [YAXSerializableField]
        public string ComuneNascita
        {
            get { return _comuneNascita; }
            set { this.RaiseAndSetIfChanged(ref _comuneNascita, value); }
        }

        [YAXSerializableField]
        public string ProvinciaNascita
        {
            get { return _provinciaNascita; }
            set { this.RaiseAndSetIfChanged(ref _provinciaNascita, value); }
        }

        [YAXSerializableField]
        public string CodiceFiscaleRappresentante
        {
            get { return _codiceFiscaleRappresentante; }
            set { this.RaiseAndSetIfChanged(ref _codiceFiscaleRappresentante, value); }
        }

        [YAXSerializableField]
        public string Causale
        {
            get { return _causale; }
            set { this.RaiseAndSetIfChanged(ref _causale, value); }
        }

        /// <summary>
        /// A missing year is null rather than 0, so it cannot be mistaken for a real year.
        /// </summary>
        [YAXSerializableField]
        public int? AnnoRiferimento
        {
            get { return _annoRiferimento; }
            set { this.RaiseAndSetIfChanged(ref _annoRiferimento, value); }
        }

        /// <summary>
        /// Starts false until set.
        /// </summary>
        [YAXSerializableField]
        public bool Anticipazione
        {
            get { return _anticipazione; }
            set { this.RaiseAndSetIfChanged(ref _anticipazione, value); }
        }

        /// <summary>
        /// Amounts are decimal, which keeps base-10 cents exact: 0.10 + 0.20 gives exactly 0.30,
        /// which double arithmetic does not.
        /// </summary>
        [YAXSerializableField]
        public decimal AmmontareLordoCorrisposto
        {
            get { return _ammontareLordoCorrisposto; }
            set { this.RaiseAndSetIfChanged(ref _ammontareLordoCorrisposto, value); }
        }

        [YAXSerializableField]
        public decimal SommeNSRRegimeConvenzionale
        {
            get { return _sommeNSRRegimeConvenzionale; }
            set { this.RaiseAndSetIfChanged(ref _sommeNSRRegimeConvenzionale, value); }
        }

        /// <summary>
        /// This code is stored independently of AltreSommeNSR, and nothing in this class keeps the
        /// code and the amount consistent. The same holds for AltreSommeNSRCodiceRM and
        /// AltreSommeNSRRM. All four start at 0.
        /// </summary>
        [YAXSerializableField]
        public int AltreSommeNSRCodice
        {
            get { return _altreSommeNSRCodice; }
            set { this.RaiseAndSetIfChanged(ref _altreSommeNSRCodice, value); }
        }


        [YAXSerializableField]
        public decimal AltreSommeNSR
        {
            get { return _altreSommeNSR; }
            set { this.RaiseAndSetIfChanged(ref _altreSommeNSR, value); }
        }

        [YAXSerializableField]
        public decimal Imponibile
        {
            get { return _imponibile; }
            set { this.RaiseAndSetIfChanged(ref _imponibile, value); }
        }

        [YAXSerializableField]
        public decimal RitenuteAcconto
        {
            get { return _ritenuteAcconto; }
            set { this.RaiseAndSetIfChanged(ref _ritenuteAcconto, value); }
        }

        [YAXSerializableField]
        public decimal RitenuteImposta
        {
            get { return _ritenuteImposta; }
            set { this.RaiseAndSetIfChanged(ref _ritenuteImposta, value); }
        }

        [YAXSerializableField]
        public decimal RitenuteSospese
        {
            get { return _ritenuteSospese; }
            set { this.RaiseAndSetIfChanged(ref _ritenuteSospese, value); }
        }

        [YAXSerializableField]
        public decimal AddRegAcconto
        {
            get { return _addRegAcconto; }
            set { this.RaiseAndSetIfChanged(ref _addRegAcconto, value); }
        }

        [YAXSerializableField]
        public decimal AddRegImposta
        {
            get { return _addRegImposta; }
            set { this.RaiseAndSetIfChanged(ref _addRegImposta, value); }
        }

        [YAXSerializableField]
        public decimal AddRegSospesa
        {
            get { return _addRegSospesa; }
            set { this.RaiseAndSetIfChanged(ref _addRegSospesa, value); }
        }

        [YAXSerializableField]
        public decimal AddComAcconto
        {
            get { return _addComAcconto; }
            set { this.RaiseAndSetIfChanged(ref _addComAcconto, value); }
        }

        [YAXSerializableField]
        public decimal AddComImposta
        {
            get { return _addComImposta; }
            set { this.RaiseAndSetIfChanged(ref _addComImposta, value); }
        }

        [YAXSerializableField]
        public decimal AddComSospesa
        {
            get { return _addComSospesa; }
            set { this.RaiseAndSetIfChanged(ref _addComSospesa, value); }
        }

        [YAXSerializableField]
        public decimal ImponibileAnniPrecedenti
        {
            get { return _imponibileAnniPrecedenti; }
            set { this.RaiseAndSetIfChanged(ref _imponibileAnniPrecedenti, value); }
        }

        [YAXSerializableField]
        public decimal RitenuteAnniPrecedenti
        {
            get { return _ritenuteAnniPrecedenti; }
            set { this.RaiseAndSetIfChanged(ref _ritenuteAnniPrecedenti, value); }
        }

        [YAXSerializableField]
        public decimal SpeseRimborsate
        {
            get { return _speseRimborsate; }
            set { this.RaiseAndSetIfChanged(ref _speseRimborsate, value); }
        }

        [YAXSerializableField]
        public decimal RitenuteRimborsate
        {
            get { return _ritenuteRimborsate; }
            set { this.RaiseAndSetIfChanged(ref _ritenuteRimborsate, value); }
        }

        [YAXSerializableField]
        public int AltreSommeNSRCodiceRM
        {
            get { return _altreSommeNSRCodiceRM; }
            set { this.RaiseAndSetIfChanged(ref _altreSommeNSRCodiceRM, value); }
        }

        [YAXSerializableField]
        public decimal AltreSommeNSRRM
        {
            get { return _altreSommeNSRRM; }
            set { this.RaiseAndSetIfChanged(ref _altreSommeNSRRM, value); }
        }

        [YAXSerializableField]
        public decimal SommeRestituiteAlNettoDellaRitenutaSubita
        {
            get { return _sommeRestituiteAlNettoDellaRitenutaSubita; }
            set { this.RaiseAndSetIfChanged(ref _sommeRestituiteAlNettoDellaRitenutaSubita, value); }
        }

        private List<CUDatiScadenza> _scadenze;
        /// <summary>
        /// A notification is raised only when a different list reference is assigned. A new list
        /// with equal contents still counts as a change, because List&lt;T&gt; compares by
        /// reference.
        /// </summary>
        [YAXSerializableField]
        public List<CUDatiScadenza> Scadenze
        {
            get { return _scadenze; }
            set { this.RaiseAndSetIfChanged(ref _scadenze, value); }
        }

        /// <summary>
        /// Denominazione is computed on each read from Cognome and Nome, has no setter, and raises
        /// no change notification of its own.
        /// </summary>
        public string Denominazione
        {
            // Interpolation turns a null part into an empty string, so Cognome "Rossi" with Nome
            // null gives "Rossi " before SafeTrim is applied, and both null gives a single space.
            get { return $"{this.Cognome} {this.Nome}".SafeTrim(); }
        }
    }

    /// <summary>
    /// The rules enforce only upper bounds. FluentValidation's Length passes null, so every
    /// property here may be null or empty, and a value fails only when it is too long, for example
    /// a 17-character CodiceFiscale or a 12-character CodiceFiscaleSocieta.
    /// </summary>
    public class CU_2022_FirmatarioValidator : AbstractValidator<CU_2022_Firmatario>
    {
        public CU_2022_FirmatarioValidator()
        {
            RuleFor(x => x.CodiceFiscale).Length(0, 16);
            RuleFor(x => x.CodiceCarica).Length(0, 2);
            RuleFor(x => x.Cognome).Length(0, 24);
            RuleFor(x => x.Nome).Length(0, 20);
            RuleFor(x => x.CodiceFiscaleSocieta).Length(0, 11);


        }
    }

    [Validator(typeof(CU_2022_FirmatarioValidator))]
    public class CU_2022_Firmatario : BusinessObject
    {
        private string _codiceFiscale;
        private string _codiceCarica;
        private string _codiceFiscaleSocieta;
        private string _cognome;
        private string _nome;
        private bool _casiParticolari;

        /// <summary>
        /// A new signer starts with CodiceCarica "13", which fits the validator's two-character
        /// limit. The other strings start null and CasiParticolari starts false.
        /// </summary>
        public CU_2022_Firmatario()
        {
            CodiceCarica = "13";
        }

        [YAXSerializableField]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { this.RaiseAndSetIfChanged(ref _codiceFiscale, value); }
        }

        [YAXSerializableField]
        public string CodiceCarica
        {
            get { return _codiceCarica; }
            set { this.RaiseAndSetIfChanged(ref _codiceCarica, value); }
        }

        [YAXSerializableField]
        public string CodiceFiscaleSocieta
        {
            get { return _codiceFiscaleSocieta; }
            set { this.RaiseAndSetIfChanged(ref _codiceFiscaleSocieta, value); }
        }

        [YAXSerializableField]
        public string Cognome
        {
            get { return _cognome; }
            set { this.RaiseAndSetIfChanged(ref _cognome, value); }
        }

        [YAXSerializableField]
        public string Nome
        {
            get { return _nome; }
            set { this.RaiseAndSetIfChanged(ref _nome, value); }
        }

        /// <summary>
        /// This flag is not covered by the validator, which checks string lengths only.
        /// </summary>
        [YAXSerializableField]
        public bool CasiParticolari
        {
            get { return _casiParticolari; }
            set { this.RaiseAndSetIfChanged(ref _casiParticolari, value); }
        }
    }
}
