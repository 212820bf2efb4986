/*
 * Holds the data of one certification record as a reactive business object that YAXLib writes to
 * and reads from XML. Each stored value sits in a private backing field behind a property whose
 * setter calls ReactiveUI's RaiseAndSetIfChanged, so bound views and observers are told of a
 * change only when the new value differs from the old one. The Validator attribute ties the class
 * to CU_2024_CertificazioneValidator, which FluentValidation uses to check an instance. The
 * constructor prepares Scadenze, and Denominazione is worked out from Cognome and Nome on each
 * read rather than stored.
 */
namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2024
{
    using System;
    using System.Collections.Generic;
    using TormeRa.Common.Extensions;
    using FluentValidation;
    using FluentValidation.Attributes;
    using ReactiveUI;
    using YAXLib;

    /// <summary>
    /// FluentValidation's attribute-based lookup uses this attribute to find the validator for this
    /// type, so any change to the checking rules belongs in CU_2024_CertificazioneValidator.
    /// </summary>
    [Validator(typeof(CU_2024_CertificazioneValidator))]
    public class CU_2024_Certificazione : BusinessObject, ICUFornitore
    {
        #region Proprietà

        /// <summary>
        /// Guid is a value type, so a new record holds Guid.Empty here until a caller assigns a
        /// supplier id.
        /// </summary>
        private Guid _idFornitore;

        [YAXSerializableField]
        public Guid IdFornitore
        {
            get => this._idFornitore;
            // RaiseAndSetIfChanged writes the field and raises PropertyChanged only when the value
            // differs, so assigning the same Guid twice notifies once; every property in this
            // class follows the same pattern.
            set => this.RaiseAndSetIfChanged(ref this._idFornitore, value);
        }

        /// <summary>
        /// Nullable, so a record whose operation type was never chosen reads as null instead of as
        /// the enum's zero member.
        /// </summary>
        private TipoOperazione? _tipoOperazione;

        [YAXSerializableField]
        public TipoOperazione? TipoOperazione
        {
            get => this._tipoOperazione;
            set => this.RaiseAndSetIfChanged(ref this._tipoOperazione, value);
        }

        private string _identificativoInvio;

        [YAXSerializableField]
        public string IdentificativoInvio
        {
            get => this._identificativoInvio;
            set => this.RaiseAndSetIfChanged(ref this._identificativoInvio, value);
        }

        private string _progressivoCertificazione;

        [YAXSerializableField]
        public string ProgressivoCertificazione
        {
            get => this._progressivoCertificazione;
            set => this.RaiseAndSetIfChanged(ref this._progressivoCertificazione, value);
        }

        private string _codiceFiscale;

        [YAXSerializableField]
        public string CodiceFiscale
        {
            get => this._codiceFiscale;
            set => this.RaiseAndSetIfChanged(ref this._codiceFiscale, value);
        }

        private string _cognome;

        [YAXSerializableField]
        public string Cognome
        {
            get => this._cognome;
            set => this.RaiseAndSetIfChanged(ref this._cognome, value);
        }

        private string _nome;

        [YAXSerializableField]
        public string Nome
        {
            get => this._nome;
            set => this.RaiseAndSetIfChanged(ref this._nome, value);
        }

        private string _sesso;

        [YAXSerializableField]
        public string Sesso
        {
            get => this._sesso;
            set => this.RaiseAndSetIfChanged(ref this._sesso, value);
        }

        private DateTime? _dataNascita;

        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime? DataNascita
        {
            get => this._dataNascita;
            set => this.RaiseAndSetIfChanged(ref this._dataNascita, value);
        }

        private string _comuneNascita;

        [YAXSerializableField]
        public string ComuneNascita
        {
            get => this._comuneNascita;
            set => this.RaiseAndSetIfChanged(ref this._comuneNascita, value);
        }

        private string _provinciaNascita;

        [YAXSerializableField]
        public string ProvinciaNascita
        {
            get => this._provinciaNascita;
            set => this.RaiseAndSetIfChanged(ref this._provinciaNascita, value);
        }

        private string _codiceFiscaleRappresentante;

        [YAXSerializableField]
        public string CodiceFiscaleRappresentante
        {
            get => this._codiceFiscaleRappresentante;
            set => this.RaiseAndSetIfChanged(ref this._codiceFiscaleRappresentante, value);
        }

        private string _causale;

        [YAXSerializableField]
        public string Causale
        {
            get => this._causale;
            set => this.RaiseAndSetIfChanged(ref this._causale, value);
        }

        /// <summary>
        /// Nullable, so a missing reference year stays null and cannot be mistaken for year 0.
        /// </summary>
        private int? _annoRiferimento;

        [YAXSerializableField]
        public int? AnnoRiferimento
        {
            get => this._annoRiferimento;
            set => this.RaiseAndSetIfChanged(ref this._annoRiferimento, value);
        }

        /// <summary>
        /// A plain bool, so an unset flag reads and serializes as false.
        /// </summary>
        private bool _anticipazione;

        [YAXSerializableField]
        public bool Anticipazione
        {
            get => this._anticipazione;
            set => this.RaiseAndSetIfChanged(ref this._anticipazione, value);
        }

        /// <summary>
        /// This and the other amounts below are non-nullable decimals, so an amount never entered
        /// reads and serializes as 0 and cannot be told apart from an explicit zero.
        /// </summary>
        private decimal _ammontareLordoCorrisposto;

        [YAXSerializableField]
        public decimal AmmontareLordoCorrisposto
        {
            get => this._ammontareLordoCorrisposto;
            set => this.RaiseAndSetIfChanged(ref this._ammontareLordoCorrisposto, value);
        }

        private decimal _sommeNSRRegimeConvenzionale;

        [YAXSerializableField]
        public decimal SommeNSRRegimeConvenzionale
        {
            get => this._sommeNSRRegimeConvenzionale;
            set => this.RaiseAndSetIfChanged(ref this._sommeNSRRegimeConvenzionale, value);
        }

        /// <summary>
        /// Stored apart from the amount in AltreSommeNSR, and nothing in this class keeps the code
        /// and the amount consistent; as an int it reads 0 when no code has been set.
        /// </summary>
        private int _altreSommeNSRCodice;

        [YAXSerializableField]
        public int AltreSommeNSRCodice
        {
            get => this._altreSommeNSRCodice;
            set => this.RaiseAndSetIfChanged(ref this._altreSommeNSRCodice, value);
        }

        private decimal _altreSommeNSR;

        [YAXSerializableField]
        public decimal AltreSommeNSR
        {
            get => this._altreSommeNSR;
            set => this.RaiseAndSetIfChanged(ref this._altreSommeNSR, value);
        }

        private decimal _imponibile;

        [YAXSerializableField]
        public decimal Imponibile
        {
            get => this._imponibile;
            set => this.RaiseAndSetIfChanged(ref this._imponibile, value);
        }

        private decimal _ritenuteAcconto;

        [YAXSerializableField]
        public decimal RitenuteAcconto
        {
            get => this._ritenuteAcconto;
            set => this.RaiseAndSetIfChanged(ref this._ritenuteAcconto, value);
        }

        private decimal _ritenuteImposta;

        [YAXSerializableField]
        public decimal RitenuteImposta
        {
            get => this._ritenuteImposta;
            set => this.RaiseAndSetIfChanged(ref this._ritenuteImposta, value);
        }

        private decimal _ritenuteSospese;

        [YAXSerializableField]
        public decimal RitenuteSospese
        {
            get => this._ritenuteSospese;
            set => this.RaiseAndSetIfChanged(ref this._ritenuteSospese, value);
        }

        private decimal _addRegAcconto;

        [YAXSerializableField]
        public decimal AddRegAcconto
        {
            get => this._addRegAcconto;
            set => this.RaiseAndSetIfChanged(ref this._addRegAcconto, value);
        }

        private decimal _addRegImposta;

        [YAXSerializableField]
        public decimal AddRegImposta
        {
            get => this._addRegImposta;
            set => this.RaiseAndSetIfChanged(ref this._addRegImposta, value);
        }

        private decimal _addRegSospesa;

        [YAXSerializableField]
        public decimal AddRegSospesa
        {
            get => this._addRegSospesa;
            set => this.RaiseAndSetIfChanged(ref this._addRegSospesa, value);
        }

        private decimal _addComAcconto;

        [YAXSerializableField]
        public decimal AddComAcconto
        {
            get => this._addComAcconto;
            set => this.RaiseAndSetIfChanged(ref this._addComAcconto, value);
        }

        private decimal _addComImposta;

        [YAXSerializableField]
        public decimal AddComImposta
        {
            get => this._addComImposta;
            set => this.RaiseAndSetIfChanged(ref this._addComImposta, value);
        }

        private decimal _addComSospesa;

        [YAXSerializableField]
        public decimal AddComSospesa
        {
            get => this._addComSospesa;
            set => this.RaiseAndSetIfChanged(ref this._addComSospesa, value);
        }

        private decimal _imponibileAnniPrecedenti;

        [YAXSerializableField]
        public decimal ImponibileAnniPrecedenti
        {
            get => this._imponibileAnniPrecedenti;
            set => this.RaiseAndSetIfChanged(ref this._imponibileAnniPrecedenti, value);
        }

        private decimal _ritenuteAnniPrecedenti;

        [YAXSerializableField]
        public decimal RitenuteAnniPrecedenti
        {
            get => this._ritenuteAnniPrecedenti;
            set => this.RaiseAndSetIfChanged(ref this._ritenuteAnniPrecedenti, value);
        }

        private decimal _speseRimborsate;

        [YAXSerializableField]
        public decimal SpeseRimborsate
        {
            get => this._speseRimborsate;
            set => this.RaiseAndSetIfChanged(ref this._speseRimborsate, value);
        }

        private decimal _ritenuteRimborsate;

        [YAXSerializableField]
        public decimal RitenuteRimborsate
        {
            get => this._ritenuteRimborsate;
            set => this.RaiseAndSetIfChanged(ref this._ritenuteRimborsate, value);
        }

        /// <summary>
        /// Pairs with AltreSommeNSRRM in the same way AltreSommeNSRCodice pairs with AltreSommeNSR,
        /// with the same default of 0 and no link enforced between the two.
        /// </summary>
        private int _altreSommeNSRCodiceRM;

        [YAXSerializableField]
        public int AltreSommeNSRCodiceRM
        {
            get => this._altreSommeNSRCodiceRM;
            set => this.RaiseAndSetIfChanged(ref this._altreSommeNSRCodiceRM, value);
        }

        private decimal _altreSommeNSRRM;

        [YAXSerializableField]
        public decimal AltreSommeNSRRM
        {
            get => this._altreSommeNSRRM;
            set => this.RaiseAndSetIfChanged(ref this._altreSommeNSRRM, value);
        }

        /// <summary>
        /// The setter replaces the whole list and notifies, but adding to or removing from the
        /// existing list goes through List&lt;T&gt; directly and raises no PropertyChanged on this
        /// object.
        /// </summary>
        private List<CUDatiScadenza> _scadenze;

        [YAXSerializableField]
        public List<CUDatiScadenza> Scadenze
        {
            get => this._scadenze;
            set => this.RaiseAndSetIfChanged(ref this._scadenze, value);
        }

        /// <summary>
        /// Computed on each read and not marked for serialization, so it never appears in the XML
        /// and raises no notification of its own when Cognome or Nome change. string.Format renders
        /// a null argument as empty, so Cognome "Rossi" and Nome "Mario" give "Rossi Mario", while
        /// a null Nome gives "Rossi " before SafeTrim is applied.
        /// </summary>
        public string Denominazione => string.Format("{0} {1}", this.Cognome, this.Nome).SafeTrim();

        private decimal _sommeRestituiteAlNettoDellaRitenutaSubita;

        [YAXSerializableField]
        public decimal SommeRestituiteAlNettoDellaRitenutaSubita
        {
            get => _sommeRestituiteAlNettoDellaRitenutaSubita;
            set => this.RaiseAndSetIfChanged(ref this._sommeRestituiteAlNettoDellaRitenutaSubita, value);
        }

        #endregion

        #region Costruttori

        /// <summary>
        /// Runs before any deserialized values are assigned, so a freshly built record always
        /// starts with a usable list.
        /// </summary>
        public CU_2024_Certificazione()
        {
            // Starting with an empty list lets callers add deadlines without a null check; a
            // caller can still assign null through the setter afterwards.
            this.Scadenze = new List<CUDatiScadenza>();
        }

        #endregion
    }
}
