/*
 * Models a CU 2025 declaration for XML serialization and data binding. CU_2025 holds the header
 * flags, the reference year and the certification date. It also holds a Sostituto, a Firmatario, a
 * PresentazioneTelematica block and a list of CU_2025_Certificazione rows, which are also exposed
 * as ICUFornitore entries. Every setter goes through ReactiveUI's RaiseAndSetIfChanged, so a
 * change notification fires only when the new value differs from the stored one. The CUBaseObject
 * overrides send shared operations to the nested objects: the impegno date is kept in
 * PresentazioneTelematica, the withholding total is summed over the rows, and batch updates write
 * into the three nested blocks. SaveToXml serializes the whole object graph through YAXLib, which
 * picks up the YAXSerializableField attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Extensions;
using FluentValidation;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2025
{
    /// <summary>
    /// Root of the declaration. The attribute ties it to its FluentValidation validator, and the
    /// nested blocks and rows are the objects that SaveToXml walks.
    /// </summary>
    [FluentValidation.Attributes.Validator(typeof(CU_2025Validator))]
    public class CU_2025 : CUBaseObject
    {
        /// <summary>
        /// Creates every nested object and an empty certification list, so a new instance can be
        /// serialized, totalled or batch-updated without null checks. Scalar values keep their
        /// defaults: AnnoRiferimento is 0 and DataCertificazione is DateTime.MinValue until set.
        /// </summary>
        public CU_2025() : base()
        {
            Sostituto = new CU_2025_Sostituto();
            Firmatario = new CU_2025_Firmatario();
            PresentazioneTelematica = new CU_2025_PresentazioneTelematica();
            Certificazioni = new List<CU_2025_Certificazione>();
        }

        [YAXSerializableField]
        public int AnnoRiferimento
        {
            get => _annoRiferimento;
            set => this.RaiseAndSetIfChanged(ref _annoRiferimento, value);
        }

        [YAXSerializableField]
        public bool Annullamento
        {
            get => _annullamento;
            set => this.RaiseAndSetIfChanged(ref _annullamento, value);
        }

        [YAXSerializableField]
        public bool Sostituzione
        {
            get => _sostituzione;
            set => this.RaiseAndSetIfChanged(ref _sostituzione, value);
        }

        /// <summary>
        /// The "o" round-trip format writes the date in ISO 8601 form with fractional seconds and
        /// kind or offset information, so it reads back to the same value.
        /// </summary>
        [YAXSerializableField, YAXFormat("o")]
        public DateTime DataCertificazione
        {
            get => _dataCertificazione;
            set => this.RaiseAndSetIfChanged(ref _dataCertificazione, value);
        }

        [YAXSerializableField]
        public CU_2025_Sostituto Sostituto
        {
            get => _sostituto;
            set => this.RaiseAndSetIfChanged(ref _sostituto, value);
        }

        [YAXSerializableField]
        public CU_2025_Firmatario Firmatario
        {
            get => _firmatario;
            set => this.RaiseAndSetIfChanged(ref _firmatario, value);
        }

        /// <summary>
        /// Replacing this object also replaces the impegno date, because GetDataImpegno and
        /// SetDataImpegno read and write it here rather than on CU_2025.
        /// </summary>
        [YAXSerializableField]
        public CU_2025_PresentazioneTelematica PresentazioneTelematica
        {
            get => _presentazioneTelematica;
            set => this.RaiseAndSetIfChanged(ref _presentazioneTelematica, value);
        }

        [YAXSerializableField]
        public List<CU_2025_Certificazione> Certificazioni
        {
            get => _certificazioni;
            set => this.RaiseAndSetIfChanged(ref _certificazioni, value);
        }

        /// <summary>
        /// Assigns through the property, not the field, so bound views still receive the change
        /// notification.
        /// </summary>
        public override void SetDataCertificazione(DateTime data)
        {
            DataCertificazione = data;
        }

        /// <summary>
        /// True when either header flag is set, e.g. Annullamento false and Sostituzione true gives
        /// true. It does not read or update Firmatario.CasiParticolari, which is stored on its own.
        /// </summary>
        public bool IsCasiParticolariEnabled()
        {
            return Annullamento || Sostituzione;
        }

        /// <summary>
        /// The date is stored on PresentazioneTelematica, so it throws if that property has been
        /// set to null.
        /// </summary>
        public override void SetDataImpegno(DateTime data)
        {
            PresentazioneTelematica.DataImpegno = data;
        }

        /// <summary>
        /// Returns the value stored by SetDataImpegno, or DateTime.MinValue if it was never set on
        /// the current PresentazioneTelematica.
        /// </summary>
        public override DateTime GetDataImpegno()
        {
            return PresentazioneTelematica.DataImpegno;
        }

        /// <summary>
        /// Sums only RitenuteAcconto across the rows. RitenuteImposta, RitenuteSospese and the
        /// regional and municipal columns are not included. With rows of 100.50 and 20.00 the
        /// result is 120.50, and an empty list gives 0.
        /// </summary>
        public override decimal GetTotaleRitenute()
        {
            return Certificazioni.Sum(x => x.RitenuteAcconto);
        }

        /// <summary>
        /// A new serializer is built on each call. With the DoNotThrow policy, serialization
        /// problems are not raised as exceptions, so the caller receives whatever XML string the
        /// serializer produced.
        /// </summary>
        public override string SaveToXml()
        {
            var serializer = new YAXLib.YAXSerializer(typeof(CU_2025), YAXLib.YAXExceptionHandlingPolicies.DoNotThrow);
            return serializer.Serialize(this);
        }

        /// <summary>
        /// Applies one batch update. Each of the three sections is controlled by its own flag on
        /// the item, so any combination can be applied in one call, and a section with its flag off
        /// is left untouched.
        /// </summary>
        public override void CambiaDatiFirmatario(AggiornamentoBatchCU item)
        {
            // The activity code is copied only when it is non-blank, so an update with an empty
            // code keeps the existing one.
            if (item.AggiornaDatiCondominio && !string.IsNullOrWhiteSpace(item.CodiceAttivita))
            {
                Sostituto.CodiceAttivita = item.CodiceAttivita;
            }

            // Unlike the activity code, these values are copied as-is. A null or empty value on
            // the item overwrites the signer's current data, including the CodiceCarica preset by
            // the Firmatario constructor.
            if (item.AggiornaDatiFirmatario)
            {
                Firmatario.CodiceFiscale = item.CodiceFiscale;
                Firmatario.CodiceCarica = item.CodiceCarica;
                Firmatario.CodiceFiscaleSocieta = item.CodiceFiscaleSocieta;
                Firmatario.Cognome = item.Cognome;
                Firmatario.Nome = item.Nome;
            }

            // Intermediary data is also copied without blank checks. DataImpegno is not part of
            // this update and keeps its value.
            if (item.AggiornaDatiIntermediario)
            {
                PresentazioneTelematica.CodiceFiscaleIntermediario = item.CodiceFiscaleIntermediario;
                PresentazioneTelematica.Impegno = item.Impegno;
                PresentazioneTelematica.FirmaIntermediario = item.FirmaIntermediario;
            }
        }

        private int _annoRiferimento;
        private bool _annullamento;
        private bool _sostituzione;
        private DateTime _dataCertificazione;
        private CU_2025_Sostituto _sostituto;
        private CU_2025_Firmatario _firmatario;
        private CU_2025_PresentazioneTelematica _presentazioneTelematica;
        private List<CU_2025_Certificazione> _certificazioni;

        /// <summary>
        /// Builds a new list on every read, so adding to or removing from the result does not
        /// change Certificazioni. The cast succeeds for every row because CU_2025_Certificazione
        /// implements ICUFornitore.
        /// </summary>
        public override List<ICUFornitore> Fornitori => Certificazioni.Cast<ICUFornitore>().ToList();
    }

    /// <summary>
    /// The two identifiers go together with TipoOperazione. When an operation type is set, both are
    /// required. When it is not set, both must be null or whitespace. In every case the length
    /// limits are 0–17 for IdentificativoInvio and 0–6 for ProgressivoCertificazione.
    /// </summary>
    public class CU_2025_CertificazioneValidator : AbstractValidator<CU_2025_Certificazione>
    {
        public CU_2025_CertificazioneValidator()
        {
            // The paired NotEmpty and Must(string.IsNullOrWhiteSpace) rules make the two cases
            // exclusive: with TipoOperazione set, a blank identifier fails the first rule, and
            // without it, any non-blank identifier fails the second.
            RuleFor(x => x.IdentificativoInvio).NotEmpty().When(x => x.TipoOperazione.HasValue);
            RuleFor(x => x.ProgressivoCertificazione).NotEmpty().When(x => x.TipoOperazione.HasValue);
            RuleFor(x => x.IdentificativoInvio).Must(string.IsNullOrWhiteSpace).When(x => x.TipoOperazione.HasValue == false);
            RuleFor(x => x.ProgressivoCertificazione).Must(string.IsNullOrWhiteSpace).When(x => x.TipoOperazione.HasValue == false);
            // FluentValidation's Length rule lets null through, so these limits only apply when a
            // value is present.
            RuleFor(x => x.IdentificativoInvio).Length(0, 17);
            RuleFor(x => x.ProgressivoCertificazione).Length(0, 6);
        }
    }

    /// <summary>
    /// One certification row inside CU_2025. Its fields are serialized individually, and it is
    /// validated by the rule set above, whose behaviour depends on TipoOperazione.
    /// </summary>
    [FluentValidation.Attributes.Validator(typeof(CU_2025_CertificazioneValidator))]
    public class CU_2025_Certificazione : BusinessObject, ICUFornitore
    {
        /// <summary>
        /// Starts with an empty Scadenze list so the row serializes and can be filled without a
        /// null check. Every decimal amount starts at 0.
        /// </summary>
        public CU_2025_Certificazione() : base()
        {
            Scadenze = new List<CUDatiScadenza>();
        }

        [YAXSerializableField]
        public Guid IdFornitore
        {
            get => _idFornitore;
            set => this.RaiseAndSetIfChanged(ref _idFornitore, value);
        }

        /// <summary>
        /// Nullable on purpose: whether it is null or not decides which of the validator's
        /// identifier rules apply to IdentificativoInvio and ProgressivoCertificazione.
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
        /// Nullable, so a missing birth date stays null instead of DateTime.MinValue. When present,
        /// it uses the same round-trip format as DataCertificazione.
        /// </summary>
        [YAXSerializableField, YAXFormat("o")]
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
        /// Nullable and independent of the int AnnoRiferimento on CU_2025. Nothing here copies one
        /// into the other.
        /// </summary>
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

        /// <summary>
        /// This is the only amount that CU_2025.GetTotaleRitenute adds up.
        /// </summary>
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

        /// <summary>
        /// Replaceable through the setter. A null assignment is accepted and stored like any other
        /// value.
        /// </summary>
        [YAXSerializableField]
        public List<CUDatiScadenza> Scadenze
        {
            get => _scadenze;
            set => this.RaiseAndSetIfChanged(ref _scadenze, value);
        }

        /// <summary>
        /// Not serialized, because it has no YAXSerializableField attribute. string.Format turns a
        /// null part into an empty string, e.g. Cognome "Rossi" with Nome null gives "Rossi "
        /// before SafeTrim is applied.
        /// </summary>
        public string Denominazione => string.Format("{0} {1}", Cognome, Nome).SafeTrim();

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

        /// <summary>
        /// Serialized like the other amounts but not counted in GetTotaleRitenute.
        /// </summary>
        [YAXSerializableField]
        public decimal SommeRestituiteAlNettoDellaRitenutaSubita
        {
            get => _sommeRestituiteAlNettoDellaRitenutaSubita;
            set => this.RaiseAndSetIfChanged(ref _sommeRestituiteAlNettoDellaRitenutaSubita, value);
        }
    }
}
