/*
 * Stores one pairing between a SollecitoPagamentiAttivi record and a ScadenzaPagamentoAttiva in
 * the CHA_AssociazioneSollecitoScadenzaAttiva table. The two references carry no Association
 * attribute, and either one may be left null, because the linked validator defines no rules and
 * nothing here checks them.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using Newtonsoft.Json;
using System;

namespace TormeRa.Model.FattWeb
{
	[Validator(typeof(AssociazioneSollecitoScadenzaAttivaValidator))]
	[Persistent("CHA_AssociazioneSollecitoScadenzaAttiva")]
  public class AssociazioneSollecitoScadenzaAttiva : TrackedEntity<Guid>
  {
    #region Constructors
    public AssociazioneSollecitoScadenzaAttiva() : base() { }
    public AssociazioneSollecitoScadenzaAttiva(Session session) : base(session) { }
    #endregion Constructors

    #region Fields

    SollecitoPagamentiAttivi _sollecito;
    ScadenzaPagamentoAttiva _scadenza;

    #endregion Fields

    #region Properties

    [DisplayName("Sollecito")]
    public SollecitoPagamentiAttivi Sollecito
    {
      get { return _sollecito; }
      set { SetPropertyValue(nameof(Sollecito), ref _sollecito, value); }
    }
    [DisplayName("Scadenza")]
    public ScadenzaPagamentoAttiva Scadenza
    {
      get { return _scadenza; }
      set { SetPropertyValue(nameof(Scadenza), ref _scadenza, value); }
    }
    #endregion Properties

    #region Not Persistent Properties

    #endregion
  }
}
