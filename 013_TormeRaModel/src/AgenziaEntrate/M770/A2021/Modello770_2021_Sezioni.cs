/*
 * Defines persistent XPO entities for sections of the 2021 770 form: the administrator, the
 * condominium with its aggregated tax address, the SX summary and the ST payment rows linked to a
 * Modello770_2021. Every stored property wraps a private field and writes through SetPropertyValue
 * so the Session sees the change. Each entity is tied to a FluentValidation validator through its
 * Validator attribute. The using alias makes plain DisplayName mean System.ComponentModel's
 * attribute, so the XPO attribute of the same name is written with its full namespace.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.AgenziaEntrate.M770.A2021
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
    using System.Linq;
    using TormeRa.Common;
    using TormeRa.Model.Fatture;
    using FluentValidation.Attributes;

    /// <summary>
    /// The validator attribute links this class to its FluentValidation rules, which are looked up
    /// by type.
    /// </summary>
    [Validator(typeof(Modello770_2021_AmministratoreValidator))]
    public class Modello770_2021_Amministratore : TrackedEntity<Guid>
    {
        /// <summary>
        /// These are backing fields for the persistent properties; assign them only through the
        /// setters, since a direct write skips change tracking and the new value may not be saved.
        /// </summary>
        private string _codiceFiscale;
        private string _codiceCarica;
        private DateTime? _dataAperturaFallimento;
        private DateTime? _dataCarica;
        private string _cognome;
        private string _nome;
        private string _sesso;
        private DateTime? _dataNascita;
        private string _comuneNascita;
        private string _provinciaNascita;
        private string _codiceFiscaleEnte;

        /// <summary>
        /// The parameterless constructor leaves XPO to use its default session.
        /// </summary>
        public Modello770_2021_Amministratore()
        {
        }

        /// <summary>
        /// Objects meant to be saved together should be created in the same Session as their owner.
        /// </summary>
        public Modello770_2021_Amministratore(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Size sets the database column length, here 16 characters. Longer values may fail or be
        /// truncated when saved.
        /// </summary>
        [Size(16)]
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale
        {
            get
            {
                return _codiceFiscale;
            }

            set
            {
                // SetPropertyValue stores the value and raises the change notification, which
                // marks the object modified in its Session; assigning an equal value changes
                // nothing.
                SetPropertyValue(nameof(CodiceFiscale), ref _codiceFiscale, value);
            }
        }

        /// <summary>
        /// Column limited to 2 characters.
        /// </summary>
        [Size(2)]
        [DisplayName("CodiceCarica")]
        public string CodiceCarica
        {
            get
            {
                return _codiceCarica;
            }

            set
            {
                SetPropertyValue(nameof(CodiceCarica), ref _codiceCarica, value);
            }
        }

        /// <summary>
        /// Nullable, like the other dates here: null means no date was entered, while a default
        /// DateTime would be a real date in year 1.
        /// </summary>
        [DisplayName("DataAperturaFallimento")]
        public DateTime? DataAperturaFallimento
        {
            get
            {
                return _dataAperturaFallimento;
            }

            set
            {
                SetPropertyValue(nameof(DataAperturaFallimento), ref _dataAperturaFallimento, value);
            }
        }

        [DisplayName("DataCarica")]
        public DateTime? DataCarica
        {
            get
            {
                return _dataCarica;
            }

            set
            {
                SetPropertyValue(nameof(DataCarica), ref _dataCarica, value);
            }
        }

        /// <summary>
        /// Limited to 120 characters, like Nome and ComuneNascita.
        /// </summary>
        [Size(120)]
        [DisplayName("Cognome")]
        public string Cognome
        {
            get
            {
                return _cognome;
            }

            set
            {
                SetPropertyValue(nameof(Cognome), ref _cognome, value);
            }
        }

        [Size(120)]
        [DisplayName("Nome")]
        public string Nome
        {
            get
            {
                return _nome;
            }

            set
            {
                SetPropertyValue(nameof(Nome), ref _nome, value);
            }
        }

        /// <summary>
        /// Column limited to 1 character.
        /// </summary>
        [Size(1)]
        [DisplayName("Sesso")]
        public string Sesso
        {
            get
            {
                return _sesso;
            }

            set
            {
                SetPropertyValue(nameof(Sesso), ref _sesso, value);
            }
        }

        [DisplayName("DataNascita")]
        public DateTime? DataNascita
        {
            get
            {
                return _dataNascita;
            }

            set
            {
                SetPropertyValue(nameof(DataNascita), ref _dataNascita, value);
            }
        }

        [Size(120)]
        [DisplayName("ComuneNascita")]
        public string ComuneNascita
        {
            get
            {
                return _comuneNascita;
            }

            set
            {
                SetPropertyValue(nameof(ComuneNascita), ref _comuneNascita, value);
            }
        }

        /// <summary>
        /// Column limited to 2 characters.
        /// </summary>
        [Size(2)]
        [DisplayName("ProvinciaNascita")]
        public string ProvinciaNascita
        {
            get
            {
                return _provinciaNascita;
            }

            set
            {
                SetPropertyValue(nameof(ProvinciaNascita), ref _provinciaNascita, value);
            }
        }

        /// <summary>
        /// Column limited to 11 characters.
        /// </summary>
        [Size(11)]
        [DisplayName("CodiceFiscaleEnte")]
        public string CodiceFiscaleEnte
        {
            get
            {
                return _codiceFiscaleEnte;
            }

            set
            {
                SetPropertyValue(nameof(CodiceFiscaleEnte), ref _codiceFiscaleEnte, value);
            }
        }
    }

    /// <summary>
    /// This declares no rules, so validating a condominium always passes.
    /// </summary>
    public class Modello770_2021_CondominioValidator : FluentValidation.AbstractValidator<Modello770_2021_Condominio>
    {
        public Modello770_2021_CondominioValidator()
        {
        }
    }

    [Validator(typeof(Modello770_2021_CondominioValidator))]
    public class Modello770_2021_Condominio : TrackedEntity<Guid>
    {
        private string _codiceFiscale;
        private string _denominazione;
        private string _codiceAttivita;
        private string _stato;
        private string _naturaGiuridica;
        private string _situazione;
        /// <summary>
        /// Holds the tax address created in AfterConstruction; for a loaded condominium XPO fills
        /// it from the database instead.
        /// </summary>
        private Modello770_2021_CondominioDomicilioFiscale _notificaAtti;

        public Modello770_2021_Condominio()
        {
        }

        public Modello770_2021_Condominio(Session session)
            : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // This runs only for newly created objects, so a loaded condominium keeps its
            // persisted tax address. The address is created in the same Session as its owner, so
            // both are saved together.
            NotificaAtti = new Modello770_2021_CondominioDomicilioFiscale(Session);
        }

        /// <summary>
        /// Without a Size attribute, these strings get XPO's default column length.
        /// </summary>
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale
        {
            get
            {
                return _codiceFiscale;
            }

            set
            {
                SetPropertyValue(nameof(CodiceFiscale), ref _codiceFiscale, value);
            }
        }

        [DisplayName("Denominazione")]
        public string Denominazione
        {
            get
            {
                return _denominazione;
            }

            set
            {
                SetPropertyValue(nameof(Denominazione), ref _denominazione, value);
            }
        }

        [DisplayName("CodiceAttivita")]
        public string CodiceAttivita
        {
            get
            {
                return _codiceAttivita;
            }

            set
            {
                SetPropertyValue(nameof(CodiceAttivita), ref _codiceAttivita, value);
            }
        }

        [DisplayName("Stato")]
        public string Stato
        {
            get
            {
                return _stato;
            }

            set
            {
                SetPropertyValue(nameof(Stato), ref _stato, value);
            }
        }

        [DisplayName("NaturaGiuridica")]
        public string NaturaGiuridica
        {
            get
            {
                return _naturaGiuridica;
            }

            set
            {
                SetPropertyValue(nameof(NaturaGiuridica), ref _naturaGiuridica, value);
            }
        }

        [DisplayName("Situazione")]
        public string Situazione
        {
            get
            {
                return _situazione;
            }

            set
            {
                SetPropertyValue(nameof(Situazione), ref _situazione, value);
            }
        }

        /// <summary>
        /// Aggregated: the tax address is saved and deleted together with the condominium.
        /// </summary>
        [Aggregated]
        [DisplayName("NotificaAtti")]
        public Modello770_2021_CondominioDomicilioFiscale NotificaAtti
        {
            get
            {
                return _notificaAtti;
            }

            set
            {
                SetPropertyValue(nameof(NotificaAtti), ref _notificaAtti, value);
            }
        }
    }

    /// <summary>
    /// This declares no rules, so validating a tax address always passes.
    /// </summary>
    public class Modello770_2021_CondominioDomicilioFiscaleValidator : FluentValidation.AbstractValidator<Modello770_2021_CondominioDomicilioFiscale>
    {
        public Modello770_2021_CondominioDomicilioFiscaleValidator()
        {
        }
    }

    [Validator(typeof(Modello770_2021_CondominioDomicilioFiscaleValidator))]
    public class Modello770_2021_CondominioDomicilioFiscale : TrackedEntity<Guid>
    {
        /// <summary>
        /// All fields are strings with no Size attribute, so each column takes XPO's default
        /// length.
        /// </summary>
        private string _codiceFiscale;
        private string _cognome;
        private string _nome;
        private string _comune;
        private string _provincia;
        private string _codiceComune;
        private string _cap;
        private string _tipologia;
        private string _indirizzo;
        private string _numeroCivico;
        private string _frazione;

        public Modello770_2021_CondominioDomicilioFiscale()
        {
        }

        public Modello770_2021_CondominioDomicilioFiscale(Session session)
            : base(session)
        {
        }

        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale
        {
            get
            {
                return _codiceFiscale;
            }

            set
            {
                SetPropertyValue(nameof(CodiceFiscale), ref _codiceFiscale, value);
            }
        }

        [DisplayName("Cognome")]
        public string Cognome
        {
            get
            {
                return _cognome;
            }

            set
            {
                SetPropertyValue(nameof(Cognome), ref _cognome, value);
            }
        }

        [DisplayName("Nome")]
        public string Nome
        {
            get
            {
                return _nome;
            }

            set
            {
                SetPropertyValue(nameof(Nome), ref _nome, value);
            }
        }

        [DisplayName("Comune")]
        public string Comune
        {
            get
            {
                return _comune;
            }

            set
            {
                SetPropertyValue(nameof(Comune), ref _comune, value);
            }
        }

        [DisplayName("Provincia")]
        public string Provincia
        {
            get
            {
                return _provincia;
            }

            set
            {
                SetPropertyValue(nameof(Provincia), ref _provincia, value);
            }
        }

        [DisplayName("CodiceComune")]
        public string CodiceComune
        {
            get
            {
                return _codiceComune;
            }

            set
            {
                SetPropertyValue(nameof(CodiceComune), ref _codiceComune, value);
            }
        }

        [DisplayName("Cap")]
        public string Cap
        {
            get
            {
                return _cap;
            }

            set
            {
                SetPropertyValue(nameof(Cap), ref _cap, value);
            }
        }

        /// <summary>
        /// The lowercase name is used by nameof and by DisplayName, and XPO derives the column name
        /// from the property name, so renaming it also renames the column.
        /// </summary>
        [DisplayName("tipologia")]
        public string tipologia
        {
            get
            {
                return _tipologia;
            }

            set
            {
                SetPropertyValue(nameof(tipologia), ref _tipologia, value);
            }
        }

        [DisplayName("Indirizzo")]
        public string Indirizzo
        {
            get
            {
                return _indirizzo;
            }

            set
            {
                SetPropertyValue(nameof(Indirizzo), ref _indirizzo, value);
            }
        }

        [DisplayName("NumeroCivico")]
        public string NumeroCivico
        {
            get
            {
                return _numeroCivico;
            }

            set
            {
                SetPropertyValue(nameof(NumeroCivico), ref _numeroCivico, value);
            }
        }

        [DisplayName("Frazione")]
        public string Frazione
        {
            get
            {
                return _frazione;
            }

            set
            {
                SetPropertyValue(nameof(Frazione), ref _frazione, value);
            }
        }
    }

    /// <summary>
    /// This declares no rules, so validating the summary section always passes.
    /// </summary>
    public class Modello770_2021_ProspettoSXValidator : FluentValidation.AbstractValidator<Modello770_2021_ProspettoSX>
    {
        public Modello770_2021_ProspettoSXValidator()
        {
        }
    }

    [Validator(typeof(Modello770_2021_ProspettoSXValidator))]
    public class Modello770_2021_ProspettoSX : TrackedEntity<Guid>
    {
        /// <summary>
        /// All decimals start at 0, so a new section reports Compilato as false until one listed
        /// field reaches at least 1 in absolute value.
        /// </summary>
        private decimal _sX1_1;
        private decimal _sX1_2;
        private decimal _sX1_3;
        private decimal _sX1_5;
        private decimal _sX4_1;
        private decimal _sX4_2;
        private decimal _sX4_3;
        private decimal _sX4_4;
        private decimal _sX4_5;
        private decimal _sX4_6;
        private decimal _sX4_7;
        private decimal _sX33_Credito;

        public Modello770_2021_ProspettoSX()
        {
        }

        public Modello770_2021_ProspettoSX(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Each SX amount is a plain decimal with no sign or range check; negative values are
        /// stored and count in both Compilato and TotaleCampiSX1.
        /// </summary>
        [DisplayName("SX1_1")]
        public decimal SX1_1
        {
            get
            {
                return _sX1_1;
            }

            set
            {
                SetPropertyValue(nameof(SX1_1), ref _sX1_1, value);
            }
        }

        [DisplayName("SX1_2")]
        public decimal SX1_2
        {
            get
            {
                return _sX1_2;
            }

            set
            {
                SetPropertyValue(nameof(SX1_2), ref _sX1_2, value);
            }
        }

        [DisplayName("SX1_3")]
        public decimal SX1_3
        {
            get
            {
                return _sX1_3;
            }

            set
            {
                SetPropertyValue(nameof(SX1_3), ref _sX1_3, value);
            }
        }

        [DisplayName("SX1_5")]
        public decimal SX1_5
        {
            get
            {
                return _sX1_5;
            }

            set
            {
                SetPropertyValue(nameof(SX1_5), ref _sX1_5, value);
            }
        }

        /// <summary>
        /// The SX4 fields count only toward Compilato; TotaleCampiSX1 ignores them.
        /// </summary>
        [DisplayName("SX4_1")]
        public decimal SX4_1
        {
            get
            {
                return _sX4_1;
            }

            set
            {
                SetPropertyValue(nameof(SX4_1), ref _sX4_1, value);
            }
        }

        [DisplayName("SX4_2")]
        public decimal SX4_2
        {
            get
            {
                return _sX4_2;
            }

            set
            {
                SetPropertyValue(nameof(SX4_2), ref _sX4_2, value);
            }
        }

        [DisplayName("SX4_3")]
        public decimal SX4_3
        {
            get
            {
                return _sX4_3;
            }

            set
            {
                SetPropertyValue(nameof(SX4_3), ref _sX4_3, value);
            }
        }

        [DisplayName("SX4_4")]
        public decimal SX4_4
        {
            get
            {
                return _sX4_4;
            }

            set
            {
                SetPropertyValue(nameof(SX4_4), ref _sX4_4, value);
            }
        }

        [DisplayName("SX4_5")]
        public decimal SX4_5
        {
            get
            {
                return _sX4_5;
            }

            set
            {
                SetPropertyValue(nameof(SX4_5), ref _sX4_5, value);
            }
        }

        [DisplayName("SX4_6")]
        public decimal SX4_6
        {
            get
            {
                return _sX4_6;
            }

            set
            {
                SetPropertyValue(nameof(SX4_6), ref _sX4_6, value);
            }
        }

        [DisplayName("SX4_7")]
        public decimal SX4_7
        {
            get
            {
                return _sX4_7;
            }

            set
            {
                SetPropertyValue(nameof(SX4_7), ref _sX4_7, value);
            }
        }

        /// <summary>
        /// SX33_Credito is listed in Compilato but not in TotaleCampiSX1.
        /// </summary>
        [DisplayName("SX33_Credito")]
        public decimal SX33_Credito
        {
            get
            {
                return _sX33_Credito;
            }

            set
            {
                SetPropertyValue(nameof(SX33_Credito), ref _sX33_Credito, value);
            }
        }

        /// <summary>
        /// Getter-only and computed on each read from the current field values, so it always
        /// reflects the latest edits and is not stored.
        /// </summary>
        public bool Compilato
        {
            get
            {
                // Compilato is true as soon as one listed field has a whole-unit part other than
                // zero. Only the fields passed here are considered.
                return CompilatoAny(
                    SX1_1,
                    SX1_2,
                    SX1_3,
                    SX1_5,
                    SX33_Credito,
                    SX4_1,
                    SX4_2,
                    SX4_3,
                    SX4_4,
                    SX4_5,
                    SX4_6,
                    SX4_7);
            }
        }

        public decimal TotaleCampiSX1
        {
            get
            {
                // This is the sum of the first three SX1 fields minus SX1_5. Example: 100 + 50 + 0
                // - 30 = 120. The result can go below zero.
                return SX1_1 + SX1_2 + SX1_3 - SX1_5;
            }
        }

        private bool CompilatoAny(params decimal[] values)
        {
            // Math.Truncate drops the fraction, so any value strictly between -1 and 1 counts as
            // not filled. Example: 0.75 and -0.40 both truncate to 0, while 1.20 truncates to 1
            // and counts as filled.
            return values.Any(x => Math.Truncate(x) != 0);
        }
    }

    /// <summary>
    /// This declares no rules, so validating a payment row always passes.
    /// </summary>
    public class Modello770_2021_RighaSTValidator : FluentValidation.AbstractValidator<Modello770_2021_RighaST>
    {
        public Modello770_2021_RighaSTValidator()
        {
        }
    }

    [Validator(typeof(Modello770_2021_RighaSTValidator))]
    public class Modello770_2021_RighaST : TrackedEntity<Guid>
    {
        /// <summary>
        /// Anno and Mese are plain ints and start at 0 on a new row.
        /// </summary>
        private Modello770_2021 _modello;
        private int _anno;
        private int _mese;
        private decimal _ritenuteOperate;
        private decimal _creditiScomputo;
        private decimal _importoVersato;
        private decimal _interessi;
        private bool _ravvedimento;
        private string _note;
        /// <summary>
        /// The list is created once per instance. The field is readonly, so the reference never
        /// changes, and callers add to or clear this same list.
        /// </summary>
        private readonly List<ScadenzaFattura> _scadenzeConteggaite = new List<ScadenzaFattura>();
        private string _codiceTributo;
        /// <summary>
        /// Nullable, so a row can exist without a payment date.
        /// </summary>
        private DateTime? _dataVersamento;

        public Modello770_2021_RighaST()
        {
        }

        public Modello770_2021_RighaST(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// This is the row end of the one-to-many link. The association name must match the one on
        /// the collection side exactly, or XPO cannot pair them.
        /// </summary>
        [Association("Modello770_2021-Modello770_2021_RighaST")]
        [DevExpress.Xpo.DisplayName("Modello")]
        public Modello770_2021 Modello
        {
            get
            {
                return _modello;
            }

            set
            {
                // Setting Modello also updates the owning model's collection through the
                // association, and setting it to null removes the row from that collection.
                SetPropertyValue(nameof(Modello), ref _modello, value);
            }
        }

        [DisplayName("Anno")]
        public int Anno
        {
            get
            {
                return _anno;
            }

            set
            {
                SetPropertyValue(nameof(Anno), ref _anno, value);
            }
        }

        /// <summary>
        /// Plain int with no range check in this class. Values outside 1–12 are stored as given.
        /// </summary>
        [DisplayName("Mese")]
        public int Mese
        {
            get
            {
                return _mese;
            }

            set
            {
                SetPropertyValue(nameof(Mese), ref _mese, value);
            }
        }

        /// <summary>
        /// The amounts are stored as given; nothing in this class derives ImportoVersato from
        /// RitenuteOperate, CreditiScomputo or Interessi.
        /// </summary>
        [DisplayName("RitenuteOperate")]
        public decimal RitenuteOperate
        {
            get
            {
                return _ritenuteOperate;
            }

            set
            {
                SetPropertyValue(nameof(RitenuteOperate), ref _ritenuteOperate, value);
            }
        }

        [DisplayName("CreditiScomputo")]
        public decimal CreditiScomputo
        {
            get
            {
                return _creditiScomputo;
            }

            set
            {
                SetPropertyValue(nameof(CreditiScomputo), ref _creditiScomputo, value);
            }
        }

        [DisplayName("ImportoVersato")]
        public decimal ImportoVersato
        {
            get
            {
                return _importoVersato;
            }

            set
            {
                SetPropertyValue(nameof(ImportoVersato), ref _importoVersato, value);
            }
        }

        [DisplayName("Interessi")]
        public decimal Interessi
        {
            get
            {
                return _interessi;
            }

            set
            {
                SetPropertyValue(nameof(Interessi), ref _interessi, value);
            }
        }

        /// <summary>
        /// Starts as false on a new row.
        /// </summary>
        [DisplayName("Ravvedimento")]
        public bool Ravvedimento
        {
            get
            {
                return _ravvedimento;
            }

            set
            {
                SetPropertyValue(nameof(Ravvedimento), ref _ravvedimento, value);
            }
        }

        [DisplayName("Note")]
        public string Note
        {
            get
            {
                return _note;
            }

            set
            {
                SetPropertyValue(nameof(Note), ref _note, value);
            }
        }

        [DisplayName("CodiceTributo")]
        public string CodiceTributo
        {
            get
            {
                return _codiceTributo;
            }

            set
            {
                SetPropertyValue(nameof(CodiceTributo), ref _codiceTributo, value);
            }
        }

        [DisplayName("DataVersamento")]
        public DateTime? DataVersamento
        {
            get
            {
                return _dataVersamento;
            }

            set
            {
                SetPropertyValue(nameof(DataVersamento), ref _dataVersamento, value);
            }
        }

        /// <summary>
        /// Getter only: this returns the live list, not a copy, so changes made by callers are
        /// visible on the row.
        /// </summary>
        public List<ScadenzaFattura> ScadenzeConteggiate
        {
            // There is no setter and no XPO mapping attribute, and the field initializer builds a
            // fresh list, so a row loaded from the database starts with an empty list.
            get
            {
                return _scadenzeConteggaite;
            }
        }
    }
}
