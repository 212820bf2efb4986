/*
 * Holds one certification record as a bindable, XML-serializable object: each property wraps a
 * private field, reports changes through ReactiveUI's RaiseAndSetIfChanged, and is marked for
 * YAXLib serialization. The recipient's identity and personal data, the reference year and cause,
 * and a long series of decimal amounts sit side by side with no logic linking them. These amounts
 * cover the gross paid, the taxable base, withholdings, and regional and municipal surcharges, and
 * the class never computes one from another. Its only derived value is Denominazione, built on
 * read from Cognome and Nome. The constructor seeds Scadenze with an empty list, and validation is
 * delegated to the class named in the Validator attribute.
 */
using FluentValidation.Attributes;
using TormeRa.Common.Extensions;
using System;
using System.Collections.Generic;
using YAXLib;
using DevExpress.Data.Filtering;
using FluentValidation;
using System.Xml.Serialization;
using TormeRa.Core;
using ReactiveUI;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2021
{
    /// <summary>
    /// FluentValidation's attribute-based validator factory reads this attribute to find
    /// CU_2021_CertificazioneValidator for this type, so renaming or moving that validator means
    /// updating the typeof here.
    /// </summary>
    [Validator(typeof(CU_2021_CertificazioneValidator))]
    public class CU_2021_Certificazione : BusinessObject, ICUFornitore
    {
        /// <summary>
        /// Backing fields are meant to be written only through the property setters, because the
        /// setters are what raise change notifications; assigning a field directly stores the value
        /// silently.
        /// </summary>
        private Guid _idFornitore;
        /// <summary>
        /// The nullable TipoOperazione, DataNascita and AnnoRiferimento can tell "not set" apart
        /// from a real value, whereas the non-nullable decimal and int fields start at zero and
        /// cannot show that difference.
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

        private List<CUDatiScadenza> _scadenze;

        public CU_2021_Certificazione()
        {
            // Because this goes through the setter, every new instance starts with an empty list,
            // so code reading Scadenze right after construction finds a list rather than null; the
            // setter still accepts null later.
            Scadenze = new List<CUDatiScadenza>();
        }

        /// <summary>
        /// RaiseAndSetIfChanged compares the new value with the field using default equality and
        /// only when they differ stores it and raises property-changed notifications, so setting
        /// the same value again raises nothing.
        /// </summary>
        [YAXSerializableField]
        public Guid IdFornitore { get => _idFornitore; set => this.RaiseAndSetIfChanged(ref _idFornitore, value); }

        [YAXSerializableField]
        public TipoOperazione? TipoOperazione { get => _tipoOperazione; set => this.RaiseAndSetIfChanged(ref _tipoOperazione, value); }

        [YAXSerializableField]
        public string IdentificativoInvio { get => _identificativoInvio; set => this.RaiseAndSetIfChanged(ref _identificativoInvio, value); }

        [YAXSerializableField]
        public string ProgressivoCertificazione { get => _progressivoCertificazione; set => this.RaiseAndSetIfChanged(ref _progressivoCertificazione, value); }

        [YAXSerializableField]
        public string CodiceFiscale { get => _codiceFiscale; set => this.RaiseAndSetIfChanged(ref _codiceFiscale, value); }

        [YAXSerializableField]
        public string Cognome { get => _cognome; set => this.RaiseAndSetIfChanged(ref _cognome, value); }

        [YAXSerializableField]
        public string Nome { get => _nome; set => this.RaiseAndSetIfChanged(ref _nome, value); }


        [YAXSerializableField]
        public string Sesso { get => _sesso; set => this.RaiseAndSetIfChanged(ref _sesso, value); }

        /// <summary>
        /// The "o" format makes YAXLib write the date in round-trip ISO 8601 form, for example
        /// 1980-05-17T00:00:00.0000000, so reading it back yields the same DateTime value and kind.
        /// </summary>
        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime? DataNascita { get => _dataNascita; set => this.RaiseAndSetIfChanged(ref _dataNascita, value); }

        [YAXSerializableField]
        public string ComuneNascita { get => _comuneNascita; set => this.RaiseAndSetIfChanged(ref _comuneNascita, value); }

        [YAXSerializableField]
        public string ProvinciaNascita { get => _provinciaNascita; set => this.RaiseAndSetIfChanged(ref _provinciaNascita, value); }

        [YAXSerializableField]
        public string CodiceFiscaleRappresentante { get => _codiceFiscaleRappresentante; set => this.RaiseAndSetIfChanged(ref _codiceFiscaleRappresentante, value); }

        [YAXSerializableField]
        public string Causale { get => _causale; set => this.RaiseAndSetIfChanged(ref _causale, value); }

        [YAXSerializableField]
        public int? AnnoRiferimento { get => _annoRiferimento; set => this.RaiseAndSetIfChanged(ref _annoRiferimento, value); }

        [YAXSerializableField]
        public bool Anticipazione { get => _anticipazione; set => this.RaiseAndSetIfChanged(ref _anticipazione, value); }

        [YAXSerializableField]
        public decimal AmmontareLordoCorrisposto { get => _ammontareLordoCorrisposto; set => this.RaiseAndSetIfChanged(ref _ammontareLordoCorrisposto, value); }

        [YAXSerializableField]
        public decimal SommeNSRRegimeConvenzionale { get => _sommeNSRRegimeConvenzionale; set => this.RaiseAndSetIfChanged(ref _sommeNSRRegimeConvenzionale, value); }

        /// <summary>
        /// AltreSommeNSRCodice and its RM counterpart are plain ints, so an unset code reads as 0,
        /// and nothing in this class pairs a code with its amount.
        /// </summary>
        [YAXSerializableField]
        public int AltreSommeNSRCodice { get => _altreSommeNSRCodice; set => this.RaiseAndSetIfChanged(ref _altreSommeNSRCodice, value); }

        [YAXSerializableField]
        public decimal AltreSommeNSR { get => _altreSommeNSR; set => this.RaiseAndSetIfChanged(ref _altreSommeNSR, value); }

        [YAXSerializableField]
        public decimal Imponibile { get => _imponibile; set => this.RaiseAndSetIfChanged(ref _imponibile, value); }

        [YAXSerializableField]
        public decimal RitenuteAcconto { get => _ritenuteAcconto; set => this.RaiseAndSetIfChanged(ref _ritenuteAcconto, value); }

        [YAXSerializableField]
        public decimal RitenuteImposta { get => _ritenuteImposta; set => this.RaiseAndSetIfChanged(ref _ritenuteImposta, value); }

        [YAXSerializableField]
        public decimal RitenuteSospese { get => _ritenuteSospese; set => this.RaiseAndSetIfChanged(ref _ritenuteSospese, value); }

        [YAXSerializableField]
        public decimal AddRegAcconto { get => _addRegAcconto; set => this.RaiseAndSetIfChanged(ref _addRegAcconto, value); }

        [YAXSerializableField]
        public decimal AddRegImposta { get => _addRegImposta; set => this.RaiseAndSetIfChanged(ref _addRegImposta, value); }

        [YAXSerializableField]
        public decimal AddRegSospesa { get => _addRegSospesa; set => this.RaiseAndSetIfChanged(ref _addRegSospesa, value); }

        [YAXSerializableField]
        public decimal AddComAcconto { get => _addComAcconto; set => this.RaiseAndSetIfChanged(ref _addComAcconto, value); }

        [YAXSerializableField]
        public decimal AddComImposta { get => _addComImposta; set => this.RaiseAndSetIfChanged(ref _addComImposta, value); }

        [YAXSerializableField]
        public decimal AddComSospesa { get => _addComSospesa; set => this.RaiseAndSetIfChanged(ref _addComSospesa, value); }

        [YAXSerializableField]
        public decimal ImponibileAnniPrecedenti { get => _imponibileAnniPrecedenti; set => this.RaiseAndSetIfChanged(ref _imponibileAnniPrecedenti, value); }

        [YAXSerializableField]
        public decimal RitenuteAnniPrecedenti { get => _ritenuteAnniPrecedenti; set => this.RaiseAndSetIfChanged(ref _ritenuteAnniPrecedenti, value); }

        [YAXSerializableField]
        public decimal SpeseRimborsate { get => _speseRimborsate; set => this.RaiseAndSetIfChanged(ref _speseRimborsate, value); }

        [YAXSerializableField]
        public decimal RitenuteRimborsate { get => _ritenuteRimborsate; set => this.RaiseAndSetIfChanged(ref _ritenuteRimborsate, value); }

        [YAXSerializableField]
        public int AltreSommeNSRCodiceRM { get => _altreSommeNSRCodiceRM; set => this.RaiseAndSetIfChanged(ref _altreSommeNSRCodiceRM, value); }

        [YAXSerializableField]
        public decimal AltreSommeNSRRM { get => _altreSommeNSRRM; set => this.RaiseAndSetIfChanged(ref _altreSommeNSRRM, value); }

        /// <summary>
        /// Replacing the list raises a change notification, but adding or removing items in the
        /// current list does not, because List&lt;T&gt; has no change events and the setter
        /// compares references.
        /// </summary>
        [YAXSerializableField]
        public List<CUDatiScadenza> Scadenze { get => _scadenze; set => this.RaiseAndSetIfChanged(ref _scadenze, value); }

        /// <summary>
        /// Computed on every read with no backing field, so this property raises no notification of
        /// its own when Cognome or Nome change. string.Format renders a null part as empty: with
        /// Cognome "Rossi" and Nome null the formatted text is "Rossi " before SafeTrim is applied.
        /// </summary>
        public string Denominazione => string.Format("{0} {1}", Cognome, Nome).SafeTrim();
        /// <summary>
        /// Kept as an amount separate from RitenuteRimborsate and SpeseRimborsate; the class
        /// neither derives nor checks any one of them from the others.
        /// </summary>
        [YAXSerializableField]
        public decimal SommeRestituiteAlNettoDellaRitenutaSubita { get => _sommeRestituiteAlNettoDellaRitenutaSubita; set => this.RaiseAndSetIfChanged(ref _sommeRestituiteAlNettoDellaRitenutaSubita, value); }
    }
}
