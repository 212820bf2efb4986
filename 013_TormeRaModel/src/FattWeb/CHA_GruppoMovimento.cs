/*
 * Maps a record to the CHA_GruppoMovimento table through XPO, with a StudioAmministratori, a date
 * and a description of up to 500 characters, and gives newly created objects today's date.
 */
using TormeRa.Common;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.FattWeb
{
  [Validator(typeof(CHA_GruppoMovimentoValidator))]
  [Persistent("CHA_GruppoMovimento")]
  public class CHA_GruppoMovimento : ConvertedEntity<Guid>
  {
    #region Constructors
    public CHA_GruppoMovimento() : base() { }
    public CHA_GruppoMovimento(Session session) : base(session) { }

    #endregion Constructors
    #region Fields

    StudioAmministratori _studio;
    DateTime _data;
    string _descrizione;
    #endregion Fields

    #region Properties

    [DisplayName("Studio")]
    public StudioAmministratori Studio
    {
      get { return _studio; }
      set { SetPropertyValue(nameof(Studio), ref _studio, value); }
    }
    [DisplayName("Data")]
    public DateTime Data
    {
      get { return _data; }
      set { SetPropertyValue(nameof(Data), ref _data, value); }
    }
    [DisplayName("Descrizione")]
    [Size(500)]
    public string Descrizione
    {
      get { return _descrizione; }
      set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
    }
    /// <summary>
    /// XPO calls AfterConstruction only for newly created objects, not for ones loaded from the
    /// database, so a stored Data is never overwritten here; DateTime.Today gives the local date at
    /// midnight.
    /// </summary>
    public override void AfterConstruction()
    {
      base.AfterConstruction();
      Data = DateTime.Today;
    }
    #endregion Properties

    #region Not Persistent Properties

    #endregion
  }
}
