/*
 * Persists a budget (preventivo) for a Gestione and keeps its structure in line with that
 * gestione's chart of accounts. Inizializza sets the gestione, then AggiornaConti adds and removes
 * mastri and conti to match it, then AggiornaTabelle hands the allocation tables to
 * GestioneTabelleRiparto. Most child collections are aggregated and deleted on removal, so
 * dropping an item from them deletes it. The rounding helpers compare a stored total with the sum
 * of per-holder shares rounded to cents. AfterConstruction gives every newly created budget its
 * own ParametriPreventivo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Utils;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Subentri;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using MoreLinq;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi
{
  [Validator(typeof(PreventivoValidator))]
  public class Preventivo : TrackedEntity<Guid>, IElaborazionePreventivoConsuntivo, ILookupItem
  {
    #region fields

    private Gestione _gestione;
    private string _descrizione;
    private ParametriPreventivo _parametri;

    private bool _confermato;
    private DateTime? _elaborazioneData;
    private string _elaborazioneUtente;
    private DateTime? _confermaData;
    private string _confermaUtente;
    private string _note;
    private bool? _versamentiBloccati;
    #endregion

    #region IElaborazionePreventivoConsuntivo Members

    public TipoElaborato Tipo { get { return TipoElaborato.Preventivo; } }

    /// <summary>
    /// Calls AggiornaTotaleConto on every ContoPreventivo of every mastro, using MoreLinq's
    /// ForEach. Each account refreshes its own total; nothing is summed here.
    /// </summary>
    public void SincronizzaTotaliConti()
    {
      Mastri.ForEach(m => m.ContiPreventivo.ForEach(c => c.AggiornaTotaleConto()));
    }
    #endregion

    // Funzione di supporto che estrae una lista di oggetti Conto dalla lista dei Mastri
    public List<ContoPreventivo> GetContiSpeseAdPersonam()
    {
      // Builds a fresh list of the conti whose mastro uses the AdPersonam allocation criterion.
      // The list is empty when no mastro qualifies.
      List<ContoPreventivo> ret = new List<ContoPreventivo>();

      Mastri.ForEach(m =>
      {
        if (m.Mastro.CriterioRiparto == CriterioRiparto.AdPersonam)
        {
          ret.AddRange(m.ContiPreventivo);
        }
      }
      );

      return ret;
    }

    /// <summary>
    /// Order matters: AggiornaConti reads Gestione and throws if it has not been saved, and the
    /// tables are refreshed only after the conti exist.
    /// </summary>
    public void Inizializza(Gestione gestione)
    {
      Gestione = gestione;
      AggiornaConti();
      AggiornaTabelle();
    }

    public void AggiornaConti()
    {
      if (Gestione.IsNew)
        throw new ApplicationException("GESTIONE deve essere un oggetto salvato per utilizzare la funzione AggiornaConti");

      // Passing true makes XPO read the gestione from the store rather than reuse the cached
      // instance. Mastri deleted or added elsewhere are then visible.
      var gestione = Session.GetObjectByKey<Gestione>(Gestione.Id, true);

      //ciclo i mastri 

      //rimuovo tutti i mastri che sono stati cancellati dalla gestione
      var removemastri = Mastri.Where(x => gestione.Mastri.All(y => y.Id != x.Mastro.Id)).ToList();
      // Removal targets are first copied to a list, because removing while enumerating the live
      // XPCollection would fail. A mastro is dropped when its Id is no longer among the gestione's
      // mastri; DeleteOnRemove on Mastri then deletes it.
      foreach (var mt in removemastri)
      {
        Mastri.Remove(mt);
      }

      //aggiungo tutti i nuovi mastri
      var addmastri = gestione.Mastri.Where(x => Mastri.All(y => y.Mastro.Id != x.Id)).ToList();
      // Each mastro new to the budget gets a MastroPreventivo holding one ContoPreventivo per
      // conto, all starting at Importo 0.
      foreach (var mt in addmastri)
      {
        MastroPreventivo mp = new MastroPreventivo(Session);
        mp.Mastro = Session.GetObjectByKey<Mastro>(mt.Id);
        mp.Preventivo = this;

        foreach (var c in mt.Conti)
        {
          ContoPreventivo cp = new ContoPreventivo(Session);
          cp.MastroPreventivo = mp;
          cp.Conto = Session.GetObjectByKey<Conto>(c.Id);
          cp.Importo = 0;
          mp.ContiPreventivo.Add(cp);
        }

        Mastri.Add(mp);
      }

      //aggiorno i conti presenti per ogni mastro
      //rimuovo tutti i conti che sono stati cancellati dalla gestione
      foreach (var mp in Mastri)
      {
        // This pass also covers mastri just added, for which it finds nothing to change. Example:
        // the mastro has conti A, B, C and the budget holds A, D. D is removed, B and C are added
        // at 0, and A keeps its amount.
        var removeconti = mp.ContiPreventivo.Where(x => mp.Mastro.Conti.All(y => y.Id != x.Conto.Id)).ToList();
        foreach (var cp in removeconti)
        {
          mp.ContiPreventivo.Remove(cp);
        }

        var addconti = mp.Mastro.Conti.Where(x => mp.ContiPreventivo.All(y => y.Conto.Id != x.Id)).ToList();
        foreach (var c in addconti)
        {
          ContoPreventivo cp = new ContoPreventivo(Session);
          cp.MastroPreventivo = mp;
          cp.Conto = Session.GetObjectByKey<Conto>(c.Id);
          cp.Importo = 0;
          mp.ContiPreventivo.Add(cp);
        }
      }

      //poiche il piano dei conti potrebbe essere stato modificato è possibile che ci siano riferimenti di xpo rimasti in memoria aggiorno tutto
      foreach (MastroPreventivo mp in Mastri)
      {
        ((XPBaseObject)(mp.Mastro)).Reload();

        foreach (ContoPreventivo cp in mp.ContiPreventivo)
        {
          ((XPBaseObject)(cp.Conto)).Reload();
        }
      }
    }

    public void AggiornaTabelle()
    {
      // All table logic lives in GestioneTabelleRiparto, which receives the whole budget.
      GestioneTabelleRiparto.AggiornaTabelle(this);
    }

    public void AssociaTabellaRiparto(TabellaRiparto tabella)
    {
      // Setting the reference side of the XPO association also places the tabella in
      // TabelleRiparto.
      tabella.Preventivo = this;
    }


    #region IElaborazionePreventivoConsuntivo Members


    public IEnumerable<IMastroElaborazione> MastriElaborazione
    {
      get { return Mastri; }
    }

    public IEnumerable<IProspettoIntestatario> Prospetti
    {
      get { return ProspettiIntestatari; }
    }
    #endregion

    #region ILookupItem Members

    public string DescrizioneLookup
    {
      get { return Descrizione; }
    }
    #endregion

    #region public methods

    /// <summary>
    /// The header line is always written. Bank details and the account holder's name follow only
    /// when the gestione has a default current account; otherwise the text is just the header.
    /// Gestione and its Condominio must be set.
    /// </summary>
    public string GetDescrizionePagamento()
    {
      var sb = new StringBuilder();
      sb.AppendLine("Dati per bonifico bancario:");

      var cc = Gestione.ContoCorrentePredefinito;
      if (cc != null)
      {
        sb.AppendLine(string.Format("{0} - {1}", cc.Istituto, cc.Filiale));
        sb.AppendLine();
        sb.AppendLine(cc.CoordinateInternazionali);
        sb.AppendLine(string.Format("intestato a {0} {1}", Gestione.Condominio.Dicitura, Gestione.Condominio.Denominazione));
      }

      return sb.ToString();
    }

    public ProspettoIntestatario GetProspetto(IntestatarioUnitaImmobiliare intestatario)
    {
      // Returns null for a null intestatario, and also when no prospetto belongs to that holder.
      if (intestatario == null) return null;

      return ProspettiIntestatari.FirstOrDefault(x => x.Intestatario.Id == intestatario.Id);
    }

    public decimal GetArrotondamentoMastro(IMastroElaborazione mastro)
    {
      // Returns 0 if the mastro is not part of this budget. Math.Round on decimal rounds half to
      // even. Example: Importo 100 split over three holders at 33.333… each gives 3 × 33.33 =
      // 99.99, so the result is 0.01.
      var mc = Mastri.FirstOrDefault(x => x.Mastro.Id == mastro.Mastro.Id);
      if (mc == null) return 0;

      var totale = mc.Importo;
      var totaleParziale = ProspettiIntestatari.Sum(x => Math.Round(mc.GetRipartizioneIntestatario(x.Intestatario), 2));
      return totale - totaleParziale;
    }

    public decimal GetArrotondamentoConto(IContoElaborazione conto)
    {
      // Ripartizioni are grouped by holder, and each holder's sum is rounded before adding.
      // Example: Importo 10 split 3.335, 3.335, 3.33 rounds to 3.34, 3.34, 3.33 = 10.01, so the
      // result is −0.01. The difference can be negative.
      var cc = Mastri.SelectMany(x => x.ContiPreventivo).FirstOrDefault(x => x.Conto.Id == conto.Conto.Id);
      if (cc == null) return 0;

      var totale = cc.Importo;
      var totaleparziale = cc.Ripartizioni.GroupBy(r => r.Intestatario.Id).Select(rG => Math.Round(rG.Sum(d => d.Importo), 2)).Sum();
      return totale - totaleparziale;
    }

    public bool AnyRataMobypay()
    {
      // An installment counts as a MobyPay installment when its MobyPayBill differs from
      // Guid.Empty.
      return Rate.Any(x => x.MobyPayBill != Guid.Empty);
    }

    public bool IsValidStampaTabellare()
    {
      List<CriterioRiparto> criteriBloccanti = new List<CriterioRiparto>()
      {
        CriterioRiparto.ProIntestatario,
        CriterioRiparto.ComponentiNucleoFamiliare,
        CriterioRiparto.ComponentiNucleoFamiliarePerPiano
      };

      // Tabular printing is refused as soon as any mastro uses one of these three criteria. It is
      // allowed when there are no mastri at all.
      return Mastri == null || !Mastri.Any(m => criteriBloccanti.Contains(m.Mastro.CriterioRiparto));
    }

    #endregion

    #region persistent

    public Preventivo()
    {
    }

    public Preventivo(Session session) : base(session)
    {
    }

    [DisplayName("Gestione"), Association("Gestione-Preventivo")]
    public Gestione Gestione
    {
      get
      {
        return _gestione;
      }
      set
      {
        SetPropertyValue<Gestione>(nameof(Gestione), ref _gestione, value);
      }
    }

    [DisplayName("Descrizione")]
    [Size(400)]
    public string Descrizione
    {
      get
      {
        return _descrizione;
      }
      set
      {
        SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
      }
    }

    /// <summary>
    /// Aggregated makes the parameters part of this budget, so they are saved and deleted together
    /// with it.
    /// </summary>
    [DisplayName("Parametri")]
    [Aggregated]
    public ParametriPreventivo Parametri
    {
      get
      {
        return _parametri;
      }
      set
      {
        SetPropertyValue<ParametriPreventivo>(nameof(Parametri), ref _parametri, value);
      }
    }

    [DisplayName("Confermato")]
    public bool Confermato
    {
      get { return _confermato; }
      set { SetPropertyValue(nameof(Confermato), ref _confermato, value); }
    }

    [System.ComponentModel.DisplayName("ElaborazioneData")]
    public DateTime? ElaborazioneData
    {
      get { return _elaborazioneData; }
      set { SetPropertyValue(nameof(ElaborazioneData), ref _elaborazioneData, value); }
    }

    [System.ComponentModel.DisplayName("ElaborazioneUtente")]
    public string ElaborazioneUtente
    {
      get { return _elaborazioneUtente; }
      set { SetPropertyValue(nameof(ElaborazioneUtente), ref _elaborazioneUtente, value); }
    }

    [System.ComponentModel.DisplayName("ConfermaData")]
    public DateTime? ConfermaData
    {
      get { return _confermaData; }
      set { SetPropertyValue(nameof(ConfermaData), ref _confermaData, value); }
    }

    [Size(300), System.ComponentModel.DisplayName("ConfermaUtente")]
    public string ConfermaUtente
    {
      get { return _confermaUtente; }
      set { SetPropertyValue(nameof(ConfermaUtente), ref _confermaUtente, value); }
    }

    [Size(SizeAttribute.Unlimited), DisplayName("Note")]
    public string Note
    {
      get { return _note; }
      set { SetPropertyValue(nameof(Note), ref _note, value); }
    }

    /// <summary>
    /// Nullable, so an unset value stays distinct from an explicit false.
    /// </summary>
    [System.ComponentModel.DisplayName("VersamentiBloccati")]
    public bool? VersamentiBloccati
    {
      get { return _versamentiBloccati; }
      set { SetPropertyValue(nameof(VersamentiBloccati), ref _versamentiBloccati, value); }
    }

    /// <summary>
    /// DeleteOnRemove is what makes the removals in AggiornaConti delete the MastroPreventivo
    /// rather than just unlink it.
    /// </summary>
    [Aggregated, Association("Preventivo-MastroPreventivo"), DeleteOnRemove]
    public XPCollection<MastroPreventivo> Mastri
    {
      get
      {
        return GetCollection<MastroPreventivo>(nameof(Mastri));
      }
    }

    [Aggregated, Association("Preventivo-TabellaRiparto"), DeleteOnRemove]
    public XPCollection<TabellaRiparto> TabelleRiparto
    {
      get
      {
        return GetCollection<TabellaRiparto>(nameof(TabelleRiparto));
      }
    }

    [Aggregated, Association("Preventivo-SpesaAdPersonamPreventivo"), DeleteOnRemove]
    public XPCollection<SpesaAdPersonamPreventivo> SpeseAdPersonam
    {
      get
      {
        return GetCollection<SpesaAdPersonamPreventivo>(nameof(SpeseAdPersonam));
      }
    }

    [Aggregated, Association("Preventivo-ProspettoIntestatario"), DeleteOnRemove]
    public XPCollection<ProspettoIntestatario> ProspettiIntestatari
    {
      get { return GetCollection<ProspettoIntestatario>(nameof(ProspettiIntestatari)); }
    }

    [Aggregated, Association("Preventivo-Rata"), DeleteOnRemove]
    public XPCollection<Rata> Rate
    {
      get
      {
        return GetCollection<Rata>(nameof(Rate));
      }
    }

    /// <summary>
    /// Unlike the other collections, this one is neither aggregated nor DeleteOnRemove, so removing
    /// an item only unlinks it.
    /// </summary>
    [Association("Preventivo-Subentro")]
    public XPCollection<Subentro> Subentri
    {
      get
      {
        return GetCollection<Subentro>(nameof(Subentri));
      }
    }

    [Aggregated, Association("Preventivo-TrasferimentoSaldoPreventivo"), DeleteOnRemove]
    public XPCollection<TrasferimentoSaldoPreventivo> TrasferimentiSaldo
    {
      get
      {
        return GetCollection<TrasferimentoSaldoPreventivo>(nameof(TrasferimentiSaldo));
      }
    }
    #endregion

    /// <summary>
    /// XPO calls AfterConstruction only for newly created objects, not ones loaded from the store.
    /// Each new budget therefore gets its own parameters while existing ones keep theirs.
    /// </summary>
    public override void AfterConstruction()
    {
      base.AfterConstruction();

      Parametri = new ParametriPreventivo(Session);
    }
  }

  /// <summary>
  /// Declares no rules, so validation of Preventivo adds no checks.
  /// </summary>
  public class PreventivoValidator : AbstractValidator<Preventivo>
  {
    public PreventivoValidator()
    {
    }
  }
}
