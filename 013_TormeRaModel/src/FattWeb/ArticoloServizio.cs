/*
 * Maps a record to the CHA_ArticoloServizio table through XPO. The record holds a code, a
 * description, monetary amounts, type and billing-mode references, grouping and withholding flags,
 * and default day, month and date values. Each persistent property reads its private field and
 * writes through SetPropertyValue, so every change passes through the base entity's change
 * handling. ArticoloServizioValidator is attached to check the description, rate and billing mode.
 * Two read-only members build text for display: GuidKey turns the key into a string, and
 * ScriviDescrizione calls GetDescrizione with a fixed comma separator.
 */
using TormeRa.Common;
using TormeRa.Common.Extensions;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.FattWeb
{
	/// <summary>
	/// The Validator attribute points FluentValidation's attribute-based lookup at
	/// ArticoloServizioValidator. Persistent fixes the table name, so renaming the class does not
	/// rename the table.
	/// </summary>
	[Validator(typeof(ArticoloServizioValidator))]
	[Persistent("CHA_ArticoloServizio")]
  public class ArticoloServizio : TrackedEntity<Guid>
  {
    #region Constructors

    /// <summary>
    /// The Session overload binds the object to the given XPO session, which loads and saves it;
    /// the parameterless overload passes no session to the base.
    /// </summary>
    public ArticoloServizio() : base() { }
    public ArticoloServizio(Session session) : base(session) { }

    #endregion Constructors

    #region Fields

    /// <summary>
    /// Writing these backing fields directly would bypass SetPropertyValue and its change
    /// notification, which is why every setter below goes through it.
    /// </summary>
    TipoCosto _tipoCosto;
    bool _ritenutaArticolo10;
    /// <summary>
    /// Nullable, so the column keeps three states: null, true and false; readers must handle null
    /// rather than treat it as false.
    /// </summary>
    bool? _ritenuta;
    TipoRicavo _tiporicavo;
    bool _raggruppaArticoliFatturazione;
    bool _escludiCalcoloMensile;
    /// <summary>
    /// Same three-state scheme as Ritenuta, where null is distinct from false.
    /// </summary>
    bool? isservice;
    TipoArticoloServizio _tipo; 
    string _descrizione;
    decimal _tariffa;
    decimal _aliquota;
    string _categoria;
    string _codice;
    ModFatturazione _modfatturazione;
    bool _tariffaPredefinita;
    decimal _importoTariffaPredefinita;
    bool _rataUnica;
    /// <summary>
    /// No range check is applied to MesePredefinito or GiornoPredefinito, and a new object starts
    /// at 0 for both.
    /// </summary>
    int _mesePredefinito;
    int _giornoPredefinito;
    /// <summary>
    /// DataPredefinita can be null, so an item can have no default date at all, while the month and
    /// day ints always hold a number.
    /// </summary>
    DateTime? _dataPredefinita;
    string _tiponatura;

    #endregion Fields

    #region Properties

    [DisplayName("TipoCosto")]
    public TipoCosto TipoCosto
    {
      get { return _tipoCosto; }
      set { SetPropertyValue(nameof(TipoCosto), ref _tipoCosto, value); }
    }
    [DisplayName("RitenutaArticolo10")]
    public bool RitenutaArticolo10
    {
      get { return _ritenutaArticolo10; }
      set { SetPropertyValue(nameof(RitenutaArticolo10), ref _ritenutaArticolo10, value); }
    }
    [DisplayName("Ritenuta")]
    public bool? Ritenuta
    {
      get { return _ritenuta; }
      set { SetPropertyValue(nameof(Ritenuta), ref _ritenuta, value); }
    }
    [DisplayName("TipoRicavo")]
    public TipoRicavo TipoRicavo
    {
      get { return _tiporicavo; }
      set { SetPropertyValue(nameof(TipoRicavo), ref _tiporicavo, value); }
    }
    [DisplayName("RaggruppaArticoliFatturazione")]
    public bool RaggruppaArticoliFatturazione
    {
      get { return _raggruppaArticoliFatturazione; }
      set { SetPropertyValue(nameof(RaggruppaArticoliFatturazione), ref _raggruppaArticoliFatturazione, value); }
    }
    [DisplayName("EscludiCalcoloMensile")]
    public bool EscludiCalcoloMensile
    {
      get { return _escludiCalcoloMensile; }
      set { SetPropertyValue(nameof(EscludiCalcoloMensile), ref _escludiCalcoloMensile, value); }
    }
    [DisplayName("IsService")]
    public bool? IsService
    {
      get { return isservice; }
      set { SetPropertyValue(nameof(IsService), ref isservice, value); }
    }
    [DisplayName("Tipo")]
    public TipoArticoloServizio Tipo
    {
      get { return _tipo; }
      set { SetPropertyValue(nameof(Tipo), ref _tipo, value); }
    }
    [DisplayName("Descrizione")]
    [Size(1000)]
    public string Descrizione
    {
      get { return _descrizione; }
      set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
    }
    [DisplayName("Tariffa")]
    [DbType("decimal(10,2)")]
    public decimal Tariffa
    {
      get { return _tariffa; }
      set { SetPropertyValue(nameof(Tariffa), ref _tariffa, value); }
    }
    [DisplayName("Aliquota")]
    [DbType("decimal(10,2)")]
    public decimal Aliquota
    {
      get { return _aliquota; }
      set { SetPropertyValue(nameof(Aliquota), ref _aliquota, value); }
    }
    [DisplayName("Categoria")]
    public string Categoria
    {
      get { return _categoria; }
      set { SetPropertyValue(nameof(Categoria), ref _categoria, value); }
    }
    [DisplayName("Codice")]
    public string Codice
    {
      get { return _codice; }
      set { SetPropertyValue(nameof(Codice), ref _codice, value); }
    }
    [DisplayName("ModFatturazione")]
    public ModFatturazione ModFatturazione
    {
      get { return _modfatturazione; }
      set { SetPropertyValue(nameof(ModFatturazione), ref _modfatturazione, value); }
    }
    [DisplayName("TariffaPredefinita")]
    public bool TariffaPredefinita
    {
      get { return _tariffaPredefinita; }
      set { SetPropertyValue(nameof(TariffaPredefinita), ref _tariffaPredefinita, value); }
    }
    [DisplayName("ImportoTariffaPredefinita")]
    [DbType("decimal(10,2)")]
    public decimal ImportoTariffaPredefinita
    {
      get { return _importoTariffaPredefinita; }
      set { SetPropertyValue(nameof(ImportoTariffaPredefinita), ref _importoTariffaPredefinita, value); }
    }
    [DisplayName("RataUnica")]
    public bool RataUnica
    {
      get { return _rataUnica; }
      set { SetPropertyValue(nameof(RataUnica), ref _rataUnica, value); }
    }
    [DisplayName("MesePredefinito")]
    public int MesePredefinito
    {
      get { return _mesePredefinito; }
      set { SetPropertyValue(nameof(MesePredefinito), ref _mesePredefinito, value); }
    }
    [DisplayName("GiornoPredefinito")]
    public int GiornoPredefinito
    {
      get { return _giornoPredefinito; }
      set { SetPropertyValue(nameof(GiornoPredefinito), ref _giornoPredefinito, value); }
    }
    [DisplayName("DataPredefinita")]
    public DateTime? DataPredefinita
    {
      get { return _dataPredefinita; }
      set { SetPropertyValue(nameof(DataPredefinita), ref _dataPredefinita, value); }
    }
    [DisplayName("TipoNatura")]
    public string TipoNatura
    {
      get { return _tiponatura; }
      set { SetPropertyValue(nameof(TipoNatura), ref _tiponatura, value); }
    }


    #endregion Properties

    #region Not Persistent Properties
    /// <summary>
    /// Read-only with no setter, so XPO does not persist it; it returns the string form of the Guid
    /// key.
    /// </summary>
    public string GuidKey { get { return this.Id.ToString(); } }

    /// <summary>
    /// Example: Codice "A1" with Descrizione "Pulizia" gives "A1, Pulizia".
    /// </summary>
    public string ScriviDescrizione => this.GetDescrizione(", ");

    /// <summary>
    /// The result always begins with the formatted code, and the separator and the description
    /// are appended only when the description is not blank.
    /// </summary>
    public string GetDescrizione(string separatore)
    {
      var output = "{Codice}".FormatWith(this);
      // IsNullOrWhiteSpace treats null, empty and whitespace-only text alike, so a description of
      // "  " adds neither the separator nor the spaces.
      if (!string.IsNullOrWhiteSpace(this.Descrizione))
      {
        output += separatore + this.Descrizione;
      }

      // FormatWith fills the {Codice} placeholder from this object's properties.
      return output;


    }
    #endregion
  }
}
