/*
 * Defines an instalment plan for one person in one Condominio, plus the FluentValidation rules the
 * plan must pass. The plan owns its RataDilazione rows, which are each checked by
 * RataDilazioneValidator and deleted together with the plan. Linked Rata and Versamento records
 * are only referenced, not owned. New plans get defaults in AfterConstruction that meet the
 * validator's minimums, and deleting a plan first passes its linked rates to RimuoviRelazione. The
 * total and the emitted-rate count are recomputed from the collections on every read.
 */
using DevExpress.Xpo;
using FluentValidation;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;

namespace TormeRa.Model.Gestioni.Rate.Dilazione;

public class DilazioneRateCondominoValidator : AbstractValidator<DilazioneRateCondomino>
{
    public DilazioneRateCondominoValidator()
    {
        RuleFor(x => x.Condominio)
            .NotNull();

        RuleFor(x => x.Soggetto)
            .NotNull();

        // The bounds match the Size(400) column, so a valid description always fits.
        RuleFor(x => x.Descrizione)
            .Length(1, 400);

        // Both dates must be on or after SqlServerConstants.MinSqlDate.
        RuleFor(x => x.DataRiferimento)
            .GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);

        RuleFor(x => x.DataPrimaRata)
            .GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);

        // Requires at least one rate and an interval of at least one day; the AfterConstruction
        // defaults of 6 and 30 pass.
        RuleFor(x => x.NumeroRatePiano)
            .GreaterThanOrEqualTo(1);

        RuleFor(x => x.IntevalloGiorniRate)
            .GreaterThanOrEqualTo(1);

        // Each owned rate is checked with RataDilazioneValidator, so a single invalid rate fails
        // the whole plan.
        RuleForEach(x => x.RateDilazione)
            .SetValidator(new RataDilazioneValidator());
    }
}

[FluentValidation.Attributes.ValidatorAttribute(typeof(DilazioneRateCondominoValidator))]
public class DilazioneRateCondomino : TrackedEntity<System.Guid>
{
    private StatoDilazione _stato;
    public StatoDilazione Stato
    {
        get { return _stato; }
        set { SetPropertyValue(nameof(Stato), ref _stato, value); }
    }

    private Condominio _condominio;
    [Association("Condominio-DilazioneRateCondomino")]
    public Condominio Condominio
    {
        get { return _condominio; }
        set { SetPropertyValue(nameof(Condominio), ref _condominio, value); }
    }

    private Soggetto _soggetto;
    [Association("Soggetto-DilazioneRateCondomino")]
    public Soggetto Soggetto
    {
        get { return _soggetto; }
        set { SetPropertyValue(nameof(Soggetto), ref _soggetto, value); }
    }

    private string _descrizione;
    [Size(400)]
    public string Descrizione
    {
        get { return _descrizione; }
        set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
    }

    private string _note;
    [Size(SizeAttribute.Unlimited)]
    public string Note
    {
        get { return _note; }
        set { SetPropertyValue(nameof(Note), ref _note, value); }
    }

    private DateTime _dataRiferimento;
    [ValueConverter(typeof(TormeRa.Common.ValueConverters.StripTimeConverter))]
    public DateTime DataRiferimento
    {
        get { return _dataRiferimento; }
        set { SetPropertyValue(nameof(DataRiferimento), ref _dataRiferimento, value); }
    }

    private DateTime? _dataConferma;
    [ValueConverter(typeof(TormeRa.Common.ValueConverters.StripTimeConverter))]
    public DateTime? DataConferma
    {
        get { return _dataConferma; }
        set { SetPropertyValue(nameof(DataConferma), ref _dataConferma, value); }
    }

    private int _numeroRatePiano;
    public int NumeroRatePiano
    {
        get { return _numeroRatePiano; }
        set { SetPropertyValue(nameof(NumeroRatePiano), ref _numeroRatePiano, value); }
    }

    private int _intevalloGiorniRate;
    public int IntevalloGiorniRate
    {
        get { return _intevalloGiorniRate; }
        set { SetPropertyValue(nameof(IntevalloGiorniRate), ref _intevalloGiorniRate, value); }
    }


    private TipoFatturazione _statoFatturazione;

    [System.ComponentModel.DisplayName("StatoFatturazione")]
    public TipoFatturazione StatoFatturazione
    {
        get { return _statoFatturazione; }
        set { SetPropertyValue(nameof(StatoFatturazione), ref _statoFatturazione, value); }
    }


    private string _numeroFattura;

    [System.ComponentModel.DisplayName("NumeroFattura")]
    public string NumeroFattura
    {
        get { return _numeroFattura; }
        set { SetPropertyValue(nameof(NumeroFattura), ref _numeroFattura, value); }
    }

    private DateTime _dataPrimaRata;
    [ValueConverter(typeof(TormeRa.Common.ValueConverters.StripTimeConverter))]
    public DateTime DataPrimaRata
    {
        get { return _dataPrimaRata; }
        set { SetPropertyValue(nameof(DataPrimaRata), ref _dataPrimaRata, value); }
    }

    /// <summary>
    /// Aggregated makes the rates part of the plan and deletes them with it. DeleteOnRemove deletes
    /// a rate when it is removed from this collection, instead of only unlinking it.
    /// </summary>
    [Aggregated]
    [DeleteOnRemove]
    [Association("DilazioneRateCondomino-RataDilazione")]
    public XPCollection<RataDilazione> RateDilazione
    {
        get { return GetCollection<RataDilazione>(nameof(RateDilazione)); }
    }

    /// <summary>
    /// Linked rates and payments are plain associations, so XPO leaves them in place when the plan
    /// is deleted.
    /// </summary>
    [Association("DilazioneRateCondomino-Rata")]
    public XPCollection<Rata> RateCollegate
    {
        get { return GetCollection<Rata>(nameof(RateCollegate)); }
    }

    [Association("DilazioneRateCondomino-Versamento")]
    public XPCollection<Versamenti.Versamento> Versamenti
    {
        get { return GetCollection<Versamenti.Versamento>(nameof(Versamenti)); }
    }

    public DilazioneRateCondomino()
    {
    }

    public DilazioneRateCondomino(Session session)
        : base(session)
    {
    }

    /// <summary>
    /// XPO runs this for newly created objects, not on load. It sets today as the reference date,
    /// six rates 30 days apart with the first due in 30 days, and the state Preparata.
    /// </summary>
    public override void AfterConstruction()
    {
        DataRiferimento = DateTime.Today;

        NumeroRatePiano = 6;
        IntevalloGiorniRate = 30;

        DataPrimaRata = DateTime.Today.AddDays(30);

        Stato = StatoDilazione.Preparata;
    }

    /// <summary>
    /// Zero unless the plan is Confermata; otherwise one less than the linked rate count, so 7
    /// linked rates give 6.
    /// </summary>
    public int NumeroRateEmesse
    {
        get
        {
            if (Stato != StatoDilazione.Confermata)
                return 0;

            return RateCollegate.Count - 1;
        }
    }

    /// <summary>
    /// Summed from the owned rates on each read; an empty plan totals 0.
    /// </summary>
    public Decimal TotaleDilazione => RateDilazione.Sum(r => r.Importo);

    protected override void OnDeleting()
    {
        // Runs before base.OnDeleting, so the linked rates are handed over while still attached to
        // the plan.
        this.RimuoviRelazione(this.RateCollegate);

        base.OnDeleting();
    }
}
