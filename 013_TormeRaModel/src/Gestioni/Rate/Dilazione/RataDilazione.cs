/*
 * Defines one scheduled instalment of a plan, with its due date, long and short descriptions and
 * amount, plus its FluentValidation rules. Each instance belongs to a DilazioneRateCondomino
 * through the association shared with the plan's RateDilazione collection. It is checked by its
 * own validator and again through the plan's validator.
 */
using DevExpress.Xpo;
using FluentValidation;
using TormeRa.Common;

namespace TormeRa.Model.Gestioni.Rate.Dilazione;

public class RataDilazioneValidator : AbstractValidator<RataDilazione>
{
    public RataDilazioneValidator()
    {
        // The lengths match the Size(400) and Size(25) columns below, so valid text always fits.
        RuleFor(x => x.Descrizione)
            .Length(1, 400);

        RuleFor(x => x.DescrizioneBreve)
            .Length(1, 25);

        RuleFor(x => x.DataScadenza)
            .GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);
    }
}

[FluentValidation.Attributes.ValidatorAttribute(typeof(RataDilazioneValidator))]
public class RataDilazione : TrackedEntity<System.Guid>
{
    private DilazioneRateCondomino _dilazione;
    /// <summary>
    /// Same association name as the plan's aggregated RateDilazione collection; setting Dilazione
    /// and adding to that collection keep both ends in step.
    /// </summary>
    [Association("DilazioneRateCondomino-RataDilazione")]
    public DilazioneRateCondomino Dilazione
    {
        get { return _dilazione; }
        set { SetPropertyValue(nameof(Dilazione), ref _dilazione, value); }
    }

    private DateTime _dataScadenza;
    [ValueConverter(typeof(TormeRa.Common.ValueConverters.StripTimeConverter))]
    public DateTime DataScadenza
    {
        get { return _dataScadenza; }
        set { SetPropertyValue(nameof(DataScadenza), ref _dataScadenza, value); }
    }

    private string _descrizione;
    [Size(400)]
    [DevExpress.Xpo.DisplayName("Descrizione")]
    public string Descrizione
    {
        get { return _descrizione; }
        set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
    }

    private string _descrizioneBreve;
    [Size(25)]
    [DevExpress.Xpo.DisplayName("DescrizioneBreve")]
    public string DescrizioneBreve
    {
        get { return _descrizioneBreve; }
        set { SetPropertyValue(nameof(DescrizioneBreve), ref _descrizioneBreve, value); }
    }

    /// <summary>
    /// No column type or sign rule is set here; the plan's TotaleDilazione sums these amounts.
    /// </summary>
    private decimal _importo;
    [DevExpress.Xpo.DisplayName("Importo")]
    public decimal Importo
    {
        get { return _importo; }
        set { SetPropertyValue(nameof(Importo), ref _importo, value); }
    }

    public RataDilazione()
    {
    }

    public RataDilazione(Session session)
        : base(session)
    {
    }
}
