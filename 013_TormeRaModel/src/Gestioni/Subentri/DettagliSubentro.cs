/*
 * Persistent detail rows of a subentro, stored through XPO: per holder (IntestatarioSubentro) the
 * thousandths, shares, instalments, allocations and balances, plus the subentro's own instalment
 * parameters. Most amounts come in pairs, a working value and an Originale value, each kept in its
 * own column so that setting one never changes the other. SaldoSubentro instead keeps both kinds
 * as separate rows told apart by its Originale flag. Each class is tied through a [Validator]
 * attribute to a FluentValidation validator. Each validator's constructor declares no rules, so
 * every instance validates as correct.
 */
using TormeRa.Common;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using DevExpress.Xpo;
using System;
using System.Drawing;
using FluentValidation;
using FluentValidation.Attributes;

#region IntestatarioSubentro
namespace TormeRa.Model.Gestioni.Subentri {
    /// <summary>
    /// Declares no rules, so validating a holder always succeeds; any check has to be added as a
    /// RuleFor in this constructor.
    /// </summary>
    public class IntestatarioSubentroValidator : AbstractValidator<IntestatarioSubentro> {
        public IntestatarioSubentroValidator() { }
    }
}
#endregion

#region MillesimiSubentro
namespace TormeRa.Model.Gestioni.Subentri {
    /// <summary>
    /// No rules are declared, so thousandths values in any range pass validation.
    /// </summary>
    public class MillesimiSubentroValidator : AbstractValidator<MillesimiSubentro> {
        public MillesimiSubentroValidator() { }
    }

    /// <summary>
    /// Thousandths of one holder in one thousandths table, split by role into Conduzione,
    /// Proprieta, Usufrutto and NudaProprieta, each with its Originale counterpart.
    /// </summary>
    [Validator(typeof(MillesimiSubentroValidator))]
    public class MillesimiSubentro : TrackedEntity<Guid> {
        public MillesimiSubentro() : base() { }
        public MillesimiSubentro(Session session) : base(session) { }

        private IntestatarioSubentro _intestatario;
        /// <summary>
        /// XPO pairs this reference with the collection on IntestatarioSubentro that carries the
        /// same association name; renaming the name on one side only breaks the link.
        /// </summary>
        [Association("IntestatarioSubentro-MillesimiSubentro")]
        [DisplayName("Intestatario")]
        public IntestatarioSubentro Intestatario {
            get { return _intestatario; }
            set {
                SetPropertyValue<IntestatarioSubentro>(nameof(Intestatario), ref _intestatario, value);
            }
        }

        private TabellaMillesimale _tabella;
        /// <summary>
        /// Paired by name with a collection on TabellaMillesimale, so rows can be reached from the
        /// table as well as from the holder.
        /// </summary>
        [Association("TabellaMillesimale-MillesimiSubentro")]
        [DisplayName("Tabella")]
        public TabellaMillesimale Tabella {
            get { return _tabella; }
            set {
                SetPropertyValue<TabellaMillesimale>(nameof(Tabella), ref _tabella, value);
            }
        }

        /// <summary>
        /// The four role values are independent decimals; nothing here keeps them summing to a
        /// total or matching the table.
        /// </summary>
        private decimal _conduzione;
        [DisplayName("Conduzione")]
        public decimal Conduzione {
            get { return _conduzione; }
            set {
                SetPropertyValue<decimal>(nameof(Conduzione), ref _conduzione, value);
            }
        }

        private decimal _proprieta;
        [DisplayName("Proprieta")]
        public decimal Proprieta {
            get { return _proprieta; }
            set {
                SetPropertyValue<decimal>(nameof(Proprieta), ref _proprieta, value);
            }
        }

        private decimal _usufrutto;
        [DisplayName("Usufrutto")]
        public decimal Usufrutto {
            get { return _usufrutto; }
            set {
                SetPropertyValue<decimal>(nameof(Usufrutto), ref _usufrutto, value);
            }
        }

        private decimal _nudaProprieta;
        [DisplayName("NudaProprieta")]
        public decimal NudaProprieta {
            get { return _nudaProprieta; }
            set {
                SetPropertyValue<decimal>(nameof(NudaProprieta), ref _nudaProprieta, value);
            }
        }

        /// <summary>
        /// Written only through its own setter; changing Conduzione leaves it as it was, which
        /// keeps the starting figure for comparison.
        /// </summary>
        private decimal _conduzioneOriginale;
        [DisplayName("ConduzioneOriginale")]
        public decimal ConduzioneOriginale {
            get { return _conduzioneOriginale; }
            set {
                SetPropertyValue<decimal>(nameof(ConduzioneOriginale), ref _conduzioneOriginale, value);
            }
        }

        private decimal _proprietaOriginale;
        [DisplayName("ProprietaOriginale")]
        public decimal ProprietaOriginale {
            get { return _proprietaOriginale; }
            set {
                SetPropertyValue<decimal>(nameof(ProprietaOriginale), ref _proprietaOriginale, value);
            }
        }

        private decimal _usufruttoOriginale;
        [DisplayName("UsufruttoOriginale")]
        public decimal UsufruttoOriginale {
            get { return _usufruttoOriginale; }
            set {
                SetPropertyValue<decimal>(nameof(UsufruttoOriginale), ref _usufruttoOriginale, value);
            }
        }

        private decimal _nudaProprietaOriginale;
        [DisplayName("NudaProprietaOriginale")]
        public decimal NudaProprietaOriginale {
            get { return _nudaProprietaOriginale; }
            set {
                SetPropertyValue<decimal>(nameof(NudaProprietaOriginale), ref _nudaProprietaOriginale, value);
            }
        }
    }
}
#endregion

#region ParametriRataSubentro
namespace TormeRa.Model.Gestioni.Subentri {
    /// <summary>
    /// Empty like the others, so no check runs on dates or percentages.
    /// </summary>
    public class ParametriRataSubentroValidator : AbstractValidator<ParametriRataSubentro> {
        public ParametriRataSubentroValidator() { }
    }

    [Validator(typeof(ParametriRataSubentroValidator))]
    public class ParametriRataSubentro : TrackedEntity<Guid> {
        public ParametriRataSubentro() : base() { }
        public ParametriRataSubentro(Session session) : base(session) { }

        private Subentro _subentro;
        [Association("Subentro-ParametriRataSubentro")]
        [DisplayName("Subentro")]
        public Subentro Subentro {
            get { return _subentro; }
            set {
                SetPropertyValue<Subentro>(nameof(Subentro), ref _subentro, value);
            }
        }

        private DateTime _dataScadenza;
        /// <summary>
        /// The value passes through StripTimeConverter between the property and its column, on both
        /// save and load.
        /// </summary>
        [DisplayName("DataScadenza")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime DataScadenza {
            get { return _dataScadenza; }
            set {
                SetPropertyValue<DateTime>(nameof(DataScadenza), ref _dataScadenza, value);
            }
        }

        /// <summary>
        /// Plain decimal with no range or sum check here, and the validator is empty, so rows whose
        /// percentages add up to any total are accepted.
        /// </summary>
        private decimal _percentuale;
        [DisplayName("Percentuale")]
        public decimal Percentuale {
            get { return _percentuale; }
            set {
                SetPropertyValue<decimal>(nameof(Percentuale), ref _percentuale, value);
            }
        }

        /// <summary>
        /// Has no Size attribute, unlike the descriptions of RataSubentro, so XPO's default string
        /// length applies to its column.
        /// </summary>
        private string _descrizione;
        [DisplayName("Descrizione")]
        public string Descrizione {
            get { return _descrizione; }
            set {
                SetPropertyValue<string>(nameof(Descrizione), ref _descrizione, value);
            }
        }

        private string _descrizioneBreve;
        [DisplayName("DescrizioneBreve")]
        public string DescrizioneBreve {
            get { return _descrizioneBreve; }
            set {
                SetPropertyValue<string>(nameof(DescrizioneBreve), ref _descrizioneBreve, value);
            }
        }
    }
}
#endregion

#region QuotaSubentro
namespace TormeRa.Model.Gestioni.Subentri {
    /// <summary>
    /// No rules, so share values are not checked.
    /// </summary>
    public class QuotaSubentroValidator : AbstractValidator<QuotaSubentro> {
        public QuotaSubentroValidator() { }
    }

    /// <summary>
    /// Shares of one holder in one allocation table (TabellaRiparto): the four role values of
    /// MillesimiSubentro plus QuotaUnica, each mirrored by an Originale value.
    /// </summary>
    [Validator(typeof(QuotaSubentroValidator))]
    public class QuotaSubentro : TrackedEntity<Guid> {
        public QuotaSubentro() : base() { }
        public QuotaSubentro(Session session) : base(session) { }

        private IntestatarioSubentro _intestatario;
        [Association("IntestatarioSubentro-QuotaSubentro")]
        [DisplayName("Intestatario")]
        public IntestatarioSubentro Intestatario {
            get { return _intestatario; }
            set {
                SetPropertyValue<IntestatarioSubentro>(nameof(Intestatario), ref _intestatario, value);
            }
        }

        private TabellaRiparto _tabella;
        /// <summary>
        /// Associated with TabellaRiparto, whereas MillesimiSubentro links to TabellaMillesimale;
        /// the two kinds of table keep separate rows.
        /// </summary>
        [Association("TabellaRiparto-QuotaSubentro")]
        [DisplayName("Tabella")]
        public TabellaRiparto Tabella {
            get { return _tabella; }
            set {
                SetPropertyValue<TabellaRiparto>(nameof(Tabella), ref _tabella, value);
            }
        }

        private decimal _conduzione;
        [DisplayName("Conduzione")]
        public decimal Conduzione {
            get { return _conduzione; }
            set {
                SetPropertyValue<decimal>(nameof(Conduzione), ref _conduzione, value);
            }
        }

        private decimal _proprieta;
        [DisplayName("Proprieta")]
        public decimal Proprieta {
            get { return _proprieta; }
            set {
                SetPropertyValue<decimal>(nameof(Proprieta), ref _proprieta, value);
            }
        }

        private decimal _usufrutto;
        [DisplayName("Usufrutto")]
        public decimal Usufrutto {
            get { return _usufrutto; }
            set {
                SetPropertyValue<decimal>(nameof(Usufrutto), ref _usufrutto, value);
            }
        }

        private decimal _nudaProprieta;
        [DisplayName("NudaProprieta")]
        public decimal NudaProprieta {
            get { return _nudaProprieta; }
            set {
                SetPropertyValue<decimal>(nameof(NudaProprieta), ref _nudaProprieta, value);
            }
        }

        /// <summary>
        /// A fifth value beside the four role values; MillesimiSubentro has no equivalent.
        /// </summary>
        private decimal _quotaUnica;
        [DisplayName("QuotaUnica")]
        public decimal QuotaUnica {
            get { return _quotaUnica; }
            set {
                SetPropertyValue<decimal>(nameof(QuotaUnica), ref _quotaUnica, value);
            }
        }

        private decimal _conduzioneOriginale;
        [DisplayName("ConduzioneOriginale")]
        public decimal ConduzioneOriginale {
            get { return _conduzioneOriginale; }
            set {
                SetPropertyValue<decimal>(nameof(ConduzioneOriginale), ref _conduzioneOriginale, value);
            }
        }

        private decimal _proprietaOriginale;
        [DisplayName("ProprietaOriginale")]
        public decimal ProprietaOriginale {
            get { return _proprietaOriginale; }
            set {
                SetPropertyValue<decimal>(nameof(ProprietaOriginale), ref _proprietaOriginale, value);
            }
        }

        private decimal _usufruttoOriginale;
        [DisplayName("UsufruttoOriginale")]
        public decimal UsufruttoOriginale {
            get { return _usufruttoOriginale; }
            set {
                SetPropertyValue<decimal>(nameof(UsufruttoOriginale), ref _usufruttoOriginale, value);
            }
        }

        private decimal _nudaProprietaOriginale;
        [DisplayName("NudaProprietaOriginale")]
        public decimal NudaProprietaOriginale {
            get { return _nudaProprietaOriginale; }
            set {
                SetPropertyValue<decimal>(nameof(NudaProprietaOriginale), ref _nudaProprietaOriginale, value);
            }
        }

        /// <summary>
        /// Like the other Originale values, it is stored apart and changes only when set directly.
        /// </summary>
        private decimal _quotaUnicaOriginale;
        [DisplayName("QuotaUnicaOriginale")]
        public decimal QuotaUnicaOriginale {
            get { return _quotaUnicaOriginale; }
            set {
                SetPropertyValue<decimal>(nameof(QuotaUnicaOriginale), ref _quotaUnicaOriginale, value);
            }
        }
    }
}
#endregion

#region RataSubentro
namespace TormeRa.Model.Gestioni.Subentri {
    /// <summary>
    /// No rules, so amounts, dates and description lengths are not validated here; only the column
    /// sizes limit the descriptions.
    /// </summary>
    public class RataSubentroValidator : AbstractValidator<RataSubentro> {
        public RataSubentroValidator() { }
    }

    /// <summary>
    /// One instalment of a holder: amount, adjustment, payments and down payments, descriptions,
    /// due date and type, each amount and description also kept as an Originale value, plus a link
    /// to the Rata it started from.
    /// </summary>
    [Validator(typeof(RataSubentroValidator))]
    public class RataSubentro : TrackedEntity<Guid> {
       
        private IntestatarioSubentro _intestatario;
        /// <summary>
        /// Paired with a collection on IntestatarioSubentro under this association name.
        /// </summary>
        [Association("IntestatarioSubentro-RataSubentro")]
        [DisplayName("Intestatario")]
        public IntestatarioSubentro Intestatario {
            get { return _intestatario; }
            set {
                SetPropertyValue<IntestatarioSubentro>(nameof(Intestatario), ref _intestatario, value);
            }
        }

        private decimal _importoOriginale;
        [DisplayName("ImportoOriginale")]
        public decimal ImportoOriginale {
            get { return _importoOriginale; }
            set {
                SetPropertyValue<decimal>(nameof(ImportoOriginale), ref _importoOriginale, value);
            }
        }

        private decimal _conguaglioOriginale;
        [DisplayName("ConguaglioOriginale")]
        public decimal ConguaglioOriginale {
            get { return _conguaglioOriginale; }
            set {
                SetPropertyValue<decimal>(nameof(ConguaglioOriginale), ref _conguaglioOriginale, value);
            }
        }

        private decimal _versamentiOriginale;
        [DisplayName("VersamentiOriginale")]
        public decimal VersamentiOriginale {
            get { return _versamentiOriginale; }
            set {
                SetPropertyValue<decimal>(nameof(VersamentiOriginale), ref _versamentiOriginale, value);
            }
        }

        private decimal _versamentiAccontoOriginale;
        [DisplayName("VersamentiAccontoOriginale")]
        public decimal VersamentiAccontoOriginale {
            get { return _versamentiAccontoOriginale; }
            set {
                SetPropertyValue<decimal>(nameof(VersamentiAccontoOriginale), ref _versamentiAccontoOriginale, value);
            }
        }

        /// <summary>
        /// Has no working counterpart in this class: only the original rounding is stored.
        /// </summary>
        private decimal _arrotondamentoOriginale;
        [DisplayName("ArrotondamentoOriginale")]
        public decimal ArrotondamentoOriginale {
            get { return _arrotondamentoOriginale; }
            set {
                SetPropertyValue<decimal>(nameof(ArrotondamentoOriginale), ref _arrotondamentoOriginale, value);
            }
        }

        /// <summary>
        /// Working amount; together with Conguaglio it makes up TotaleRata.
        /// </summary>
        private decimal _importo;
        [DisplayName("Importo")]
        public decimal Importo {
            get { return _importo; }
            set {
                SetPropertyValue<decimal>(nameof(Importo), ref _importo, value);
            }
        }

        private decimal _conguaglio;
        [DisplayName("Conguaglio")]
        public decimal Conguaglio {
            get { return _conguaglio; }
            set {
                SetPropertyValue<decimal>(nameof(Conguaglio), ref _conguaglio, value);
            }
        }

        /// <summary>
        /// Versamenti and VersamentiAcconto are stored for the instalment but are not part of
        /// TotaleRata.
        /// </summary>
        private decimal _versamenti;
        [DisplayName("Versamenti")]
        public decimal Versamenti {
            get { return _versamenti; }
            set {
                SetPropertyValue<decimal>(nameof(Versamenti), ref _versamenti, value);
            }
        }

        private decimal _versamentiAcconto;
        [DisplayName("VersamentiAcconto")]
        public decimal VersamentiAcconto {
            get { return _versamentiAcconto; }
            set {
                SetPropertyValue<decimal>(nameof(VersamentiAcconto), ref _versamentiAcconto, value);
            }
        }

        private string _descrizioneOriginale;
        /// <summary>
        /// Column sized for 400 characters, the same as Descrizione.
        /// </summary>
        [Size(400)]
        [DisplayName("DescrizioneOriginale")]
        public string DescrizioneOriginale {
            get { return _descrizioneOriginale; }
            set {
                SetPropertyValue<string>(nameof(DescrizioneOriginale), ref _descrizioneOriginale, value);
            }
        }

        private string _descrizione;
        [Size(400)]
        [DisplayName("Descrizione")]
        public string Descrizione {
            get { return _descrizione; }
            set {
                SetPropertyValue<string>(nameof(Descrizione), ref _descrizione, value);
            }
        }

        private string _descrizioneBreveOriginale;
        /// <summary>
        /// Column sized for 25 characters, the same as DescrizioneBreve.
        /// </summary>
        [Size(25)]
        [DisplayName("DescrizioneBreveOriginale")]
        public string DescrizioneBreveOriginale {
            get { return _descrizioneBreveOriginale; }
            set {
                SetPropertyValue<string>(nameof(DescrizioneBreveOriginale), ref _descrizioneBreveOriginale, value);
            }
        }

        private string _descrizioneBreve;
        [Size(25)]
        [DisplayName("DescrizioneBreve")]
        public string DescrizioneBreve {
            get { return _descrizioneBreve; }
            set {
                SetPropertyValue<string>(nameof(DescrizioneBreve), ref _descrizioneBreve, value);
            }
        }

        private DateTime _dataScadenza;
        /// <summary>
        /// Converted through StripTimeConverter like ParametriRataSubentro.DataScadenza.
        /// </summary>
        [DisplayName("DataScadenza")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime DataScadenza {
            get { return _dataScadenza; }
            set {
                SetPropertyValue<DateTime>(nameof(DataScadenza), ref _dataScadenza, value);
            }
        }

        private TipoRataSubentro _tipoRata;
        [DisplayName("TipoRata")]
        public TipoRataSubentro TipoRata {
            get { return _tipoRata; }
            set {
                SetPropertyValue<TipoRataSubentro>(nameof(TipoRata), ref _tipoRata, value);
            }
        }

        private Rate.Rata _rataOriginale;
        /// <summary>
        /// Rate.Rata is found by looking up through the enclosing namespaces; the association name
        /// pairs it with a collection on Rata.
        /// </summary>
        [Association("Rata-RataSubentro")]
        [DisplayName("RataOriginale")]
        public Rate.Rata RataOriginale {
            get { return _rataOriginale; }
            set {
                SetPropertyValue<Rate.Rata>(nameof(RataOriginale), ref _rataOriginale, value);
            }
        }

        private int _numeroRataPreventivo;
        /// <summary>
        /// Stored without a DisplayName, unlike the other properties of this class.
        /// </summary>
        public int NumeroRataPreventivo {
            get { return _numeroRataPreventivo; }
            set {
                SetPropertyValue<int>(nameof(NumeroRataPreventivo), ref _numeroRataPreventivo, value);
            }
        }

        /// <summary>
        /// Has no setter, so XPO does not store it; it sums the working amount and adjustment, e.g.
        /// Importo 120 and Conguaglio -20 give 100.
        /// </summary>
        public decimal TotaleRata {
            get { return (Importo + Conguaglio); }
        }

        /// <summary>
        /// Same sum over the Originale values, e.g. 150 and 0 give 150, so it can differ from
        /// TotaleRata after edits.
        /// </summary>
        public decimal TotaleRataOriginale {
            get { return (ImportoOriginale + ConguaglioOriginale); }
        }

        /// <summary>
        /// The parameterless constructor is for XPO's default session; the Session one binds the
        /// row to a given session or unit of work.
        /// </summary>
        public RataSubentro() : base() { }
        public RataSubentro(Session session) : base(session) { }
    }
}
#endregion

#region RipartizioneSubentro
namespace TormeRa.Model.Gestioni.Subentri {
    /// <summary>
    /// No rules, so a row with neither account, or with both accounts, is accepted.
    /// </summary>
    public class RipartizioneSubentroValidator : AbstractValidator<RipartizioneSubentro> {
        public RipartizioneSubentroValidator() { }
    }

    /// <summary>
    /// Allocation of an account's amount and thousandths to one holder, linked to a budget account
    /// (ContoPreventivo) or a final-account entry (ContoConsuntivo), each value with its Originale
    /// pair.
    /// </summary>
    [Validator(typeof(RipartizioneSubentroValidator))]
    public class RipartizioneSubentro : TrackedEntity<Guid> {

        private IntestatarioSubentro _intestatairo;
        /// <summary>
        /// The name stands as written; XPO maps the column by member name, so renaming it changes
        /// the stored column.
        /// </summary>
        [Association("IntestatarioSubentro-RipartizioneSubentro")]
        [DisplayName("Intestatairo")]
        public IntestatarioSubentro Intestatairo {
            get { return _intestatairo; }
            set {
                SetPropertyValue<IntestatarioSubentro>(nameof(Intestatairo), ref _intestatairo, value);
            }
        }

        /// <summary>
        /// ContoPreventivo and ContoConsuntivo are separate associations; both can be set at once,
        /// and Conto then reads the ContoPreventivo side.
        /// </summary>
        private ContoPreventivo _contoPreventivo;
        [Association("ContoPreventivo-RipartizioneSubentro")]
        [DisplayName("ContoPreventivo")]
        public ContoPreventivo ContoPreventivo {
            get { return _contoPreventivo; }
            set {
                SetPropertyValue<ContoPreventivo>(nameof(ContoPreventivo), ref _contoPreventivo, value);
            }
        }

        private ContoConsuntivo _contoConsuntivo;
        [Association("ContoConsuntivo-RipartizioneSubentro")]
        [DisplayName("ContoConsuntivo")]
        public ContoConsuntivo ContoConsuntivo {
            get { return _contoConsuntivo; }
            set {
                SetPropertyValue<ContoConsuntivo>(nameof(ContoConsuntivo), ref _contoConsuntivo, value);
            }
        }

        private decimal _importoOriginale;
        [DisplayName("ImportoOriginale")]
        public decimal ImportoOriginale {
            get { return _importoOriginale; }
            set {
                SetPropertyValue<decimal>(nameof(ImportoOriginale), ref _importoOriginale, value);
            }
        }

        private decimal _importo;
        [DisplayName("Importo")]
        public decimal Importo {
            get { return _importo; }
            set {
                SetPropertyValue<decimal>(nameof(Importo), ref _importo, value);
            }
        }

        /// <summary>
        /// Kept beside Millesimi in the same way ImportoOriginale is kept beside Importo.
        /// </summary>
        private decimal _millesimiOriginale;
        [DisplayName("MillesimiOriginale")]
        public decimal MillesimiOriginale {
            get { return _millesimiOriginale; }
            set {
                SetPropertyValue<decimal>(nameof(MillesimiOriginale), ref _millesimiOriginale, value);
            }
        }

        private decimal _millesimi;
        [DisplayName("Millesimi")]
        public decimal Millesimi {
            get { return _millesimi; }
            set {
                SetPropertyValue<decimal>(nameof(Millesimi), ref _millesimi, value);
            }
        }

        private bool _suddivisionePersonalizzata;
        /// <summary>
        /// Uses the System.ComponentModel attribute written out in full, unlike most properties
        /// here.
        /// </summary>
        [System.ComponentModel.DisplayName("SuddivisionePersonalizzata")]
        public bool SuddivisionePersonalizzata {
            get { return _suddivisionePersonalizzata; }
            set {
                SetPropertyValue<bool>(nameof(SuddivisionePersonalizzata), ref _suddivisionePersonalizzata, value);
            }
        }

        private Guid? _idRiferimento;
        /// <summary>
        /// A bare nullable Guid rather than an association, so XPO keeps no reference link for it;
        /// null means unset.
        /// </summary>
        public Guid? IdRiferimento {
            get { return _idRiferimento; }
            set {
                SetPropertyValue<Guid?>(nameof(IdRiferimento), ref _idRiferimento, value);
            }
        }

        /// <summary>
        /// Read-only: with a ContoPreventivo set it returns that account's Conto even if
        /// ContoConsuntivo is also set, falls back to ContoConsuntivo's Conto, and is null when
        /// neither is set.
        /// </summary>
        public TormeRa.Model.Gestioni.PianoDeiConti.Conto Conto {
            get {
                if (ContoPreventivo != null) return ContoPreventivo.Conto;
                if (ContoConsuntivo != null) return ContoConsuntivo.Conto;
                return null;
            }
        }

        public RipartizioneSubentro() : base() { }
        public RipartizioneSubentro(Session session) : base(session) { }
    }
}
#endregion

#region SaldoSubentro
namespace TormeRa.Model.Gestioni.Subentri {
    /// <summary>
    /// No rules, so balances of any type and amount pass.
    /// </summary>
    public class SaldoSubentroValidator : AbstractValidator<SaldoSubentro> {
        public SaldoSubentroValidator() { }
    }

    /// <summary>
    /// One balance of a holder for a management, exposed through ISaldo; instead of paired fields,
    /// the Originale flag marks whether a row is the original balance or the working one.
    /// </summary>
    [Validator(typeof(SaldoSubentroValidator))]
    public class SaldoSubentro : TrackedEntity<Guid>, TormeRa.Model.Gestioni.PreventiviConsuntivi.ISaldo {

        private IntestatarioSubentro _intestatario;
        [Association("IntestatarioSubentro-SaldoSubentro")]
        [DisplayName("Intestatario")]
        public IntestatarioSubentro Intestatario {
            get { return _intestatario; }
            set {
                SetPropertyValue<IntestatarioSubentro>(nameof(Intestatario), ref _intestatario, value);
            }
        }

        /// <summary>
        /// Separates original rows from working rows, so readers must filter on it to avoid
        /// counting a balance twice.
        /// </summary>
        private bool _originale;
        [DisplayName("Originale")]
        public bool Originale {
            get { return _originale; }
            set {
                SetPropertyValue<bool>(nameof(Originale), ref _originale, value);
            }
        }

        /// <summary>
        /// Type of the balance, taken from the holders' TipoSaldo enumeration.
        /// </summary>
        private TormeRa.Model.Gestioni.Intestatari.TipoSaldo _tipoSaldo;
        [DisplayName("TipoSaldo")]
        public TormeRa.Model.Gestioni.Intestatari.TipoSaldo TipoSaldo {
            get { return _tipoSaldo; }
            set {
                SetPropertyValue<TormeRa.Model.Gestioni.Intestatari.TipoSaldo>(nameof(TipoSaldo), ref _tipoSaldo, value);
            }
        }

        private decimal _importo;
        [DisplayName("Importo")]
        public decimal Importo {
            get { return _importo; }
            set {
                SetPropertyValue<decimal>(nameof(Importo), ref _importo, value);
            }
        }

        private Gestione _gestione;
        /// <summary>
        /// Paired by name with a collection on Gestione, so a management can list the subentro
        /// balances tied to it.
        /// </summary>
        [Association("Gestione-SaldoSubentro")]
        [DisplayName("Gestione")]
        public Gestione Gestione {
            get { return _gestione; }
            set {
                SetPropertyValue<Gestione>(nameof(Gestione), ref _gestione, value);
            }
        }

        /// <summary>
        /// Stored flag with no logic attached here; it is saved only as set by callers.
        /// </summary>
        private bool _isTrasferimento;
        [System.ComponentModel.DisplayName("IsTrasferimento")]
        public bool IsTrasferimento {
            get { return _isTrasferimento; }
            set { SetPropertyValue<bool>(nameof(IsTrasferimento), ref _isTrasferimento, value); }
        }

        /// <summary>
        /// Constructors for XPO, with and without an explicit session.
        /// </summary>
        public SaldoSubentro() : base() { }
        public SaldoSubentro(Session session) : base(session) { }
    }
}
#endregion
