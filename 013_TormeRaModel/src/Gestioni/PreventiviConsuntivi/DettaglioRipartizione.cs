/*
 * Holds one row of an expense split. The row carries the amount and thousandths assigned to one
 * holder of a property unit, and is tied to a budget account, a final account or a deduction-year
 * account. It also carries the discount and credit-transfer data used for deductions. Every
 * property goes through XPO's SetPropertyValue, so the session the object belongs to tracks and
 * saves the changes. The three per-person methods take a person's percentage share from
 * Intestatario for a given deduction year and apply it to the spend, the discount contribution or
 * the transfer contribution.
 */
using DevExpress.Xpo;
using FluentValidation;
using TormeRa.Common;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi;

/// <summary>
/// Links the entity to DettaglioRipartizioneValidator; that validator's constructor adds no rules,
/// so every instance passes it.
/// </summary>
[FluentValidation.Attributes.ValidatorAttribute(typeof(DettaglioRipartizioneValidator))]
public class DettaglioRipartizione : ConvertedEntity<System.Guid>
{
    private Preventivi.ContoPreventivo _contoPreventivo;
    private decimal _importo;
    private Intestatari.IntestatarioUnitaImmobiliare _intestatario;
    private decimal _millesimi;
    private string _raggruppamento;
    private Consuntivi.ContoConsuntivo _contoConsuntivo;
    private DetrazioniFiscali.ContoAnnoDetrazione _contoDetrazione;
    private TipoRaggruppamentoPreventivoConsuntivo _tipoRaggruppamento;
    private bool _suddivisionePersonalizzata;
    private string _codiceRiferimento;
    private bool? _sconto;
    private decimal? _contributoScontoImporto;
    private bool? _cessione;
    private string _codiceFiscaleCessionario;
    private string _denominazioneCessionario;
    private decimal? _contributoCessioneImporto;
    private DetrazioniFiscali.TipologiaInterventoDetrazione? _tipologiaDetrazione;
    private int? _percentualeDetrazione;

    /// <summary>
    /// Picks the account this row is worked against in a fixed order: final account, then budget
    /// account, then deduction account. A row with more than one set reports only the first found,
    /// and a row with none set yields null.
    /// </summary>
    public IContoElaborazione ContoElaborazione
    {
        get
        {
            if (ContoConsuntivo != null)
                return ContoConsuntivo;

            if (ContoPreventivo != null)
                return ContoPreventivo;

            if (ContoDetrazione != null)
                return ContoDetrazione;

            return null;
        }
    }

    /// <summary>
    /// The association name must match the one on the other end's collection for XPO to pair the
    /// two sides; the same holds for the other Association attributes below.
    /// </summary>
    [DevExpress.Xpo.DisplayName("ContoPreventivo")]
    [Association("ContoPreventivo-DettaglioRipartizione")]
    public Preventivi.ContoPreventivo ContoPreventivo
    {
        get { return _contoPreventivo; }
        set { SetPropertyValue(nameof(ContoPreventivo), ref _contoPreventivo, value); }
    }

    [Association("ContoConsuntivo-DettaglioRipartizione")]
    [DevExpress.Xpo.DisplayName("ContoConsuntivo")]
    public Consuntivi.ContoConsuntivo ContoConsuntivo
    {
        get { return _contoConsuntivo; }
        set { SetPropertyValue(nameof(ContoConsuntivo), ref _contoConsuntivo, value); }
    }

    [Association("ContoAnnoDetrazione-DettaglioRipartizione")]
    [DevExpress.Xpo.DisplayName("ContoDetrazione")]
    public DetrazioniFiscali.ContoAnnoDetrazione ContoDetrazione
    {
        get { return _contoDetrazione; }
        set { SetPropertyValue(nameof(ContoDetrazione), ref _contoDetrazione, value); }
    }

    [DevExpress.Xpo.DisplayName("Intestatario")]
    [Association("IntestatarioUnitaImmobiliare-DettaglioRipartizione")]
    public Intestatari.IntestatarioUnitaImmobiliare Intestatario
    {
        get { return _intestatario; }
        set { SetPropertyValue(nameof(Intestatario), ref _intestatario, value); }
    }

    [DevExpress.Xpo.DisplayName("Millesimi")]
    public decimal Millesimi
    {
        get { return _millesimi; }
        set { SetPropertyValue(nameof(Millesimi), ref _millesimi, value); }
    }

    /// <summary>
    /// Stored in a SQL Server money column, which keeps four decimal places.
    /// </summary>
    [DbType("money")]
    [DevExpress.Xpo.DisplayName("Importo")]
    public decimal Importo
    {
        get { return _importo; }
        set { SetPropertyValue(nameof(Importo), ref _importo, value); }
    }

    [DevExpress.Xpo.DisplayName("TipoRaggruppamento")]
    public TipoRaggruppamentoPreventivoConsuntivo TipoRaggruppamento
    {
        get { return _tipoRaggruppamento; }
        set { SetPropertyValue(nameof(TipoRaggruppamento), ref _tipoRaggruppamento, value); }
    }

    [DevExpress.Xpo.DisplayName("Raggruppamento")]
    public string Raggruppamento
    {
        get { return _raggruppamento; }
        set { SetPropertyValue(nameof(Raggruppamento), ref _raggruppamento, value); }
    }

    [System.ComponentModel.DisplayName("SuddivisionePersonalizzata")]
    public bool SuddivisionePersonalizzata
    {
        get { return _suddivisionePersonalizzata; }
        set { SetPropertyValue(nameof(SuddivisionePersonalizzata), ref _suddivisionePersonalizzata, value); }
    }

    [Size(100)]
    public string CodiceRiferimento
    {
        get { return _codiceRiferimento; }
        set { SetPropertyValue(nameof(CodiceRiferimento), ref _codiceRiferimento, value); }
    }

    /// <summary>
    /// Null means not set; the per-person methods treat a missing discount amount as zero but a
    /// missing transfer amount as null.
    /// </summary>
    public bool? Sconto
    {
        get { return _sconto; }
        set { SetPropertyValue(nameof(Sconto), ref _sconto, value); }
    }

    public decimal? ContributoScontoImporto
    {
        get { return _contributoScontoImporto; }
        set { SetPropertyValue(nameof(ContributoScontoImporto), ref _contributoScontoImporto, value); }
    }

    public bool? Cessione
    {
        get { return _cessione; }
        set { SetPropertyValue(nameof(Cessione), ref _cessione, value); }
    }

    /// <summary>
    /// Column is 16 characters wide; the transferee name below gets 255.
    /// </summary>
    [Size(16)]
    public string CodiceFiscaleCessionario
    {
        get { return _codiceFiscaleCessionario; }
        set { SetPropertyValue(nameof(CodiceFiscaleCessionario), ref _codiceFiscaleCessionario, value); }
    }

    [Size(255)]
    public string DenominazioneCessionario
    {
        get { return _denominazioneCessionario; }
        set { SetPropertyValue(nameof(DenominazioneCessionario), ref _denominazioneCessionario, value); }
    }

    public decimal? ContributoCessioneImporto
    {
        get { return _contributoCessioneImporto; }
        set { SetPropertyValue(nameof(ContributoCessioneImporto), ref _contributoCessioneImporto, value); }
    }

    [System.ComponentModel.DisplayName("TipologiaDetrazione")]
    public DetrazioniFiscali.TipologiaInterventoDetrazione? TipologiaDetrazione
    {
        get { return _tipologiaDetrazione; }
        set { SetPropertyValue(nameof(TipologiaDetrazione), ref _tipologiaDetrazione, value); }
    }

    [System.ComponentModel.DisplayName("PercentualeDetrazione")]
    public int? PercentualeDetrazione
    {
        get { return _percentualeDetrazione; }
        set { SetPropertyValue(nameof(PercentualeDetrazione), ref _percentualeDetrazione, value); }
    }

    /// <summary>
    /// Calcola la quota del contributo cessione spettante al soggetto indicato
    /// </summary>
    /// <param name="idSoggetto">Id del soggetto</param>
    /// <param name="anno">Anno detrazione</param>
    /// <returns>Importo da usare per eventuali bonifici</returns>
    public decimal? ContributoCessioneImportoQuotaSoggetto(Guid idSoggetto, DetrazioniFiscali.AnnoDetrazione anno)
    {
        // Intestatario is dereferenced before the amount is checked, so it must be set even when
        // no transfer amount exists.
        decimal? contributo = ContributoCessioneImporto;
        // The share is treated as a percentage, as the division by 100 shows: a transfer of 1,000
        // with a share of 50 gives 500.
        decimal quota = Intestatario.GetQuotaSoggetto(anno.Anno, idSoggetto);

        if (!contributo.HasValue)
            return null;

        return contributo.Value * quota / 100;
    }

    /// <summary>
    /// Calcola la quota della spesa spettante al soggetto indicato
    /// </summary>
    /// <param name="idSoggetto">Id del soggetto</param>
    /// <param name="anno">Anno detrazione</param>
    /// <returns>Importo speso dal soggetto</returns>
    public decimal SpesaImportoQuotaSoggetto(Guid idSoggetto, DetrazioniFiscali.AnnoDetrazione anno)
    {
        // Same percentage rule applied to the full row amount: Importo 1,200 and a share of 25
        // give 300, and a share of 0 gives 0.
        decimal quota = Intestatario.GetQuotaSoggetto(anno.Anno, idSoggetto);

        return Importo * quota / 100;
    }

    /// <summary>
    /// Calcola la quota dello sconto spettante al soggetto indicato
    /// </summary>
    /// <param name="idSoggetto">Id del soggetto</param>
    /// <param name="anno">Anno detrazione</param>
    /// <returns>Importo dello sconto spettante</returns>
    public decimal ContributoScontoImportoQuotaSoggetto(Guid idSoggetto, DetrazioniFiscali.AnnoDetrazione anno)
    {
        decimal quota = Intestatario.GetQuotaSoggetto(anno.Anno, idSoggetto);

        // A null discount amount counts as zero, so this always returns a number, unlike the
        // transfer variant that returns null.
        return ContributoScontoImporto.GetValueOrDefault() * quota / 100;
    }

    /// <summary>
    /// The Session overload passes the session to the base entity, which XPO uses to load and save
    /// the object.
    /// </summary>
    public DettaglioRipartizione()
    {
    }

    public DettaglioRipartizione(Session session)
        : base(session)
    {
    }

}

/// <summary>
/// Plain in-memory pair of amount and thousandths, with public fields and no persistence or change
/// tracking.
/// </summary>
public class RipartizionePreventivo
{
    public decimal Importo;
    public decimal Millesimi;

    public RipartizionePreventivo()
    {
    }
}

/// <summary>
/// Holds no rules, so instances are accepted as they are.
/// </summary>
public class DettaglioRipartizioneValidator : AbstractValidator<DettaglioRipartizione>
{
    public DettaglioRipartizioneValidator()
    {

    }
}
