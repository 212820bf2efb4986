/*
 * Persisted lookup row holding a Codice of up to 30 characters and two numeric counts stored as
 * doubles. It implements ILookupItem by showing Codice as its lookup text.
 */
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using DevExpress.Xpo;
using System;

namespace TormeRa.ConfigModel
{
  public class FasceIstallazioneLite : TormeRa.Common.Entity<System.Guid>, ILookupItem
  {



    private string _codice;
    [DevExpress.Xpo.Size(30)]
    [DevExpress.Xpo.DisplayName("Codice")]
    public string Codice
    {
      get
      {
        return _codice;
      }
      set
      {
        SetPropertyValue("Codice", ref _codice, value);
      }
    }
    /// <summary>
    /// Stored as a double, so a fractional value such as 2.5 is accepted here without complaint.
    /// </summary>
    private double _condomini_Numero;
    [DevExpress.Xpo.Size(30)]
    [DevExpress.Xpo.DisplayName("Condomini_Numero")]
    public double Condomini_Numero
    {
      get
      {
        return _condomini_Numero;
      }
      set
      {
        SetPropertyValue("Condomini_Numero", ref _condomini_Numero, value);
      }
    }
    private double _unitaImmobiliari_Numero;
    [DevExpress.Xpo.Size(30)]
    [DevExpress.Xpo.DisplayName("UnitaImmobiliari_Numero")]
    public double UnitaImmobiliari_Numero
    {
      get
      {
        return _unitaImmobiliari_Numero;
      }
      set
      {
        SetPropertyValue("UnitaImmobiliari_Numero", ref _unitaImmobiliari_Numero, value);
      }
    }

    /// <summary>
    /// Returns Codice unchanged, so a null Codice gives a null lookup text.
    /// </summary>
    public String DescrizioneLookup
    {
      get
      {
        return Codice;
      }
    }

    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    public FasceIstallazioneLite() :
     base()
    {
    }
    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    /// <param name="session"> Session used for one unit of work with the database. </param>
    public FasceIstallazioneLite(DevExpress.Xpo.Session session) : base(session)
    {
    }
  }
}
