/*
 * Persists the settings of one installment inside a set of budget parameters: its number,
 * descriptions, due date, split percentage and several flags. RataBloccata is computed on each
 * read. It goes from the owning ParametriPreventivo to its preventivo, then through every account
 * holder's installments, and reports whether one belonging to that preventivo already uses this
 * installment number. Setting ArrotondamentoAcconto to true outside loading clears the flag on
 * every other row of the same parameters, so only the row just set keeps it.
 */
using System;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Interfaces;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Gestioni.Rate;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi
{
  [Validator(typeof(ParametriRataValidator))]
  public class ParametriRata : Entity<Guid>, ILookupItem
  {
    #region fields

    private ParametriPreventivo _parametriPreventivo;
    private int _numeroRata;
    private string _descrizione;
    private string _descrizioneBreve;
    private DateTime _dataScadenza;
    private decimal _percentualeSuddivisione;
    private bool _saldoPositivo;
    private bool _saldoNegativo;
    private bool _arrotondamentoAcconto;
    private bool _rataSubentro;
    private int _subentriRata;
    #endregion

    #region ctors

    public ParametriRata()
    {
    }

    public ParametriRata(Session session) : base(session)
    {
    }
    #endregion

    #region public interface

    /// <summary>
    /// Not stored; it is recomputed on every read. ParametriPreventivo must be set and
    /// GetPreventivo must return a preventivo, since both are dereferenced directly.
    /// </summary>
    [NonPersistent]
    public bool RataBloccata
    {
      get
      {
        var preventivoPr = ParametriPreventivo.GetPreventivo();
        // Holders without Intestatario or Rate are skipped, and so are installments linked to no
        // preventivo or to a different one. An account holder's installments from other budgets
        // therefore never block this row.
        var rate = preventivoPr
          .ProspettiIntestatari
          .Where(pi => pi.Intestatario != null && pi.Intestatario.Rate != null)
          .SelectMany(pi => pi.Intestatario.Rate.Where(r => r.Preventivo != null && r.Preventivo.Id == preventivoPr.Id));

        // Matching is only by number. If NumeroRata is 2 and any holder has an installment of this
        // preventivo with NumeroRataPreventivo 2, the row counts as blocked.
        return rate.Any(r => r.NumeroRataPreventivo == NumeroRata);
      }
    }

    #endregion

    #region persistent

    [DisplayName("ParametriPreventivo"), Association("ParametriPreventivo-ParametriRata")]
    public ParametriPreventivo ParametriPreventivo
    {
      get { return _parametriPreventivo; }
      set { SetPropertyValue(nameof(ParametriPreventivo), ref _parametriPreventivo, value); }
    }

    [DisplayName("NumeroRata")]
    public int NumeroRata
    {
      get { return _numeroRata; }
      set { SetPropertyValue(nameof(NumeroRata), ref _numeroRata, value); }
    }

    [Size(400), DisplayName("Descrizione")]
    public string Descrizione
    {
      get { return _descrizione; }
      set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
    }

    [Size(25), DisplayName("DescrizioneBreve")]
    public string DescrizioneBreve
    {
      get { return _descrizioneBreve; }
      set { SetPropertyValue(nameof(DescrizioneBreve), ref _descrizioneBreve, value); }
    }

    [DisplayName("DataScadenza")]
    [ValueConverter(typeof(StripTimeConverter))]
    public DateTime DataScadenza
    {
      get { return _dataScadenza; }
      set { SetPropertyValue(nameof(DataScadenza), ref _dataScadenza, value); }
    }

    [DisplayName("PercentualeSuddivisione")]
    public decimal PercentualeSuddivisione
    {
      get { return _percentualeSuddivisione; }
      set { SetPropertyValue(nameof(PercentualeSuddivisione), ref _percentualeSuddivisione, value); }
    }

    [DisplayName("SaldoPositivo")]
    public bool SaldoPositivo
    {
      get { return _saldoPositivo; }
      set { SetPropertyValue(nameof(SaldoPositivo), ref _saldoPositivo, value); }
    }

    [DisplayName("SaldoNegativo")]
    public bool SaldoNegativo
    {
      get { return _saldoNegativo; }
      set { SetPropertyValue(nameof(SaldoNegativo), ref _saldoNegativo, value); }
    }

    [DisplayName("ArrotondamentoAcconto")]
    public bool ArrotondamentoAcconto
    {
      get { return _arrotondamentoAcconto; }
      set
      {
        SetPropertyValue(nameof(ArrotondamentoAcconto), ref _arrotondamentoAcconto, value);

        // IsLoading keeps XPO's loading of stored values from clearing the siblings. Only a true
        // value propagates. Siblings receive false, so their setters do not call back into this
        // method.
        if (!IsLoading && value)
        {
          ChangeArrotondamentoAcconto(this);
        }
      }
    }

    // aggiunti campi per gestione rata subentro
    [DisplayName("RataSubentro")]
    public bool RataSubentro
    {
      get { return _rataSubentro; }
      set { SetPropertyValue(nameof(RataSubentro), ref _rataSubentro, value); }
    }

    [DisplayName("SubentriRata")]
    public int SubentriRata
    {
      get { return _subentriRata; }
      set { SetPropertyValue(nameof(SubentriRata), ref _subentriRata, value); }
    }


    #endregion

    #region protected methods

    /// <summary>
    /// Walks the collection of the ParametriPreventivo owning this instance, not one reached
    /// through p. Every entry that is not Equal to p gets ArrotondamentoAcconto = false. Nothing
    /// happens when p's flag is false.
    /// </summary>
    protected void ChangeArrotondamentoAcconto(ParametriRata p)
    {
      if (p.ArrotondamentoAcconto)
      {
        foreach (var pr in ParametriPreventivo.ParametriRate)
        {
          if (!pr.Equals(p))
          {
            pr.ArrotondamentoAcconto = false;
          }
        }
      }
    }
    #endregion

    #region ILookupItem Members

    public string DescrizioneLookup
    {
      get
      {
        // Joins the due date as day/month/four-digit year, the description and the raw percentage,
        // separated by spaces. A null description leaves two adjacent spaces.
        return string.Format("{0:dd/MM/yyyy} {1} {2}", DataScadenza, Descrizione, PercentualeSuddivisione);
      }
    }

    #endregion
  }

  /// <summary>
  /// Declares no rules, so validation of ParametriRata adds no checks.
  /// </summary>
  public class ParametriRataValidator : AbstractValidator<ParametriRata>
  {
    public ParametriRataValidator()
    {
    }
  }
}
