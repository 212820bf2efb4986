/*
 * Holds one certification record for a single recipient: identity data, birth details, amounts
 * paid, withheld or suspended, and a list of CUDatiScadenza entries. Each stored value sits in a
 * private field behind a property whose setter calls ReactiveUI's RaiseAndSetIfChanged, so
 * listeners hear of a change only when the new value differs from the old one. Every one of those
 * properties carries YAXSerializableField for YAXLib. The computed Denominazione has neither a
 * field nor that attribute. The only ordering rule is the constructor's: Scadenze is already a
 * list when any caller first touches it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TormeRa.Common.Extensions;
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2015
{
    /// <summary>
    /// The Validator attribute links this type to CU_2015_CertificazioneValidator for
    /// FluentValidation's attribute-based lookup. No setter here enforces any rule, so an instance
    /// can hold out-of-range values until something validates it.
    /// </summary>
    [Validator(typeof(CU_2015_CertificazioneValidator))]
    public class CU_2015_Certificazione : BusinessObject, ICUFornitore
    {
        #region private fields
        /// <summary>
        /// Defaults to Guid.Empty until IdFornitore is assigned; nothing in this class assigns it.
        /// </summary>
        private Guid _idFornitore;
        /// <summary>
        /// Nullable, so "not chosen yet" stays distinct from every TipoOperazione member. The same
        /// holds for _dataNascita and _annoRiferimento below.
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
        /// Null means no reference year has been set, whereas 0 would be a stored value.
        /// </summary>
        private int? _annoRiferimento;
        /// <summary>
        /// A plain bool, so false is both the default and an explicit "no".
        /// </summary>
        private bool _anticipazione;
        /// <summary>
        /// The amounts are non-nullable decimals, so an unset amount reads as 0 rather than null.
        /// Decimal keeps cents exact: 0.1m + 0.2m is exactly 0.3m, with no binary rounding.
        /// </summary>
        private decimal _ammontareLordoCorrisposto;
        private decimal _sommeNSRRegimeConvenzionale;
        /// <summary>
        /// An int with default 0, so a record that never set this code looks the same as one that
        /// set it to 0.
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
        private decimal _contrPrevErogante;
        private decimal _contrPrevPercipiente;
        private decimal _speseRimborsate;
        private decimal _ritenuteRimborsate;
        /// <summary>
        /// Created by the constructor and replaced only through the Scadenze setter.
        /// </summary>
        private List<CUDatiScadenza> _scadenze;
        #endregion

        /// <summary>
        /// Initialises Scadenze so the list is never null right after construction.
        /// </summary>
        public CU_2015_Certificazione()
        {
            // Starting with an empty list lets callers add CUDatiScadenza entries at once without
            // a null check. Assigning through the property also raises a Scadenze change
            // notification during construction.
            Scadenze = new List<CUDatiScadenza>();
        }

        /// <summary>
        /// Id Fornitore
        /// </summary>
        [YAXSerializableField]
        public Guid IdFornitore
        {
            get => _idFornitore;
            // RaiseAndSetIfChanged compares old and new values with the default equality comparer.
            // Assigning the same Guid again leaves the field as it is and raises nothing, and
            // every other setter in the class behaves the same way.
            set => this.RaiseAndSetIfChanged(ref _idFornitore, value);
        }

        /// <summary>
        /// Tipo operazione
        /// </summary>
        [YAXSerializableField]
        public TipoOperazione? TipoOperazione
        {
            get => _tipoOperazione;
            set => this.RaiseAndSetIfChanged(ref _tipoOperazione, value);
        }

        /// <summary>
        /// Identificativo Invio
        /// </summary>
        [YAXSerializableField]
        public string IdentificativoInvio
        {
            get => _identificativoInvio;
            set => this.RaiseAndSetIfChanged(ref _identificativoInvio, value);
        }

        /// <summary>
        /// Progressivo certificazione
        /// </summary>
        [YAXSerializableField]
        public string ProgressivoCertificazione
        {
            get => _progressivoCertificazione;
            set => this.RaiseAndSetIfChanged(ref _progressivoCertificazione, value);
        }

        /// <summary>
        /// Codice fiscale percipiente.
        /// </summary>
        [YAXSerializableField]
        public string CodiceFiscale
        {
            get => _codiceFiscale;
            set => this.RaiseAndSetIfChanged(ref _codiceFiscale, value);
        }

        /// <summary>
        /// Cognome
        /// </summary>
        [YAXSerializableField]
        public string Cognome
        {
            get => _cognome;
            set => this.RaiseAndSetIfChanged(ref _cognome, value);
        }

        /// <summary>
        /// Nome
        /// </summary>
        [YAXSerializableField]
        public string Nome
        {
            get => _nome;
            set => this.RaiseAndSetIfChanged(ref _nome, value);
        }

        /// <summary>
        /// Sesso
        /// </summary>
        [YAXSerializableField]
        public string Sesso
        {
            get => _sesso;
            set => this.RaiseAndSetIfChanged(ref _sesso, value);
        }

        /// <summary>
        /// Data di nascita
        /// </summary>
        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime? DataNascita
        {
            // The YAXFormat("o") attribute writes the date in .NET's round-trip ISO 8601 pattern,
            // which keeps the time part and the DateTimeKind rather than only the day.
            get => _dataNascita;
            set => this.RaiseAndSetIfChanged(ref _dataNascita, value);
        }

        /// <summary>
        /// Comune di nascita
        /// </summary>
        [YAXSerializableField]
        public string ComuneNascita
        {
            get => _comuneNascita;
            set => this.RaiseAndSetIfChanged(ref _comuneNascita, value);
        }

        /// <summary>
        /// Provincia di nascita
        /// </summary>
        [YAXSerializableField]
        public string ProvinciaNascita
        {
            get => _provinciaNascita;
            set => this.RaiseAndSetIfChanged(ref _provinciaNascita, value);
        }

        /// <summary>
        /// Codice fiscale del rappresentante
        /// </summary>
        [YAXSerializableField]
        public string CodiceFiscaleRappresentante
        {
            get => _codiceFiscaleRappresentante;
            set => this.RaiseAndSetIfChanged(ref _codiceFiscaleRappresentante, value);
        }

        /// <summary>
        /// Causale
        /// </summary>
        [YAXSerializableField]
        public string Causale
        {
            get => _causale;
            set => this.RaiseAndSetIfChanged(ref _causale, value);
        }

        /// <summary>
        /// Anno riferimento
        /// </summary>
        [YAXSerializableField]
        public int? AnnoRiferimento
        {
            get => _annoRiferimento;
            set => this.RaiseAndSetIfChanged(ref _annoRiferimento, value);
        }

        /// <summary>
        /// Anticipazione
        /// </summary>
        [YAXSerializableField]
        public bool Anticipazione
        {
            get => _anticipazione;
            set => this.RaiseAndSetIfChanged(ref _anticipazione, value);
        }

        /// <summary>
        /// Ammontare lordo corrisposto
        /// </summary>
        [YAXSerializableField]
        public decimal AmmontareLordoCorrisposto
        {
            // Stored exactly as given. No setter checks sign or scale, so negative amounts or
            // amounts with more than two decimals are accepted here.
            get => _ammontareLordoCorrisposto;
            set => this.RaiseAndSetIfChanged(ref _ammontareLordoCorrisposto, value);
        }

        /// <summary>
        /// Somme NSR regime convenzionale
        /// </summary>
        [YAXSerializableField]
        public decimal SommeNSRRegimeConvenzionale
        {
            get => _sommeNSRRegimeConvenzionale;
            set => this.RaiseAndSetIfChanged(ref _sommeNSRRegimeConvenzionale, value);
        }

        /// <summary>
        /// Altre somme NSR codice
        /// </summary>
        [YAXSerializableField]
        public int AltreSommeNSRCodice
        {
            // Unlike the surrounding amounts, this is an integer code; a value such as 2 is stored
            // as-is with no range check in the setter.
            get => _altreSommeNSRCodice;
            set => this.RaiseAndSetIfChanged(ref _altreSommeNSRCodice, value);
        }

        /// <summary>
        /// Altre somme NSR
        /// </summary>
        [YAXSerializableField]
        public decimal AltreSommeNSR
        {
            get => _altreSommeNSR;
            set => this.RaiseAndSetIfChanged(ref _altreSommeNSR, value);
        }

        /// <summary>
        /// Imponibile
        /// </summary>
        [YAXSerializableField]
        public decimal Imponibile
        {
            get => _imponibile;
            set => this.RaiseAndSetIfChanged(ref _imponibile, value);
        }

        /// <summary>
        /// Ritenute di acconto
        /// </summary>
        [YAXSerializableField]
        public decimal RitenuteAcconto
        {
            get => _ritenuteAcconto;
            set => this.RaiseAndSetIfChanged(ref _ritenuteAcconto, value);
        }

        /// <summary>
        /// Ritenute di imposta
        /// </summary>
        [YAXSerializableField]
        public decimal RitenuteImposta
        {
            get => _ritenuteImposta;
            set => this.RaiseAndSetIfChanged(ref _ritenuteImposta, value);
        }

        /// <summary>
        /// Ritenute sospese
        /// </summary>
        [YAXSerializableField]
        public decimal RitenuteSospese
        {
            get => _ritenuteSospese;
            set => this.RaiseAndSetIfChanged(ref _ritenuteSospese, value);
        }

        /// <summary>
        /// Addizionale regionale di acconto
        /// </summary>
        [YAXSerializableField]
        public decimal AddRegAcconto
        {
            get => _addRegAcconto;
            set => this.RaiseAndSetIfChanged(ref _addRegAcconto, value);
        }

        /// <summary>
        /// Addizionale regionale di imposta
        /// </summary>
        [YAXSerializableField]
        public decimal AddRegImposta
        {
            get => _addRegImposta;
            set => this.RaiseAndSetIfChanged(ref _addRegImposta, value);
        }

        /// <summary>
        /// Addizionale regionale sospesa
        /// </summary>
        [YAXSerializableField]
        public decimal AddRegSospesa
        {
            get => _addRegSospesa;
            set => this.RaiseAndSetIfChanged(ref _addRegSospesa, value);
        }

        /// <summary>
        /// Addizionale comunale di acconto
        /// </summary>
        [YAXSerializableField]
        public decimal AddComAcconto
        {
            get => _addComAcconto;
            set => this.RaiseAndSetIfChanged(ref _addComAcconto, value);
        }

        /// <summary>
        /// Addizionale comunale di imposta
        /// </summary>
        [YAXSerializableField]
        public decimal AddComImposta
        {
            get => _addComImposta;
            set => this.RaiseAndSetIfChanged(ref _addComImposta, value);
        }

        /// <summary>
        /// Addizionale comunale sospesa
        /// </summary>
        [YAXSerializableField]
        public decimal AddComSospesa
        {
            get => _addComSospesa;
            set => this.RaiseAndSetIfChanged(ref _addComSospesa, value);
        }

        /// <summary>
        /// Imponibile anni precedenti
        /// </summary>
        [YAXSerializableField]
        public decimal ImponibileAnniPrecedenti
        {
            get => _imponibileAnniPrecedenti;
            set => this.RaiseAndSetIfChanged(ref _imponibileAnniPrecedenti, value);
        }

        /// <summary>
        /// Ritenute anni precedenti
        /// </summary>
        [YAXSerializableField]
        public decimal RitenuteAnniPrecedenti
        {
            get => _ritenuteAnniPrecedenti;
            set => this.RaiseAndSetIfChanged(ref _ritenuteAnniPrecedenti, value);
        }

        /// <summary>
        /// Contributi previdenziali erogante
        /// </summary>
        [YAXSerializableField]
        public decimal ContrPrevErogante
        {
            get => _contrPrevErogante;
            set => this.RaiseAndSetIfChanged(ref _contrPrevErogante, value);
        }

        /// <summary>
        /// Contributi previdenziali percipiente
        /// </summary>
        [YAXSerializableField]
        public decimal ContrPrevPercipiente
        {
            get => _contrPrevPercipiente;
            set => this.RaiseAndSetIfChanged(ref _contrPrevPercipiente, value);
        }

        /// <summary>
        /// Spese rimborsate
        /// </summary>
        [YAXSerializableField]
        public decimal SpeseRimborsate
        {
            get => _speseRimborsate;
            set => this.RaiseAndSetIfChanged(ref _speseRimborsate, value);
        }

        /// <summary>
        /// Ritenute rimborsate
        /// </summary>
        [YAXSerializableField]
        public decimal RitenuteRimborsate
        {
            get => _ritenuteRimborsate;
            set => this.RaiseAndSetIfChanged(ref _ritenuteRimborsate, value);
        }

        /// <summary>
        /// Dati della scadenza
        /// </summary>
        [YAXSerializableField]
        public List<CUDatiScadenza> Scadenze
        {
            get => _scadenze;
            // For a List, the equality check compares references. Replacing the whole list raises
            // a notification, but adding or removing entries in the current list does not. Null is
            // accepted here, after which the constructor's non-null start no longer holds.
            set => this.RaiseAndSetIfChanged(ref _scadenze, value);
        }

        /// <summary>
        /// Recomputed on every read from Cognome and Nome. The Cognome and Nome setters raise
        /// notifications only for their own names, so a binding to Denominazione is not refreshed
        /// when either part changes.
        /// </summary>
        public string Denominazione
        {
            get
            {
                // string.Format renders a null argument as empty text. With Cognome "ABC" and Nome
                // null, the formatted string is "ABC " before SafeTrim is applied, and with both
                // null it is a single space.
                return string.Format("{0} {1}", Cognome, Nome).SafeTrim();
            }
        }
    }
}
