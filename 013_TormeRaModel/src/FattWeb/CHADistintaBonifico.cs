/*
 * Represents a record attached to a CHABonifico that names a Fornitore and a
 * ContoCorrenteFornitore, a causale text, an amount and a TipoEsito outcome. The Bonifico
 * reference is one end of a named XPO association. CHADistintaBonificoValidator requires the
 * supplier and the account, a positive amount and a non-empty causale.
 */
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Pagamenti.Bonifici;
using DevExpress.Xpo;
using FluentValidation.Attributes;

namespace TormeRa.Model.FattWeb
{
  [Validator(typeof(CHADistintaBonificoValidator))]
  public class CHADistintaBonifico : TrackedEntity<System.Guid>
  {
    #region Constructors

    public CHADistintaBonifico() : base() { }
    public CHADistintaBonifico(Session session) : base(session) { }

    #endregion Constructors

    #region Fields

    CHABonifico _bonifico;
    Fornitore _fornitore;
    ContoCorrenteFornitore _contoCorrente;
    string _causale;
    decimal _importoDistinta;  
    TipoEsito _tipoEsito;



    #endregion Fields

    #region Properties


    [DisplayName("Bonifico")]
    [Association("CHABonifico-CHADistintaBonifico")]
    public CHABonifico Bonifico
    {
      get { return _bonifico; }
      set { SetPropertyValue(nameof(Bonifico), ref _bonifico, value); }
    }
    [DisplayName("Fornitore")]
    public Fornitore Fornitore
    {
      get { return _fornitore; }
      set { SetPropertyValue(nameof(Fornitore), ref _fornitore, value); }
    }
    [DisplayName("ContoCorrente")]
    public ContoCorrenteFornitore ContoCorrente
    {
      get { return _contoCorrente; }
      set { SetPropertyValue(nameof(ContoCorrente), ref _contoCorrente, value); }
    }
    /// <summary>
    /// The Causale column holds up to 450 characters.
    /// </summary>
    [Size(450)]
    [DisplayName("Causale")]
    public string Causale
    {
      get { return _causale; }
      set { SetPropertyValue(nameof(Causale), ref _causale, value); }
    }  
    [DisplayName("ImportoDistinta")]
    public decimal ImportoDistinta
    {
      get { return _importoDistinta; }
      set { SetPropertyValue(nameof(ImportoDistinta), ref _importoDistinta, value); }
    }

    [DisplayName("TipoEsito")]
    public TipoEsito TipoEsito
    {
      get { return _tipoEsito; }
      set { SetPropertyValue(nameof(TipoEsito), ref _tipoEsito, value); }
    }
    #endregion Properties

    #region Not Persistent Properties
    #endregion
  }
}
