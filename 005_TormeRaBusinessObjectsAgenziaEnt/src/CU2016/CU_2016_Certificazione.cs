/*
 * Holds one certification record as a change-notifying object that YAXLib serializes through its
 * YAXSerializableField attributes. Every property setter hands its backing field to ReactiveUI's
 * RaiseAndSetIfChanged, which stores the value and raises change notifications only when the new
 * value differs from the stored one, so setting a property to its current value is silent. The
 * amounts are non-nullable decimals that start at 0, while TipoOperazione, DataNascita and
 * AnnoRiferimento are nullable and start as null. Scadenze holds the attached CUDatiScadenza
 * entries, and Denominazione is the one computed, read-only member, built from Cognome and Nome on
 * every read.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using TormeRa.Common.Extensions;
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2016
{
    /// <summary>
    /// The Validator attribute ties this type to CU_2016_CertificazioneValidator for
    /// FluentValidation's attribute-based lookup; the setters themselves reject nothing, so any
    /// limit on length or presence has to be enforced by that validator.
    /// </summary>
    [Validator(typeof(CU_2016_CertificazioneValidator))]
    public class CU_2016_Certificazione : BusinessObject, ICUFornitore
    {
        /// <summary>
        /// Stays Guid.Empty until assigned, because the constructor gives it no value.
        /// </summary>
        private Guid _idFornitore;
        /// <summary>
        /// Nullable, so an unset operation type stays null rather than falling back to the enum's
        /// zero member.
        /// </summary>
        private TipoOperazione? _tipoOperazione;
        private string _identificativoInvio;
        private string _progressivoCertificazione;
        private string _codiceFiscale;
        private string _cognome;
        private string _nome;
        private string _sesso;
        /// <summary>
        /// Nullable like _annoRiferimento, so a missing birth date or year stays distinct from
        /// DateTime.MinValue or 0.
        /// </summary>
        private DateTime? _dataNascita;
        private string _comuneNascita;
        private string _provinciaNascita;
        private string _codiceFiscaleRappresentante;
        private string _causale;
        private int? _annoRiferimento;
        private bool _anticipazione;
        /// <summary>
        /// Every decimal amount from here to _ritenuteRimborsate starts at 0m; nothing in the class
        /// checks sign, scale or relations between amounts, such as withholdings against
        /// Imponibile.
        /// </summary>
        private decimal _ammontareLordoCorrisposto;
        private decimal _sommeNSRRegimeConvenzionale;
        /// <summary>
        /// A plain int, so it reads 0 when never set, and that 0 cannot be told apart from an
        /// explicitly entered 0.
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
        private List<CUDatiScadenza> _scadenze;

        public CU_2016_Certificazione()
        {
            // Assigning through the property gives every new object an empty list to add to; the
            // setter still accepts null later, so code reading Scadenze after a replacement cannot
            // assume a list is there.
            Scadenze = new List<CUDatiScadenza>();
        }

        [YAXSerializableField]
        public Guid IdFornitore
        {
            get { return _idFornitore; }
            // RaiseAndSetIfChanged takes the property name from the calling member, so the call
            // has to stay inside the IdFornitore setter; the same pattern repeats in every setter
            // below.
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
        /// The "o" round-trip format writes the value as yyyy-MM-ddTHH:mm:ss.fffffff with full
        /// fractional precision, adding a trailing Z for a Utc value or an offset for a Local one,
        /// and nothing for Unspecified; a null date has no value to format.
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

        [YAXSerializableField]
        public int? AnnoRiferimento
        {
            get { return _annoRiferimento; }
            set { this.RaiseAndSetIfChanged(ref _annoRiferimento, value); }
        }


        /// <summary>
        /// Caratteristica anticipazione 
        ///Il dato e’ considerato presente se la casella e’ valorizzata con il valore 1
        /// </summary>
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

        [YAXSerializableField]
        public List<CUDatiScadenza> Scadenze
        {
            get { return _scadenze; }
            // Replacing the whole list raises a change notification, but Add, Remove or edits to
            // entries inside it do not, because List<T> reports no changes; observers of Scadenze
            // see only whole-list swaps.
            set { this.RaiseAndSetIfChanged(ref _scadenze, value); }
        }

        public string Denominazione
        {
            // Null parts interpolate as empty strings, so Cognome "X" with Nome null gives "X "
            // and both null give " " before SafeTrim is applied. No notification is raised for
            // Denominazione itself when Cognome or Nome change, so bound views must refresh from
            // those properties' notifications.
            get { return $"{Cognome} {Nome}".SafeTrim(); }
        }
    }
}
