/*
 * Holds one certification record as change-notifying properties, each with its own backing field,
 * which YAXLib writes to XML through their YAXSerializableField marks. Every setter goes through
 * ReactiveUI's RaiseAndSetIfChanged, so a change is announced only when the new value differs from
 * the stored one. The class exposes its identifier, display name, three amounts, deadlines, tax
 * code, operation kind and reason through ICUFornitore. Denominazione is built from surname and
 * name and is not stored. No setter checks its value; length and format rules sit in the validator
 * named by the class attribute.
 */
namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2020
{
    using System;
    using System.Collections.Generic;

    using TormeRa.Common.Extensions;

    using FluentValidation.Attributes;

    using ReactiveUI;

    using YAXLib;

    /// <summary>
    /// The Validator attribute links the class to its FluentValidation validator type, so an
    /// attribute-based validator factory can resolve it from the class alone.
    /// </summary>
    [Validator(typeof(CU_2020_CertificazioneValidator))]
    public class CU_2020_Certificazione : BusinessObject
        , ICUFornitore
    {
        /// <summary>
        /// Starts as Guid.Empty until assigned; this is the identifier read through ICUFornitore.
        /// </summary>
        private Guid _idFornitore;
        /// <summary>
        /// Null means no operation kind was set; a non-nullable field would read as Annullamento,
        /// the enum's zero member.
        /// </summary>
        private TipoOperazione? _tipoOperazione;

        private string _identificativoInvio;
        private string _progressivoCertificazione;
        private string _codiceFiscale;
        private string _cognome;
        private string _nome;
        private string _sesso;
        /// <summary>
        /// Nullable, so a missing birth date stays null instead of DateTime.MinValue.
        /// </summary>
        private DateTime? _dataNascita;
        private string _comuneNascita;
        private string _provinciaNascita;
        private string _codiceFiscaleRappresentante;
        private string _causale;
        /// <summary>
        /// Null when no reference year is given, where a plain int would read as 0.
        /// </summary>
        private int? _annoRiferimento;
        private bool _anticipazione;
        /// <summary>
        /// The amount fields from here on are decimals that start at 0, so an amount that was never
        /// filled looks the same as an explicit zero.
        /// </summary>
        private decimal _ammontareLordoCorrisposto;
        private decimal _sommeNSRRegimeConvenzionale;
        /// <summary>
        /// A plain int starting at 0 that pairs with the amount on the next line; the RM code and
        /// amount near the end of the list form the same kind of pair.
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
        private int _altreSommeNSRCodiceRM;
        private decimal _altreSommeNSRRM;

        /// <summary>
        /// Only the list reference is change-tracked; adding or removing items inside it raises no
        /// PropertyChanged.
        /// </summary>
        private List<CUDatiScadenza> _scadenze;

        public CU_2020_Certificazione()
        {
            // A new instance starts with an empty list, so Scadenze read through ICUFornitore is
            // not null at first; the setter also accepts null, so this holds only until null is
            // assigned.
            Scadenze = new System.Collections.Generic.List<CUDatiScadenza>();
        }

        /// <summary>
        /// RaiseAndSetIfChanged compares with the default equality comparer: on a new instance,
        /// assigning Guid.Empty equals the stored value, so nothing is raised.
        /// </summary>
        [YAXSerializableField]
        public Guid IdFornitore
        {
            get { return _idFornitore; }
            set { this.RaiseAndSetIfChanged(ref _idFornitore, value); }
        }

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
            set
            {
                this.RaiseAndSetIfChanged(ref _progressivoCertificazione, value);
            }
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
        /// The "o" format writes the round-trip ISO 8601 form, for example
        /// 1980-05-02T00:00:00.0000000, with a Z or an offset appended for UTC or local kinds.
        /// </summary>
        [YAXSerializableField, YAXFormat("o")]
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
            set
            {
                this.RaiseAndSetIfChanged(ref _codiceFiscaleRappresentante, value);
            }
        }

        /// <summary>
        /// Also read through ICUFornitore; stored as free text with no check in the setter.
        /// </summary>
        [YAXSerializableField]
        public string Causale
        {
            get { return _causale; }
            set { this.RaiseAndSetIfChanged(ref _causale, value); }
        }

        [YAXSerializableField]
        public int? AnnoRiferimento
        {
            get => _annoRiferimento;
            set => this.RaiseAndSetIfChanged(ref _annoRiferimento, value);
        }

        [YAXSerializableField]
        public bool Anticipazione
        {
            get => _anticipazione;
            set => this.RaiseAndSetIfChanged(ref _anticipazione, value);
        }

        /// <summary>
        /// One of the three amounts exposed through ICUFornitore, along with Imponibile and
        /// RitenuteAcconto; the other amounts can be read only on this class.
        /// </summary>
        [YAXSerializableField]
        public decimal AmmontareLordoCorrisposto
        {
            get => _ammontareLordoCorrisposto;
            set => this.RaiseAndSetIfChanged(ref _ammontareLordoCorrisposto, value);
        }

        [YAXSerializableField]
        public decimal SommeNSRRegimeConvenzionale
        {
            get => _sommeNSRRegimeConvenzionale;
            set => this.RaiseAndSetIfChanged(ref _sommeNSRRegimeConvenzionale, value);
        }

        [YAXSerializableField]
        public int AltreSommeNSRCodice
        {
            get => _altreSommeNSRCodice;
            set => this.RaiseAndSetIfChanged(ref _altreSommeNSRCodice, value);
        }

        [YAXSerializableField]
        public decimal AltreSommeNSR
        {
            get => _altreSommeNSR;
            set => this.RaiseAndSetIfChanged(ref _altreSommeNSR, value);
        }

        [YAXSerializableField]
        public decimal Imponibile
        {
            get => _imponibile;
            set => this.RaiseAndSetIfChanged(ref _imponibile, value);
        }

        [YAXSerializableField]
        public decimal RitenuteAcconto
        {
            get => _ritenuteAcconto;
            set => this.RaiseAndSetIfChanged(ref _ritenuteAcconto, value);
        }

        [YAXSerializableField]
        public decimal RitenuteImposta
        {
            get => _ritenuteImposta;
            set => this.RaiseAndSetIfChanged(ref _ritenuteImposta, value);
        }

        [YAXSerializableField]
        public decimal RitenuteSospese
        {
            get => _ritenuteSospese;
            set => this.RaiseAndSetIfChanged(ref _ritenuteSospese, value);
        }

        [YAXSerializableField]
        public decimal AddRegAcconto
        {
            get => _addRegAcconto;
            set => this.RaiseAndSetIfChanged(ref _addRegAcconto, value);
        }

        [YAXSerializableField]
        public decimal AddRegImposta
        {
            get => _addRegImposta;
            set => this.RaiseAndSetIfChanged(ref _addRegImposta, value);
        }

        [YAXSerializableField]
        public decimal AddRegSospesa
        {
            get => _addRegSospesa;
            set => this.RaiseAndSetIfChanged(ref _addRegSospesa, value);
        }

        [YAXSerializableField]
        public decimal AddComAcconto
        {
            get => _addComAcconto;
            set => this.RaiseAndSetIfChanged(ref _addComAcconto, value);
        }

        [YAXSerializableField]
        public decimal AddComImposta
        {
            get => _addComImposta;
            set => this.RaiseAndSetIfChanged(ref _addComImposta, value);
        }

        [YAXSerializableField]
        public decimal AddComSospesa
        {
            get => _addComSospesa;
            set => this.RaiseAndSetIfChanged(ref _addComSospesa, value);
        }

        [YAXSerializableField]
        public decimal ImponibileAnniPrecedenti
        {
            get => _imponibileAnniPrecedenti;
            set => this.RaiseAndSetIfChanged(ref _imponibileAnniPrecedenti, value);
        }

        [YAXSerializableField]
        public decimal RitenuteAnniPrecedenti
        {
            get => _ritenuteAnniPrecedenti;
            set => this.RaiseAndSetIfChanged(ref _ritenuteAnniPrecedenti, value);
        }

        [YAXSerializableField]
        public decimal SpeseRimborsate
        {
            get => _speseRimborsate;
            set => this.RaiseAndSetIfChanged(ref _speseRimborsate, value);
        }

        [YAXSerializableField]
        public decimal RitenuteRimborsate
        {
            get => _ritenuteRimborsate;
            set => this.RaiseAndSetIfChanged(ref _ritenuteRimborsate, value);
        }

        [YAXSerializableField]
        public int AltreSommeNSRCodiceRM
        {
            get => _altreSommeNSRCodiceRM;
            set => this.RaiseAndSetIfChanged(ref _altreSommeNSRCodiceRM, value);
        }

        [YAXSerializableField]
        public decimal AltreSommeNSRRM
        {
            get => _altreSommeNSRRM;
            set => this.RaiseAndSetIfChanged(ref _altreSommeNSRRM, value);
        }
        
        [YAXSerializableField]
        public List<CUDatiScadenza> Scadenze
        {
            get { return _scadenze; }
            // The comparison here is by reference, so assigning back the same list instance after
            // editing it raises nothing; only a different list instance, or null, triggers the
            // notification.
            set { this.RaiseAndSetIfChanged(ref _scadenze, value); }
        }

        /// <summary>
        /// Computed on every read: interpolation turns a null part into an empty string, so Cognome
        /// "Rossi" with Nome null gives "Rossi " before SafeTrim is applied.
        /// </summary>
        public string Denominazione => $"{Cognome} {Nome}".SafeTrim();
    }
}
