/*
 * Persisted key/value setting grouped by a CategoryTC, with helpers that parse the raw strings.
 * GetValoreInt reads Valore as an integer, and GetParametri splits Parametro on '|'. GetValori
 * converts each piece of Valore to a struct type. GetCodiciDelegatiEsteriAssemblea builds on
 * GetValori and expands the first and last numbers in Valore into every integer code between them.
 */
using TormeRa.Common.Extensions;
using DevExpress.Xpo;
using TormeRa.Common.Interfaces;
using System;
using FluentValidation;
using TormeRa.Common.Enums;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;

namespace TormeRa.ConfigModel
{



    [FluentValidation.Attributes.ValidatorAttribute(typeof(TechnicalConfigurationsValidator))]
  public class TechnicalConfigurations : TormeRa.Common.TrackedEntity<System.Guid>
  {


    private CategoryTC _Categoria;
    [DevExpress.Xpo.DisplayName(@"Categoria")]
    [DevExpress.Xpo.Nullable(false)]
    public CategoryTC Categoria
    {
      get
      {
        return _Categoria;
      }
      set
      {
        SetPropertyValue<CategoryTC>(@"Categoria", ref _Categoria, value);
      }
    }

    private string _Parametro;
    [DevExpress.Xpo.DisplayName(@"Parametro")]
    public string Parametro
    {
      get
      {
        return _Parametro;
      }
      set
      {
        SetPropertyValue(@"Parametro", ref _Parametro, value);
      }
    }

    private string _Valore;
    [DevExpress.Xpo.DisplayName(@"Valore")]
    public string Valore
    {
      get
      {
        return _Valore;
      }
      set
      {
        SetPropertyValue(@"Valore", ref _Valore, value);
      }
    }

    private bool _disabilitato;
    /// <summary>
    /// I record eliminati non devono essere fisicamente cancellati
    /// </summary>
    [DevExpress.Xpo.DisplayName(@"Disabilitato")]
    [DevExpress.Xpo.Nullable(false)]
    public bool Disabilitato
    {
      get
      {
        return _disabilitato;
      }
      set
      {
        SetPropertyValue(@"Disabilitato", ref _disabilitato, value);
      }
    }

    public int GetValoreInt()
    {
      var valoreTentativo = 0;
      // Any value that int.TryParse rejects, such as null, empty or "12.5", gives 0, so a failed
      // parse looks the same as a stored "0".
      if (int.TryParse(this.Valore, out valoreTentativo))
      {
        return valoreTentativo;
      }
      return 0;
    }

    public List<String> GetParametri()
    {
      // ToList builds a new list on each call, so changing the result does not change Parametro.
      return this.Parametro.SafeSplit('|').ToList();
    }

    public List<T> GetValori<T>(char splitter = ';') where T: struct
    {
      var res = this.Valore.SafeSplit(splitter);
      var r = new List<T>();
      foreach (var item in res)
      {
        // Convert.ChangeType uses the current culture and throws on a piece it cannot convert. For
        // example, "x" as int throws, so one bad entry fails the whole call.
        r.Add((T)Convert.ChangeType(item, typeof(T)));
      }
      return r;
    }

    public List<string> GetCodiciDelegatiEsteriAssemblea(char splitter = ';')
    {
      var res = this.GetValori<int>(splitter);
      var r = new List<string>();
      // Only the first and last parsed numbers are used, and the range is inclusive. "3;7" gives
      // "3" through "7", middle entries are ignored, "7;3" gives nothing, and an empty Valore
      // gives "0" because both defaults are 0.
      for (var i = res.FirstOrDefault(); i <= res.LastOrDefault(); i++)
      {
        r.Add(i.ToString());
      }
      return r;
    }

    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    public TechnicalConfigurations() : base() { }

    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    /// <param name="session"> Session used for one unit of work with the database. </param>
    public TechnicalConfigurations(DevExpress.Xpo.Session session) : base(session) { }
  }

}
