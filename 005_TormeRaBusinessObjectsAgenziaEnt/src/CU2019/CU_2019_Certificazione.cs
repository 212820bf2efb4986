/*
 * Holds one Certificazione Unica record as a set of reactive properties. Each setter stores its
 * value through ReactiveUI's RaiseAndSetIfChanged, which assigns the value and raises a change
 * notification only when it differs from the stored one. Every stored property carries YAXLib's
 * serializable-field attribute, so the record is written to and read from YAXLib XML, with
 * DataNascita in the "o" date format. FluentValidation's Validator attribute binds the class to
 * CU_2019_CertificazioneValidator, whose rules run only when a validator is invoked and never from
 * a setter. The one computed member, Denominazione, joins Cognome and Nome each time it is read.
 */
using TormeRa.Common.Extensions;
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using System;
using System.Collections.Generic;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2019
{
    /// <summary>
    /// 3,1 Descrizione struttura logica
    /// Di seguito viene riportata la lista completa di tutti i dati che compongono ogni singola Certificazione Unica.
    /// </summary>
    [Validator(typeof(CU_2019_CertificazioneValidator))]
    public class CU_2019_Certificazione : BusinessObject, ICUFornitore
    {
        #region FIELDS

        /// <summary>
        /// Holds Guid.Empty until a caller assigns IdFornitore, because the constructor does not
        /// set it.
        /// </summary>
        private Guid _idFornitore;
        /// <summary>
        /// Nullable, so "no operation type chosen" (null, the starting value) can be told apart
        /// from every member of TipoOperazione.
        /// </summary>
        private TipoOperazione? _tipoOperazione;
        private string _identificativoInvio;
        private string _progressivoCertificazione;
        private string _codiceFiscale;
        private string _cognome;
        private string _nome;
        private string _sesso;
        /// <summary>
        /// Null until set, so an unknown birth date is distinct from DateTime.MinValue.
        /// </summary>
        private DateTime? _dataNascita;
        private string _comuneNascita;
        private string _provinciaNascita;
        private string _codiceFiscaleRappresentante;
        private string _causale;
        /// <summary>
        /// Null until set. Nothing on this object limits the range of the year.
        /// </summary>
        private int? _annoRiferimento;
        /// <summary>
        /// Starts false, so an unset flag and an explicit false look the same.
        /// </summary>
        private bool _anticipazione;
        /// <summary>
        /// This amount and the decimal amounts after it start at 0 and have no null state, so on
        /// this object an amount never set cannot be told apart from an amount set to 0.
        /// </summary>
        private decimal _ammontareLordoCorrisposto;
        private decimal _sommeNSRRegimeConvenzionale;
        /// <summary>
        /// An int code that sits next to AltreSommeNSR. It defaults to 0, and nothing on this
        /// object checks the code against that amount.
        /// </summary>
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
        /// <summary>
        /// The constructor is the only place that creates this list. After that, the Scadenze
        /// setter can replace it, including with null.
        /// </summary>
        private List<CUDatiScadenza> _scadenze;

        #endregion FIELDS

        #region CTORS

        /// <summary>
        /// Creates Scadenze as an empty list, so callers can add entries straight away. A later
        /// assignment can still set Scadenze to null, so readers cannot assume it is non-null.
        /// </summary>
        public CU_2019_Certificazione()
        {
            Scadenze = new List<CUDatiScadenza>();
        }

        #endregion CTORS

        #region PROPERTIES

        [YAXLib.YAXSerializableFieldAttribute()]
        public Guid IdFornitore
        {
            get
            {
                return _idFornitore;
            }
            set
            {
                // A Guid compares by value, so assigning the identifier already stored raises no
                // notification.
                this.RaiseAndSetIfChanged(ref _idFornitore, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public TipoOperazione? TipoOperazione
        {
            get
            {
                return _tipoOperazione;
            }
            set
            {
                // With a nullable value, moving from null to a value, or from a value to null,
                // counts as a change and raises a notification.
                this.RaiseAndSetIfChanged(ref _tipoOperazione, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string IdentificativoInvio
        {
            get
            {
                return _identificativoInvio;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _identificativoInvio, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string ProgressivoCertificazione
        {
            get
            {
                return _progressivoCertificazione;
            }
            set
            {
                // Kept as a string, so a caller's formatting, such as leading zeros, is stored
                // exactly as given.
                this.RaiseAndSetIfChanged(ref _progressivoCertificazione, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string CodiceFiscale
        {
            get
            {
                return _codiceFiscale;
            }
            set
            {
                // Strings compare by content, so assigning the same text again raises nothing.
                // Only different text, or a change to or from null, raises a notification.
                this.RaiseAndSetIfChanged(ref _codiceFiscale, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string Cognome
        {
            get
            {
                return _cognome;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _cognome, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string Nome
        {
            get
            {
                return _nome;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _nome, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string Sesso
        {
            get
            {
                return _sesso;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _sesso, value);
            }
        }

        /// <summary>
        /// The "o" format writes the full ISO 8601 round-trip form, including the time and its
        /// kind, so a birth date stored with a time part keeps that part when serialized.
        /// </summary>
        [YAXLib.YAXSerializableFieldAttribute()]
        [YAXLib.YAXFormat("o")]
        public DateTime? DataNascita
        {
            get
            {
                return _dataNascita;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _dataNascita, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string ComuneNascita
        {
            get
            {
                return _comuneNascita;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _comuneNascita, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string ProvinciaNascita
        {
            get
            {
                return _provinciaNascita;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _provinciaNascita, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string CodiceFiscaleRappresentante
        {
            get
            {
                return _codiceFiscaleRappresentante;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _codiceFiscaleRappresentante, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string Causale
        {
            get
            {
                return _causale;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _causale, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public int? AnnoRiferimento
        {
            get
            {
                return _annoRiferimento;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _annoRiferimento, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public bool Anticipazione
        {
            get
            {
                return _anticipazione;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _anticipazione, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public decimal AmmontareLordoCorrisposto
        {
            get
            {
                return _ammontareLordoCorrisposto;
            }
            set
            {
                // Decimal equality ignores scale. If 1.0 is stored and 1.00 is assigned,
                // RaiseAndSetIfChanged treats the value as unchanged: it keeps 1.0, raises
                // nothing, and later text output still shows one decimal place.
                this.RaiseAndSetIfChanged(ref _ammontareLordoCorrisposto, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public decimal SommeNSRRegimeConvenzionale
        {
            get
            {
                return _sommeNSRRegimeConvenzionale;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _sommeNSRRegimeConvenzionale, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public int AltreSommeNSRCodice
        {
            get
            {
                return _altreSommeNSRCodice;
            }
            set
            {
                // Like the amounts, the code starts at 0, so an unset code and a code of 0 look
                // the same.
                this.RaiseAndSetIfChanged(ref _altreSommeNSRCodice, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public decimal AltreSommeNSR
        {
            get
            {
                return _altreSommeNSR;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _altreSommeNSR, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public decimal Imponibile
        {
            get
            {
                return _imponibile;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _imponibile, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public decimal RitenuteAcconto
        {
            get
            {
                return _ritenuteAcconto;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _ritenuteAcconto, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public decimal RitenuteImposta
        {
            get
            {
                return _ritenuteImposta;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _ritenuteImposta, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public decimal RitenuteSospese
        {
            get
            {
                return _ritenuteSospese;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _ritenuteSospese, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public decimal AddRegAcconto
        {
            get
            {
                return _addRegAcconto;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _addRegAcconto, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public decimal AddRegImposta
        {
            get
            {
                return _addRegImposta;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _addRegImposta, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public decimal AddRegSospesa
        {
            get
            {
                return _addRegSospesa;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _addRegSospesa, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public decimal AddComAcconto
        {
            get
            {
                return _addComAcconto;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _addComAcconto, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public decimal AddComImposta
        {
            get
            {
                return _addComImposta;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _addComImposta, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public decimal AddComSospesa
        {
            get
            {
                return _addComSospesa;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _addComSospesa, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public decimal ImponibileAnniPrecedenti
        {
            get
            {
                return _imponibileAnniPrecedenti;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _imponibileAnniPrecedenti, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public decimal RitenuteAnniPrecedenti
        {
            get
            {
                return _ritenuteAnniPrecedenti;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _ritenuteAnniPrecedenti, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public decimal SpeseRimborsate
        {
            get
            {
                return _speseRimborsate;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _speseRimborsate, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public decimal RitenuteRimborsate
        {
            get
            {
                return _ritenuteRimborsate;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _ritenuteRimborsate, value);
            }
        }

        /// <summary>
        /// A notification fires only when the list reference is replaced. Adding or removing items
        /// on the current list changes its contents silently, since List&lt;T&gt; raises no change
        /// events of its own.
        /// </summary>
        [YAXLib.YAXSerializableFieldAttribute()]
        public List<CUDatiScadenza> Scadenze
        {
            get
            {
                return _scadenze;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _scadenze, value);
            }
        }

        /// <summary>
        /// string.Format turns a null Cognome or Nome into an empty string: with Cognome "A" and
        /// Nome null the text is "A " before SafeTrim is applied, and with both null it is a single
        /// space. The property has no setter, backing field or serializable-field attribute. The
        /// Cognome and Nome setters raise no notification for it, so a binding on Denominazione is
        /// not refreshed when either name changes.
        /// </summary>
        public string Denominazione => string.Format("{0} {1}", Cognome, Nome).SafeTrim();

        #endregion PROPERTIES
    }
}
