/*
 * Stores one pairing between an IncassiScadenze record and a ScadenzaPagamentoAttiva in the
 * CHA_AssociazioneIncassoScadenzaAttiva table. Both are plain XPO references with no Association
 * attribute, so no collection on either type is kept in step automatically. Nothing here prevents
 * the same pair from being stored twice.
 */
using System;

using TormeRa.Common;

using Newtonsoft.Json;

using FluentValidation.Attributes;
using DevExpress.Xpo;





namespace TormeRa.Model.FattWeb
{
	[Validator(typeof(AssociazioneIncassoScadenzaAttivaValidator))]
	[Persistent("CHA_AssociazioneIncassoScadenzaAttiva")]
  public class AssociazioneIncassoScadenzaAttiva : TrackedEntity<Guid>
  {
    #region Constructors
    public AssociazioneIncassoScadenzaAttiva() : base() { }
    public AssociazioneIncassoScadenzaAttiva(Session session) : base(session) { }
    #endregion Constructors

    #region Fields
    IncassiScadenze _incasso;
    ScadenzaPagamentoAttiva _scadenza;
   
    #endregion Fields

    #region Properties

    [DisplayName("Incasso")]
    public IncassiScadenze Incasso
    {
      get { return _incasso; }
      set { SetPropertyValue(nameof(Incasso), ref _incasso, value); }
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
