/*
 * Stores one bank movement of a ContoCorrenteCondominio (dates, Segno, Importo, bank codes and
 * texts) together with the RiconciliazioneCbi records matched against it. Derived values appear in
 * two forms: PersistentAlias properties hold XPO criteria that queries can evaluate and that are
 * read here through EvaluateAlias, while properties ending in C compute a result in C# from the
 * loaded Riconciliazioni. Avere and Dare split Importo by Segno and feed both the reconciliation
 * state and the residual amount. The two state enums share their first four members, and
 * StatoRiconciliazioneUtils maps one onto the other.
 */
#region

using System;
using System.ComponentModel;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

#endregion

// ReSharper disable once CheckNamespace
namespace TormeRa.Model.Movimenti;

[Validator(typeof(MovimentoCbiValidator))]
public class MovimentoCbi : TrackedEntity<Guid>
{
    public MovimentoCbi()
    {
    }

    public MovimentoCbi(Session session) : base(session)
    {
    }

    [Association("ContoCorrenteCondominio-MovimentoCbi"), DevExpress.Xpo.DisplayName("ContoCorrente")]
    public ContoCorrenteCondominio ContoCorrente
    {
        get => _contoCorrente;
        set => SetPropertyValue(nameof(ContoCorrente), ref _contoCorrente, value);
    }

    [DisplayName("Tipo")]
    public TipoMovimento Tipo
    {
        get => _tipo;
        set => SetPropertyValue(nameof(Tipo), ref _tipo, value);
    }

    [DisplayName("DataCreazioneFlusso")]
    public DateTime DataCreazioneFlusso
    {
        get => _dataCreazioneFlusso;
        set => SetPropertyValue(nameof(DataCreazioneFlusso), ref _dataCreazioneFlusso, value);
    }

    [Size(20), DisplayName("NomeSupporto")]
    public string NomeSupporto
    {
        get => _nomeSupporto;
        set => SetPropertyValue(nameof(NomeSupporto), ref _nomeSupporto, value);
    }

    [DisplayName("DataRendicontazione")]
    public DateTime DataRendicontazione
    {
        get => _dataRendicontazione;
        set => SetPropertyValue(nameof(DataRendicontazione), ref _dataRendicontazione, value);
    }

    [DisplayName("DataContabile")]
    public DateTime DataContabile
    {
        get => _dataContabile;
        set => SetPropertyValue(nameof(DataContabile), ref _dataContabile, value);
    }

    [DisplayName("DataValuta")]
    public DateTime DataValuta
    {
        get => _dataValuta;
        set => SetPropertyValue(nameof(DataValuta), ref _dataValuta, value);
    }

    [DisplayName("Segno")]
    public SegnoMovimento Segno
    {
        get => _segno;
        set => SetPropertyValue(nameof(Segno), ref _segno, value);
    }

    [DisplayName("Importo")]
    public decimal Importo
    {
        get => _importo;
        set => SetPropertyValue(nameof(Importo), ref _importo, value);
    }

    /// <summary>
    /// Colonna Evidenza
    /// </summary>
    [PersistentAlias("Iif(Segno == 1, Importo, 0m)")]
    public decimal Avere
    {
        // Importo shows here only when Segno equals 1 in the criteria, otherwise 0; Dare below
        // does the same for -1, so at most one of the two is non-zero.
        get => Convert.ToDecimal(EvaluateAlias(nameof(Avere)));
    }

    [PersistentAlias("Iif(Segno == -1, Importo, 0m)")]
    public decimal Dare
    {
        get => Convert.ToDecimal(EvaluateAlias(nameof(Dare)));
    }

    /// <summary>
    /// Criteria form usable in queries, where Tipo is tested before Segno.
    /// </summary>
    [PersistentAlias("Iif(Tipo == 0, 0, Iif(Segno == -1, 2, 1))")]
    public DirezioneMovimentoCbi DirezioneMovimento
    {
        get => (DirezioneMovimentoCbi) EvaluateAlias(nameof(DirezioneMovimento));
    }

    /// <summary>
    /// In the C# form, a Saldo Tipo wins over Segno; otherwise Uscita gives Uscita and any other
    /// Segno gives Entrata.
    /// </summary>
    public DirezioneMovimentoCbi DirezioneMovimentoC
    {
        get =>
            Tipo == TipoMovimento.Saldo ? DirezioneMovimentoCbi.Saldo :
            Segno == SegnoMovimento.Uscita ? DirezioneMovimentoCbi.Uscita : DirezioneMovimentoCbi.Entrata;
    }

    [Size(2), DisplayName("CausaleCbi")]
    public string CausaleCbi
    {
        get => _causaleCbi;
        set => SetPropertyValue(nameof(CausaleCbi), ref _causaleCbi, value);
    }

    [Size(400), DisplayName("DecodificaCausaleCbi")]
    public string DecodificaCausaleCbi
    {
        get => _decodificaCausaleCbi;
        set => SetPropertyValue(nameof(DecodificaCausaleCbi), ref _decodificaCausaleCbi, value);
    }

    /// <summary>
    /// Returns 4, which is Sospesa in StatoRiconciliazioneEsteso, only for a suspended movement
    /// with no Riconciliazioni. Otherwise it passes the StatoRiconciliazione number through
    /// unchanged, which works because both enums list Nessuno, Ok, Warning, Errore as 0 to 3, so
    /// reordering either enum breaks it.
    /// </summary>
    [PersistentAlias("Iif(SospendiRiconciliazione && IsNull(Riconciliazioni.Count(), 0) == 0, 4, StatoRiconciliazione)")]
    public StatoRiconciliazioneEsteso StatoRiconciliazioneEsteso
    {
        get => (StatoRiconciliazioneEsteso) EvaluateAlias(nameof(StatoRiconciliazioneEsteso));
    }

    public StatoRiconciliazioneEsteso StatoRiconciliazioneEstesoC
    {
        get
        {
            // Reads the field directly; a suspended movement that already has Riconciliazioni gets
            // its ordinary state, not Sospesa.
            if (_sospendiRiconciliazione && Riconciliazioni.Count == 0)
            {
                return StatoRiconciliazioneEsteso.Sospesa;
            }

            return StatoRiconciliazioneUtils.GetStatoEsteso(StatoRiconciliazione);
        }
    }

    /// <summary>
    /// Results 0 to 3 are the StatoRiconciliazione values Nessuno, Ok, Warning, Errore;
    /// StatoRiconciliazioneC below spells out the same branches in C#.
    /// </summary>
    [PersistentAlias("Iif(Tipo == 0, 1, Iif((Dare != 0 || Avere != 0) && Riconciliazioni.Count() == 0,0,Iif(Segno == 1, Iif(Avere == (RiconciliazioniAvere - RiconciliazioniDare), 1,Iif(Avere > (RiconciliazioniAvere - RiconciliazioniDare), 2, 3)),Iif(Dare == (RiconciliazioniDare - RiconciliazioniAvere), 1,Iif(Dare > (RiconciliazioniDare - RiconciliazioniAvere), 2, 3)))))")]
    public StatoRiconciliazione StatoRiconciliazione
    {
        get => (StatoRiconciliazione) EvaluateAlias(nameof(StatoRiconciliazione));
    }

    public StatoRiconciliazione StatoRiconciliazioneC
    {
        get
        {
            // A Saldo is Ok whatever its amounts or reconciliations.
            if (Tipo == TipoMovimento.Saldo)
            {
                return StatoRiconciliazione.Ok;
            }

            // An amount with nothing reconciled is Nessuno. With Dare and Avere both zero and no
            // Riconciliazioni this is skipped, the sums below are 0, and the result is Ok.
            if ((Dare != 0 || Avere != 0) && Riconciliazioni.Count == 0)
            {
                return StatoRiconciliazione.Nessuno;
            }

            var riconciliazioniAvere = Riconciliazioni.Sum(x => x.ImportoAvere);
            var riconciliazioniDare = Riconciliazioni.Sum(x => x.ImportoDare);
            // The movement's own side is compared with the net reconciled amount on that side.
            // Example: Avere 100 against reconciled Avere 120 and Dare 30 gives net 90, and 100 >
            // 90 is Warning; a net of 100 is Ok and a net of 110 is Errore.
            if (Segno == SegnoMovimento.Entrata)
            {
                if (Avere == riconciliazioniAvere - riconciliazioniDare)
                {
                    return StatoRiconciliazione.Ok;
                }

                return Avere > riconciliazioniAvere - riconciliazioniDare ? StatoRiconciliazione.Warning : StatoRiconciliazione.Errore;
            }

            // Any Segno other than Entrata uses Dare against the net of Dare minus Avere, with the
            // same Ok, Warning and Errore outcomes.
            if (Dare == riconciliazioniDare - riconciliazioniAvere)
            {
                return StatoRiconciliazione.Ok;
            }

            return Dare > riconciliazioniDare - riconciliazioniAvere ? StatoRiconciliazione.Warning : StatoRiconciliazione.Errore;
        }
    }

    /// <summary>
    /// IsNull turns the sum over an empty Riconciliazioni into 0, so the comparisons and arithmetic
    /// in the other aliases still get a number.
    /// </summary>
    [PersistentAlias("IsNull(Riconciliazioni.Sum(ImportoAvere), 0m)")]
    public decimal RiconciliazioniAvere
    {
        get => Convert.ToDecimal(EvaluateAlias(nameof(RiconciliazioniAvere)));
    }

    [PersistentAlias("IsNull(Riconciliazioni.Sum(ImportoDare), 0m)")]
    public decimal RiconciliazioniDare
    {
        get => Convert.ToDecimal(EvaluateAlias(nameof(RiconciliazioniDare)));
    }

    /// <summary>
    /// The residual still to reconcile: reconciliations on the movement's own side lower Importo
    /// and those on the opposite side raise it.
    /// </summary>
    [PersistentAlias("Importo + (Iif(Segno == -1, -1, 1) * RiconciliazioniDare) + (Iif(Segno == 1, -1, 1) * RiconciliazioniAvere)")]
    public decimal ImportoDaRiconciliare
    {
        get => Convert.ToDecimal(EvaluateAlias(nameof(ImportoDaRiconciliare)));
    }

    /// <summary>
    /// Example: an Entrata of 100 with ImportoAvere 70 and ImportoDare 10 gives 100 + 10 - 70 = 40;
    /// for an Uscita the signs swap to 100 - Dare + Avere.
    /// </summary>
    public decimal ImportoDaRiconciliareC
    {
        get => Importo + (Segno == SegnoMovimento.Uscita ? -1 : 1) * Riconciliazioni.Sum(x => x.ImportoDare) + (Segno == SegnoMovimento.Entrata ? -1 : 1) * Riconciliazioni.Sum(x => x.ImportoAvere);
    }

    /// <summary>
    /// DeleteOnRemove deletes a RiconciliazioneCbi once it is removed here; every sum, state and
    /// residual above reads this collection.
    /// </summary>
    [Association("MovimentoCbi-RiconciliazioneCbi"), Aggregated, DeleteOnRemove]
    public XPCollection<RiconciliazioneCbi> Riconciliazioni
    {
        get => GetCollection<RiconciliazioneCbi>(nameof(Riconciliazioni));
    }

    [Size(150), DisplayName("Ordinante")]
    public string Ordinante
    {
        get => _ordinante;
        set => SetPropertyValue(nameof(Ordinante), ref _ordinante, value);
    }

    [Size(16), DisplayName("NumeroAssegno")]
    public string NumeroAssegno
    {
        get => _numeroAssegno;
        set => SetPropertyValue(nameof(NumeroAssegno), ref _numeroAssegno, value);
    }

    [Size(16), DisplayName("RiferimentoBanca")]
    public string RiferimentoBanca
    {
        get => _riferimentoBanca;
        set => SetPropertyValue(nameof(RiferimentoBanca), ref _riferimentoBanca, value);
    }

    [Size(800), DisplayName("Descrizione")]
    public string Descrizione
    {
        get => _descrizione;
        set => SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
    }

    /// <summary>
    /// Makes the movement Sospesa only while it has no Riconciliazioni, as the
    /// StatoRiconciliazioneEsteso properties check.
    /// </summary>
    [DisplayName("SospendiRiconciliazione")]
    public bool SospendiRiconciliazione
    {
        get => _sospendiRiconciliazione;
        set => SetPropertyValue(nameof(SospendiRiconciliazione), ref _sospendiRiconciliazione, value);
    }

    [Size(2048), DisplayName("Note")]
    public string Note
    {
        get => _note;
        set => SetPropertyValue(nameof(Note), ref _note, value);
    }

    private ContoCorrenteCondominio _contoCorrente;
    private TipoMovimento _tipo;
    private DateTime _dataCreazioneFlusso;
    private string _nomeSupporto;
    private DateTime _dataRendicontazione;
    private DateTime _dataContabile;
    private DateTime _dataValuta;
    private SegnoMovimento _segno;
    private decimal _importo;
    private string _causaleCbi;
    private string _decodificaCausaleCbi;
    private string _numeroAssegno;
    private string _riferimentoBanca;
    private string _descrizione;
    private bool _sospendiRiconciliazione;
    private string _ordinante;
    private string _note;
}

/// <summary>
/// Stato della riconciliazione movimento
/// </summary>
public enum StatoRiconciliazioneEsteso
{
    /// <summary>
    /// Nessuno
    /// </summary>
    Nessuno,

    /// <summary>
    /// Ok, riconciliato
    /// </summary>
    Ok,

    /// <summary>
    /// C'è pendenza
    /// </summary>
    Warning,

    /// <summary>
    /// La pendenza è troppo alta, non riconciliabile
    /// </summary>
    Errore,

    Sospesa
}

/// <summary>
/// Stato della riconciliazione movimento
/// </summary>
public enum StatoRiconciliazione
{
    /// <summary>
    /// Nessuno
    /// </summary>
    Nessuno,

    /// <summary>
    /// Ok, riconciliato
    /// </summary>
    Ok,

    /// <summary>
    /// C'è pendenza
    /// </summary>
    Warning,

    /// <summary>
    /// La pendenza è troppo alta, non riconciliabile
    /// </summary>
    Errore
}

public static class StatoRiconciliazioneUtils
{
    /// <summary>
    /// Translates by member name; any value outside the four named members, such as an out-of-range
    /// number cast to the enum, becomes Nessuno.
    /// </summary>
    public static StatoRiconciliazioneEsteso GetStatoEsteso(StatoRiconciliazione stato)
    {
        return stato switch
        {
            StatoRiconciliazione.Nessuno => StatoRiconciliazioneEsteso.Nessuno,
            StatoRiconciliazione.Ok => StatoRiconciliazioneEsteso.Ok,
            StatoRiconciliazione.Warning => StatoRiconciliazioneEsteso.Warning,
            StatoRiconciliazione.Errore => StatoRiconciliazioneEsteso.Errore,
            _ => StatoRiconciliazioneEsteso.Nessuno
        };
    }
}
