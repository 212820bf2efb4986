/*
 * Holds one certification record: identity fields (tax code, surname, name, sex, birth date and
 * place, representative's code), a reason and reference year, a set of decimal amounts and a list
 * of CUDatiScadenza entries. Every property except Denominazione wraps a private field and writes
 * it through ReactiveUI's RaiseAndSetIfChanged, so observers and bound views hear of each real
 * change. Each of those properties is marked YAXSerializableField, which is how YAXLib picks it up
 * when the record is written to or read from XML. Validation is attached through
 * FluentValidation's Validator attribute to CU_2018_CertificazioneValidator, and no rule runs
 * inside the class itself.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TormeRa.Common.Extensions;
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2018
{
    /// <summary>
    /// Every setter calls this.RaiseAndSetIfChanged, a ReactiveUI extension on reactive objects, so
    /// BusinessObject has to provide that contract. The only logic of the class itself is the
    /// constructor and the Denominazione getter.
    /// </summary>
    [Validator(typeof (CU_2018_CertificazioneValidator))]
    public class CU_2018_Certificazione : BusinessObject, ICUFornitore
    {
        /// <summary>
        /// Guid.Empty until assigned, because nothing in this class generates an id.
        /// </summary>
        private Guid _idFornitore;
        /// <summary>
        /// Nullable, so an operation type that was never chosen stays distinct from the enum's
        /// default value.
        /// </summary>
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
        /// <summary>
        /// Null until a year is set, unlike the decimal amounts below, which start at zero.
        /// </summary>
        private int? _annoRiferimento;
        /// <summary>
        /// Defaults to false, so an unset flag and an explicit false look the same.
        /// </summary>
        private bool _anticipazione;
        /// <summary>
        /// The decimal amounts from here through _ritenuteRimborsate are not nullable and start at
        /// 0m, so an amount never entered cannot be told apart from an explicit zero.
        /// </summary>
        private decimal _ammontareLordoCorrisposto;
        private decimal _sommeNSRRegimeConvenzionale;
        /// <summary>
        /// Plain int, so an unset code reads as 0 rather than null.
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
        /// Held by reference; see the Scadenze property for how changes inside the list are
        /// notified.
        /// </summary>
        private List<CUDatiScadenza> _scadenze;

        public CU_2018_Certificazione()
        {
            // Starts with an empty list so callers can add entries at once without a null check;
            // the setter still accepts any reference, null included.
            Scadenze = new List<CUDatiScadenza>();
        }

        [YAXSerializableField]
        public Guid IdFornitore
        {
            get { return _idFornitore; }
            // RaiseAndSetIfChanged compares the old and new values with the default equality
            // comparer and, only when they differ, stores the value and raises the change
            // notification for this property. Assigning the same Guid twice raises nothing, and
            // every setter in these classes works the same way.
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
            set { this.RaiseAndSetIfChanged(ref _progressivoCertificazione, value); }
        }

        [YAXSerializableField]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { this.RaiseAndSetIfChanged(ref _codiceFiscale, value); }
        }

        /// <summary>
        /// Computed on each read from Cognome and Nome, with no setter and no backing field.
        /// Setting either name raises a notification only for that name and none for Denominazione.
        /// </summary>
        public string Denominazione
        {
            get
            {
                // string.Format renders null as empty, so Cognome "Rossi" with a null Nome gives
                // "Rossi " and two nulls give " ". SafeTrim is then applied to that text.
                return string.Format("{0} {1}", Cognome, Nome).SafeTrim();
            }
            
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
        /// "o" is the .NET round-trip format. A date of unspecified kind is written as
        /// 1980-05-01T00:00:00.0000000, and UTC or local dates also carry their offset or Z.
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
            set { this.RaiseAndSetIfChanged(ref _codiceFiscaleRappresentante, value); }
        }

        [YAXSerializableField]
        public string Causale
        {
            get { return _causale; }
            set { this.RaiseAndSetIfChanged(ref _causale, value); }
        }

        [YAXSerializableField]
        public int? AnnoRiferimento
        {
            get { return _annoRiferimento; }
            set { this.RaiseAndSetIfChanged(ref _annoRiferimento, value); }
        }

        [YAXSerializableField]
        public bool Anticipazione
        {
            get { return _anticipazione; }
            set { this.RaiseAndSetIfChanged(ref _anticipazione, value); }
        }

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

        /// <summary>
        /// RaiseAndSetIfChanged compares list references, so adding or removing entries in the
        /// current list raises no notification, and only assigning a different list does.
        /// </summary>
        [YAXSerializableField]
        public List<CUDatiScadenza> Scadenze
        {
            get { return _scadenze; }
            set { this.RaiseAndSetIfChanged(ref _scadenze, value); }
        }
        
    }
}
