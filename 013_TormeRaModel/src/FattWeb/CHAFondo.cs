/*
 * Maps a record to the CHA_Fondo table through XPO. It ties a StudioAmministratori to a
 * ContoCorrenteStudio and a TipologiaCHAFondo, and stores a description of up to 500 characters, a
 * Sospeso flag and an integer Ordinamento. Every property writes through SetPropertyValue, and the
 * class has no logic of its own.
 */
using System;

using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Studi;

using FluentValidation.Attributes;
using DevExpress.Xpo;

namespace TormeRa.Model.FattWeb
{
	[Validator(typeof(CHAFondoValidator))]
	[Persistent("CHA_Fondo")]
	public class CHAFondo : ConvertedEntity<Guid>
	{
    #region Constructors
    public CHAFondo() : base() { }
    public CHAFondo(Session session) : base(session) { }

    #endregion Constructors
    #region Fields

    StudioAmministratori _studio;
    ContoCorrenteStudio _contoCorrente;
    TipologiaCHAFondo _tipologia;
    string _descrizione;
    bool _sospeso;
    int _ordinamento;
    #endregion Fields

    #region Properties

    [DisplayName("Studio")]
    public StudioAmministratori Studio
    {
      get { return _studio; }
      set { SetPropertyValue(nameof(Studio), ref _studio, value); }
    }
    [DisplayName("ContoCorrente")]
    public ContoCorrenteStudio ContoCorrente
    {
      get { return _contoCorrente; }
      set { SetPropertyValue(nameof(ContoCorrente), ref _contoCorrente, value); }
    }
    [DisplayName("Tipologia")]
    public TipologiaCHAFondo Tipologia
    {
      get { return _tipologia; }
      set { SetPropertyValue(nameof(Tipologia), ref _tipologia, value); }
    }
    [DisplayName("Descrizione")]
    [Size(500)]
    public string Descrizione
    {
      get { return _descrizione; }
      set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
    }  
    [DisplayName("Sospeso")]
    public bool Sospeso
    {
      get { return _sospeso; }
      set { SetPropertyValue(nameof(Sospeso), ref _sospeso, value); }
    }
    /// <summary>
    /// A plain int with no uniqueness or range check here; a new object starts at 0, so several
    /// records can share the same value.
    /// </summary>
    [DisplayName("Ordinamento")]
    public int Ordinamento
    {
      get { return _ordinamento; }
      set { SetPropertyValue(nameof(Ordinamento), ref _ordinamento, value); }
    }



    #endregion Properties

    #region Not Persistent Properties 
    
    #endregion


}
}
