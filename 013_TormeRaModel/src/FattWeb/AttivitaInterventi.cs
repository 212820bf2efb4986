/*
 * Maps an activity record to the CHA_AttivitaInterventi table through XPO. It links to
 * StudioAmministratori, ReferenteStudio, Operatore, Condominio, Soggetto and TipologiaAttivita
 * records, and stores text fields, two amounts, a nullable status and an insertion time.
 * Descrizione, Referente and Note shorten their input inside the setter before SetPropertyValue
 * runs, so the stored value and the change check both see the shortened text. The linked validator
 * has no rules, so nothing beyond these cuts limits the values.
 */
using TormeRa.Common;
using TormeRa.Common.Extensions;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.FattWeb
{
	[Validator(typeof(AttivitaInterventiValidator))]
	[Persistent("CHA_AttivitaInterventi")]
	public class AttivitaInterventi : ConvertedEntity<Guid>
	{
    #region Constructors

    public AttivitaInterventi() : base() { }
    public AttivitaInterventi(Session session) : base(session) { }

    #endregion Constructors

    #region Fields
    
    string _descrizione;
    string _note;
    StudioAmministratori _studio;
    TormeRa.Model.Anagrafiche.ReferenteStudio _referentestudio;
    Operatore _operatore;
    TormeRa.Model.Condomini.Condominio _condominio;
    TormeRa.Model.Anagrafiche.Soggetto _soggetto;
    int? _stato;
    decimal _importo;
    decimal _importoFatturato;
    string _referenteCliente;
    bool _chsgeneration;
    DateTime _dataInserimento;
    string _referente;
    TipologiaAttivita _tipoligaattivita;
    #endregion Fields
    #region Properties

    [DisplayName("Descrizione")]
    public string Descrizione
    {
      get { return _descrizione; }
      set
      {
        // Cutting before SetPropertyValue means a longer string whose first 100 characters equal
        // the stored text counts as no change. Example: a 130-character text keeps only its first
        // 100 characters.
        value = value.SafeSubstring(0, 100);
        SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
      }
    }
    [DisplayName("Operatore")]
    public Operatore Operatore
    {
      get { return _operatore; }
      set { SetPropertyValue(nameof(Operatore), ref _operatore, value); }
    }
    [DisplayName("ReferenteCliente")]
    public string ReferenteCliente
    {
      get { return _referenteCliente; }
      set { SetPropertyValue(nameof(ReferenteCliente), ref _referenteCliente, value); }
    }
    [DisplayName("DataInserimento")]
    public DateTime DataInserimento
    {
      get { return _dataInserimento; }
      set { SetPropertyValue(nameof(DataInserimento), ref _dataInserimento, value); }
    }
    [DisplayName("Referente")]
    [Size(200)]
    public string Referente
    {
      get { return _referente; }
      set
      {
        // The 200 bound matches the Size(200) column, so an over-long Referente is shortened here
        // instead of reaching the column at full length.
        value = value.SafeSubstring(0, 200);
        SetPropertyValue(nameof(Referente), ref _referente, value);
      }
    }
    [DisplayName("TipologiaAttivita")]
    [Size(200)]
    public TipologiaAttivita TipologiaAttivita
    {
      get { return _tipoligaattivita; }
      set { SetPropertyValue(nameof(TipologiaAttivita), ref _tipoligaattivita, value); }
    }
    [DisplayName("ReferenteStudio")]
    public TormeRa.Model.Anagrafiche.ReferenteStudio ReferenteStudio
    {
      get { return _referentestudio; }
      set { SetPropertyValue(nameof(ReferenteStudio), ref _referentestudio, value); }
    }
    [DisplayName("Note")]
    [Size(250)]
    public string Note
    {
      get { return _note; }
      set
      {
        // Same pattern with 250, kept in step with Size(250); if one is changed without the other,
        // longer notes either exceed the column or are cut earlier than it allows.
        value = value.SafeSubstring(0, 250);
        SetPropertyValue(nameof(Note), ref _note, value);
      }
    }
    [DisplayName("Importo")]
    [DbType("decimal(10,2)")]
    public decimal Importo
    {
      get { return _importo; }
      set { SetPropertyValue(nameof(Importo), ref _importo, value); }
    }
    [DisplayName("ImportoFatturato")]
    public decimal ImportoFatturato
    {
      get { return _importoFatturato; }
      set { SetPropertyValue(nameof(ImportoFatturato), ref _importoFatturato, value); }
    }
    /// <summary>
    /// Backed by the field _chsgeneration, while the name passed to SetPropertyValue is the
    /// property's, so notifications report ELRATIA_Generation.
    /// </summary>
    [DisplayName("ELRATIA_Generation")]
    public bool ELRATIA_Generation
    {
      get { return _chsgeneration; }
      set { SetPropertyValue(nameof(ELRATIA_Generation), ref _chsgeneration, value); }
    }
    [DisplayName("Stato")]
    [Size(250)]
    public int? Stato
    {
      get { return _stato; }
      set { SetPropertyValue(nameof(Stato), ref _stato, value); }
    }
    [DisplayName("Studio")]
    public StudioAmministratori Studio
    {
      get { return _studio; }
      set { SetPropertyValue(nameof(Studio), ref _studio, value); }
    }
    [DisplayName("Condominio")]
    public TormeRa.Model.Condomini.Condominio Condominio
    {
      get { return _condominio; }
      set { SetPropertyValue(nameof(Condominio), ref _condominio, value); }
    }
    [DisplayName("Soggetto")]
    public TormeRa.Model.Anagrafiche.Soggetto Soggetto
    {
      get { return _soggetto; }
      set { SetPropertyValue(nameof(Soggetto), ref _soggetto, value); }
    }

    #endregion Properties

    #region Not Persistent Properties

    #endregion
  }
}
