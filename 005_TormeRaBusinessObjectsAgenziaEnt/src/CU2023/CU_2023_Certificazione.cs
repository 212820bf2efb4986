/*
 * Holds one CU 2023 certification record: a Guid link, string identity and birth fields, an
 * optional operation type and year, a long run of decimal amounts with two integer codes, and a
 * list of CUDatiScadenza entries. Each serializable property keeps its value in a private field
 * from the second partial part and writes it through ReactiveUI's RaiseAndSetIfChanged. YAXLib
 * serializes the properties marked YAXSerializableField, and the Validator attribute names the
 * FluentValidation type for this class. The constructor seeds Scadenze so the list can be used
 * right after construction, and Denominazione is built from Cognome and Nome on each read.
 */
using TormeRa.Common.Extensions;
using FluentValidation.Attributes;
using FluentValidation.Results;
using ReactiveUI;
using System;
using YAXLib;

using System.Collections.Generic;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2023
{
    [Validator(typeof(CU_2023_CertificazioneValidator))]
    public partial class CU_2023_Certificazione : BusinessObject, ICUFornitore
    {
        /// <summary>
        /// Holds Guid.Empty until assigned, and nothing here rejects that value.
        /// </summary>
        [YAXSerializableField]
        public Guid IdFornitore
        {
            get => _idFornitore;
            // RaiseAndSetIfChanged compares the old and new values with the default equality
            // comparer, so assigning an equal value stores nothing new and raises no
            // PropertyChanged; every setter in this class follows the same rule.
            set => this.RaiseAndSetIfChanged(ref _idFornitore, value);
        }

        /// <summary>
        /// Nullable, so null means no operation type has been chosen yet, unlike the decimal
        /// amounts below, where an unset value and zero both read as 0.
        /// </summary>
        [YAXSerializableField]
        public TipoOperazione? TipoOperazione
        {
            get => _tipoOperazione;
            set => this.RaiseAndSetIfChanged(ref _tipoOperazione, value);
        }

        [YAXSerializableField]
        public string IdentificativoInvio
        {
            get => _identificativoInvio;
            set => this.RaiseAndSetIfChanged(ref _identificativoInvio, value);
        }

        [YAXSerializableField]
        public string ProgressivoCertificazione
        {
            get => _progressivoCertificazione;
            set => this.RaiseAndSetIfChanged(ref _progressivoCertificazione, value);
        }

        [YAXSerializableField]
        public string CodiceFiscale
        {
            get => _codiceFiscale;
            set => this.RaiseAndSetIfChanged(ref _codiceFiscale, value);
        }

        [YAXSerializableField]
        public string Cognome
        {
            get => _cognome;
            set => this.RaiseAndSetIfChanged(ref _cognome, value);
        }

        [YAXSerializableField]
        public string Nome
        {
            get => _nome;
            set => this.RaiseAndSetIfChanged(ref _nome, value);
        }

        [YAXSerializableField]
        public string Sesso
        {
            get => _sesso;
            set => this.RaiseAndSetIfChanged(ref _sesso, value);
        }

        /// <summary>
        /// Null is allowed for an unknown date; a set value is written in the .NET round-trip "o"
        /// pattern, which carries the time down to ticks and the DateTimeKind suffix.
        /// </summary>
        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime? DataNascita
        {
            get => _dataNascita;
            set => this.RaiseAndSetIfChanged(ref _dataNascita, value);
        }

        [YAXSerializableField]
        public string ComuneNascita
        {
            get => _comuneNascita;
            set => this.RaiseAndSetIfChanged(ref _comuneNascita, value);
        }

        [YAXSerializableField]
        public string ProvinciaNascita
        {
            get => _provinciaNascita;
            set => this.RaiseAndSetIfChanged(ref _provinciaNascita, value);
        }

        [YAXSerializableField]
        public string CodiceFiscaleRappresentante
        {
            get => _codiceFiscaleRappresentante;
            set => this.RaiseAndSetIfChanged(ref _codiceFiscaleRappresentante, value);
        }

        [YAXSerializableField]
        public string Causale
        {
            get => _causale;
            set => this.RaiseAndSetIfChanged(ref _causale, value);
        }

        /// <summary>
        /// Null marks a year that was never set, kept apart from any stored number, 0 included.
        /// </summary>
        [YAXSerializableField]
        public int? AnnoRiferimento
        {
            get => _annoRiferimento;
            set => this.RaiseAndSetIfChanged(ref _annoRiferimento, value);
        }

        /// <summary>
        /// Starts as false, so an object that never set it reads and serializes as false.
        /// </summary>
        [YAXSerializableField]
        public bool Anticipazione
        {
            get => _anticipazione;
            set => this.RaiseAndSetIfChanged(ref _anticipazione, value);
        }

        /// <summary>
        /// Like every decimal amount in this class, starts at 0 and takes any value, negatives
        /// included; the setters neither bound the amounts nor check them against each other, for
        /// instance Imponibile against AmmontareLordoCorrisposto.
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

        /// <summary>
        /// Integer code stored next to the AltreSommeNSR amount; both start at 0 and the setters do
        /// not tie them together, so a nonzero amount with code 0 is accepted here.
        /// </summary>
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

        /// <summary>
        /// Same code-and-amount pairing as AltreSommeNSRCodice and AltreSommeNSR, held in its own
        /// pair of fields.
        /// </summary>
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

        /// <summary>
        /// The default comparer for a List is reference equality, so assigning a different list
        /// raises PropertyChanged, while adding or removing items in the current list raises
        /// nothing through this property. The setter also accepts null, which replaces the empty
        /// list the constructor created.
        /// </summary>
        [YAXSerializableField]
        public List<CUDatiScadenza> Scadenze
        {
            get => _scadenze;
            set => this.RaiseAndSetIfChanged(ref _scadenze, value);
        }

        /// <summary>
        /// Computed on every read, with no backing field and no YAXSerializableField, so changing
        /// Cognome or Nome raises no PropertyChanged for it. string.Format writes a null argument
        /// as an empty string: Cognome "Alfa" with Nome null gives "Alfa " before SafeTrim, and
        /// both null give a single space.
        /// </summary>
        public string Denominazione => string.Format("{0} {1}", Cognome, Nome).SafeTrim();

        [YAXSerializableField]
        public decimal SommeRestituiteAlNettoDellaRitenutaSubita
        {
            get => _sommeRestituiteAlNettoDellaRitenutaSubita;
            set => this.RaiseAndSetIfChanged(ref _sommeRestituiteAlNettoDellaRitenutaSubita, value);
        }

        public CU_2023_Certificazione()
        {
            // Goes through the property setter, so a new certificate has an empty list and callers
            // can add entries without a null check.
            Scadenze = new List<CUDatiScadenza>();
        }
    }

    public partial class CU_2023_Certificazione
    {
        /// <summary>
        /// Backing fields read and written only through the matching properties, so code that
        /// assigns a field directly bypasses RaiseAndSetIfChanged and sends no change notification.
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
        private List<CUDatiScadenza> _scadenze;
        private decimal _sommeRestituiteAlNettoDellaRitenutaSubita;
    }
}
