/*
 * Keeps one record as an object that ReactiveUI can observe and YAXLib can write to and read from
 * XML. Each stored property pairs a private field with a setter that calls RaiseAndSetIfChanged
 * and carries YAXSerializableField. The record mixes strings, nullable values, non-nullable
 * decimal amounts and flags, and a list of CUDatiScadenza entries that the constructor creates
 * empty. Denominazione is the one value derived on read rather than stored. The ValidatorAttribute
 * ties the type to its FluentValidation rules.
 */
using TormeRa.Common.Extensions;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;
using YAXLib;
using ReactiveUI;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2017
{
    /// <summary>
    /// The attribute names CU_2017_CertificazioneValidator as this type's validator, so a
    /// FluentValidation AttributedValidatorFactory can find the rules from the model type alone.
    /// Nothing in the class runs validation, so any value can be set until a caller validates.
    /// </summary>
    [ValidatorAttribute(typeof(CU_2017_CertificazioneValidator))]
    public class CU_2017_Certificazione : BusinessObject, ICUFornitore
    {
        /// <summary>
        /// Creating Scadenze here lets callers add entries to a fresh instance without a null
        /// check. The setter still accepts any list, null included, so code that replaces the list
        /// decides what readers get.
        /// </summary>
        public CU_2017_Certificazione()
        {
            Scadenze = new List<CUDatiScadenza>();

        }
        Guid _idFornitore;
        [YAXSerializableField]
        public Guid IdFornitore
        {
            // 0
            get { return this._idFornitore; }
            set
            {
                // RaiseAndSetIfChanged compares the old and new value with the default equality
                // comparer, and only when they differ does it write the field through the ref and
                // raise the change notifications, so setting the same Guid twice fires nothing.
                // The property name comes from the calling member, so the call must stay inside
                // this property's setter.
                this.RaiseAndSetIfChanged(ref this._idFornitore, value);
            }
        }
        /// <summary>
        /// The type is nullable, so null marks a value not yet chosen instead of falling back to a
        /// default.
        /// </summary>
        TipoOperazione? _tipoOperazione;
        [YAXSerializableField]
        public TipoOperazione? TipoOperazione
        {
            // 1 
            get { return this._tipoOperazione; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._tipoOperazione, value);
            }
        }
        /// <summary>
        /// Strings start as null, and string equality compares text, so assigning equal text again
        /// raises no notification.
        /// </summary>
        string _identificativoInvio;
        [YAXSerializableField]
        public string IdentificativoInvio
        {
            // 2
            get { return this._identificativoInvio; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._identificativoInvio, value);
            }
        }
        string _progressivoCertificazione;
        [YAXSerializableField]
        public string ProgressivoCertificazione
        {
            // 3
            get { return this._progressivoCertificazione; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._progressivoCertificazione, value);
            }
        }
        string _codiceFiscale;
        [YAXSerializableField]
        public string CodiceFiscale
        {
            // 4
            get { return this._codiceFiscale; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._codiceFiscale, value);
            }
        }
        string _cognome;
        [YAXSerializableField]
        public string Cognome
        {
            // 5
            get { return this._cognome; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._cognome, value);
            }
        }

        /// <summary>
        /// The value is computed on each read from Cognome and Nome, with no backing field, no
        /// serialization attribute and no change notification of its own. string.Format turns a
        /// null argument into empty text, so Cognome "A" with Nome null gives "A " before SafeTrim,
        /// and both null give a single space.
        /// </summary>
        public string Denominazione
        {
            get
            {
                return string.Format("{0} {1}", Cognome, Nome).SafeTrim();
            }
        }

        string _nome;
        [YAXSerializableField]
        public string Nome
        {
            // 6
            get { return this._nome; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._nome, value);
            }
        }
        string _sesso;
        [YAXSerializableField]
        public string Sesso
        {
            // 7
            get { return this._sesso; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._sesso, value);
            }
        }
        /// <summary>
        /// A present value is written with the "o" round-trip pattern, for example
        /// "1980-05-01T00:00:00.0000000" for a date of Kind Unspecified, so both the value and its
        /// Kind survive a write and a read. Null stays available for an unknown date.
        /// </summary>
        DateTime? _dataNascita;
        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime? DataNascita
        {
            // 9
            get { return this._dataNascita; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._dataNascita, value);
            }
        }
        string _comuneNascita;
        [YAXSerializableField]
        public string ComuneNascita
        {
            // 10
            get { return this._comuneNascita; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._comuneNascita, value);
            }
        }
        string _provinciaNascita;
        [YAXSerializableField]
        public string ProvinciaNascita
        {
            // 11
            get { return this._provinciaNascita; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._provinciaNascita, value);
            }
        }
        string _codiceFiscaleRappresentante;
        [YAXSerializableField]
        public string CodiceFiscaleRappresentante
        {
            // 13
            get { return this._codiceFiscaleRappresentante; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._codiceFiscaleRappresentante, value);
            }
        }
        string _causale;
        [YAXSerializableField]
        public string Causale
        {
            // 14A
            get { return this._causale; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._causale, value);
            }
        }
        /// <summary>
        /// The type is int?, so a missing year stays null rather than reading as year 0.
        /// </summary>
        int? _annoRiferimento;
        [YAXSerializableField]
        public int? AnnoRiferimento
        {
            // 14B
            get { return this._annoRiferimento; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._annoRiferimento, value);
            }
        }
        /// <summary>
        /// This is a plain bool, so a new instance reads false and there is no separate "not set"
        /// state.
        /// </summary>
        bool _anticipazione;
        [YAXSerializableField]
        public bool Anticipazione
        {
            // 15
            get { return this._anticipazione; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._anticipazione, value);
            }
        }
        /// <summary>
        /// Amounts use decimal for exact base-10 values. Being non-nullable, they start at 0, so an
        /// amount never set and one set to zero look the same to readers and to the serializer.
        /// </summary>
        decimal _ammontareLordoCorrisposto;
        [YAXSerializableField]
        public decimal AmmontareLordoCorrisposto
        {
            // 16A
            get { return this._ammontareLordoCorrisposto; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._ammontareLordoCorrisposto, value);
            }
        }
        decimal _sommeNSRRegimeConvenzionale;
        [YAXSerializableField]
        public decimal SommeNSRRegimeConvenzionale
        {
            // 16B
            get { return this._sommeNSRRegimeConvenzionale; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._sommeNSRRegimeConvenzionale, value);
            }
        }
        /// <summary>
        /// The int code defaults to 0 and sits next to AltreSommeNSR, but nothing in this class
        /// links the two values.
        /// </summary>
        int _altreSommeNSRCodice;
        [YAXSerializableField]
        public int AltreSommeNSRCodice
        {
            // 17
            get { return this._altreSommeNSRCodice; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._altreSommeNSRCodice, value);
            }
        }
        decimal _altreSommeNSR;
        [YAXSerializableField]
        public decimal AltreSommeNSR
        {
            // 18
            get { return this._altreSommeNSR; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._altreSommeNSR, value);
            }
        }
        /// <summary>
        /// Imponibile is stored as set. No amount here is computed from another, so each
        /// withholding field below must be filled in separately.
        /// </summary>
        decimal _imponibile;
        [YAXSerializableField]
        public decimal Imponibile
        {
            // 19
            get { return this._imponibile; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._imponibile, value);
            }
        }
        decimal _ritenuteAcconto;
        [YAXSerializableField]
        public decimal RitenuteAcconto
        {
            // 20
            get { return this._ritenuteAcconto; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._ritenuteAcconto, value);
            }
        }
        decimal _ritenuteImposta;
        [YAXSerializableField]
        public decimal RitenuteImposta
        {
            // 21
            get { return this._ritenuteImposta; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._ritenuteImposta, value);
            }
        }
        decimal _ritenuteSospese;
        [YAXSerializableField]
        public decimal RitenuteSospese
        {
            // 22
            get { return this._ritenuteSospese; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._ritenuteSospese, value);
            }
        }
        decimal _addRegAcconto;
        [YAXSerializableField]
        public decimal AddRegAcconto
        {
            // 23
            get { return this._addRegAcconto; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._addRegAcconto, value);
            }
        }
        decimal _addRegImposta;
        [YAXSerializableField]
        public decimal AddRegImposta
        {
            // 24
            get { return this._addRegImposta; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._addRegImposta, value);
            }
        }
        decimal _addRegSospesa;
        [YAXSerializableField]
        public decimal AddRegSospesa
        {
            // 25
            get { return this._addRegSospesa; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._addRegSospesa, value);
            }
        }
        decimal _addComAcconto;
        [YAXSerializableField]
        public decimal AddComAcconto
        {
            // 26
            get { return this._addComAcconto; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._addComAcconto, value);
            }
        }
        decimal _addComImposta;
        [YAXSerializableField]
        public decimal AddComImposta
        {
            // 27
            get { return this._addComImposta; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._addComImposta, value);
            }
        }
        decimal _addComSospesa;
        [YAXSerializableField]
        public decimal AddComSospesa
        {
            // 28
            get { return this._addComSospesa; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._addComSospesa, value);
            }
        }
        decimal _imponibileAnniPrecedenti;
        [YAXSerializableField]
        public decimal ImponibileAnniPrecedenti
        {
            // 29
            get { return this._imponibileAnniPrecedenti; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._imponibileAnniPrecedenti, value);
            }
        }
        decimal _ritenuteAnniPrecedenti;
        [YAXSerializableField]
        public decimal RitenuteAnniPrecedenti
        {
            // 30
            get { return this._ritenuteAnniPrecedenti; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._ritenuteAnniPrecedenti, value);
            }
        }
        decimal _speseRimborsate;
        [YAXSerializableField]
        public decimal SpeseRimborsate
        {
            // 65
            get { return this._speseRimborsate; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._speseRimborsate, value);
            }
        }
        decimal _ritenuteRimborsate;
        [YAXSerializableField]
        public decimal RitenuteRimborsate
        {
            // 66
            get { return this._ritenuteRimborsate; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._ritenuteRimborsate, value);
            }
        }

        /// <summary>
        /// Lists compare by reference, so adding to or removing from the current list raises no
        /// property notification. Only assigning a different list instance does.
        /// </summary>
        List<CUDatiScadenza> _scadenze;
        [YAXSerializableField]
        public List<CUDatiScadenza> Scadenze
        {
            get { return this._scadenze; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._scadenze, value);
            }
        }
    }
}
