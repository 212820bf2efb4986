/*
 * Persists one line tied to an activity or intervention in CHA_ArticoliAttivitaInterventi. The
 * line links to a Condominio, Soggetto, ArticoloServizio and AttivitaInterventi, and carries
 * quantity, rate, discount or surcharge, VAT data, billing flags and ELRATIA section fields.
 * Several string setters truncate the value before SetPropertyValue so that it fits its column.
 * GetDescrizione assembles a readable line from the linked activity, the description, the note and
 * the date. The attached validator declares no rules.
 */
using FluentValidation.Attributes;
using DevExpress.Xpo;
using System;
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using FluentValidation;
using TormeRa.Common.Enums;

namespace TormeRa.Model.FattWeb
{
    /// <summary>
    /// The empty constructor registers no rules, so validating an instance reports no errors.
    /// </summary>
    public class ArticoliAttivitaInterventiValidator : AbstractValidator<ArticoliAttivitaInterventi>
    {
        public ArticoliAttivitaInterventiValidator()
        {
        }
    }

    [Validator(typeof(ArticoliAttivitaInterventiValidator))]
    [Persistent("CHA_ArticoliAttivitaInterventi")]
    public class ArticoliAttivitaInterventi: TormeRa.Common.TrackedEntity<System.Guid>
    {
        public ArticoliAttivitaInterventi()
        {
        }

        public ArticoliAttivitaInterventi(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Reference properties hold other persistent objects, so XPO stores them as links to those
        /// entities' tables rather than copying their data.
        /// </summary>
        private Condominio _condominio;
        [DisplayName("Condominio")]
        public Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue(nameof(Condominio), ref _condominio, value); }
        }

        private Soggetto _soggetto;
        [DisplayName("Soggetto")]
        public Soggetto Soggetto
        {
            get { return _soggetto; }
            set { SetPropertyValue(nameof(Soggetto), ref _soggetto, value); }
        }

        private ArticoloServizio _articoloServizio;
        [DisplayName("ArticoloServizio")]
        public ArticoloServizio ArticoloServizio 
        {
            get { return _articoloServizio; }
            set { SetPropertyValue(nameof(ArticoloServizio), ref _articoloServizio, value); }
        }

        private AttivitaInterventi _attivitaIntervento;
        [DisplayName("AttivitaInterventi")]
        public AttivitaInterventi AttivitaInterventi
        {
            get { return _attivitaIntervento; }
            set { SetPropertyValue(nameof(AttivitaInterventi), ref _attivitaIntervento, value); }
        }

        /// <summary>
        /// Size(10) limits the column to 10 characters, but unlike Descrizione the setter does not
        /// truncate.
        /// </summary>
        private String _tipoScontoMaggiorazione;
        [DisplayName("TipoScontoMaggiorazione")]
        [Size(10)]
        public String TipoScontoMaggiorazione
        {
            get { return _tipoScontoMaggiorazione; }
            set { SetPropertyValue(nameof(TipoScontoMaggiorazione), ref _tipoScontoMaggiorazione, value); }
        }

        /// <summary>
        /// decimal(18,2) allows 16 digits before the point and 2 after, so the largest value is
        /// 9999999999999999.99.
        /// </summary>
        private Decimal _importoScontoMaggiorazione;
        [DisplayName("ImportoScontoMaggiorazione")]
        [DbType("decimal(18,2)")]
        public Decimal ImportoScontoMaggiorazione
        {
            get { return _importoScontoMaggiorazione; }
            set { SetPropertyValue(nameof(ImportoScontoMaggiorazione), ref _importoScontoMaggiorazione, value); }
        }

        private Decimal _percentualeScontoMaggiorazione;
        [DisplayName("PercentualeScontoMaggiorazione")]
        [DbType("decimal(18,2)")]
        public Decimal PercentualeScontoMaggiorazione
        {
            get { return _percentualeScontoMaggiorazione; }
            set { SetPropertyValue(nameof(PercentualeScontoMaggiorazione), ref _percentualeScontoMaggiorazione, value); }
        }

        /// <summary>
        /// decimal(10,2) is narrower, with 8 integer digits, so the largest value is 99999999.99.
        /// Tariffa uses the same precision.
        /// </summary>
        private Decimal _quantita;
        [DisplayName("Quantita")]
        [DbType("decimal(10, 2)")]
        public Decimal Quantita
        {
            get { return _quantita; }
            set { SetPropertyValue(nameof(Quantita), ref _quantita, value); }
        }

        private String _descrizione;
        [DisplayName("Descrizione")]
        [Size(1000)]
        public String Descrizione
        {
            get { return _descrizione; }
            // Cutting to 1000 characters before SetPropertyValue keeps the value inside the
            // Size(1000) column, so longer input is shortened to that length rather than stored
            // whole.
            set { value=value.SafeSubstring(0,1000);SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        private bool _fatturato;
        [DisplayName("Fatturato")]
        public bool Fatturato
        {
            get { return _fatturato; }
            set { SetPropertyValue(nameof(Fatturato), ref _fatturato, value); }
        }

        /// <summary>
        /// GetDescrizione uses only the date part of this value, and no DisplayName is set on the
        /// property.
        /// </summary>
        private DateTime _data;
        public DateTime Data
        {
            get { return _data; }
            set { SetPropertyValue(nameof(Data), ref _data, value); }
        }

        private Decimal _tariffa;
        [DisplayName("Tariffa")]
        [DbType("decimal(10,2)")]
        public Decimal Tariffa
        {
            get { return _tariffa; }
            set { SetPropertyValue(nameof(Tariffa), ref _tariffa, value); }
        }

        private Boolean _daFatturare;
        [DisplayName("DaFatturare")]
        public Boolean DaFatturare
        {
            get { return _daFatturare; }
            set { SetPropertyValue(nameof(DaFatturare), ref _daFatturare, value); }
        }

        private String _note;
        [DisplayName("Note")]
        [Size(500)]
        public String Note
        {
            get { return _note; }
            // Cut to 500 characters, matching Size(500).
            set { value=value.SafeSubstring(0, 500); SetPropertyValue(nameof(Note), ref _note, value); }
        }

        /// <summary>
        /// Nullable, so besides true and false it can stay null, which readers must handle as a
        /// third case.
        /// </summary>
        private Boolean? _ritenuta;

        [DisplayName("Ritenuta")]
        public Boolean? Ritenuta
        {
            get { return _ritenuta; }
            set { SetPropertyValue(nameof(Ritenuta), ref _ritenuta, value); }
        }

        private String _tiponatura;
        [DisplayName("TipoNatura")]
        public String TipoNatura
        {
            get { return _tiponatura; }
            // There is no Size attribute here, but the setter still caps the value at 100
            // characters. IdProspetto and CDRiga_Sezione do the same.
            set { value=value.SafeSubstring(0, 100); SetPropertyValue(nameof(TipoNatura), ref _tiponatura, value); }
        }

        private decimal _aliquotaiva;
        [DisplayName("AliquotaIva")]
        public decimal AliquotaIva
        {
            get { return _aliquotaiva; }
            set { SetPropertyValue(nameof(AliquotaIva), ref _aliquotaiva, value); }
        }

        private String _idProspetto;
        [DisplayName("IdProspetto")]
        public String IdProspetto
        {
            get { return _idProspetto; }
            set { value=value.SafeSubstring(0, 100); SetPropertyValue(nameof(IdProspetto), ref _idProspetto, value); }
        }

        /// <summary>
        /// Neither truncated nor given a Size attribute, so its length limit comes from XPO's
        /// default string mapping.
        /// </summary>
        private String _idArticoli;
        [DisplayName("IdArticoli")]
        public String IdArticoli
        {
            get { return _idArticoli; }
            set { SetPropertyValue(nameof(IdArticoli), ref _idArticoli, value); }
        }


        /// <summary>
        /// Size(1600) widens the column, and the setter passes the value through unchanged.
        /// </summary>
        private String _idProspetti;
        [DisplayName("IdProspetti")]
        [Size(1600)]
        public String IdProspetti
        {
            get { return _idProspetti; }
            set { SetPropertyValue(nameof(IdProspetti), ref _idProspetti, value); }
        }


        private bool _chsgeneration;
        [DisplayName("ELRATIA_Generation")]
        public bool ELRATIA_Generation
        {
            get { return _chsgeneration; }
            set { SetPropertyValue(nameof(ELRATIA_Generation), ref _chsgeneration, value); }
        }

        private string _cdriga_sezione;
        [DisplayName("CDRiga_Sezione")]
        public string CDRiga_Sezione
        {
            get { return _cdriga_sezione; }
            set { value =value.SafeSubstring(0, 100); SetPropertyValue(nameof(CDRiga_Sezione), ref _cdriga_sezione, value); }
        }

        private TipoSezione _sezione_elratia;
        [DisplayName("Sezione_ELRATIA")]
        public TipoSezione Sezione_ELRATIA
        {
            get { return _sezione_elratia; }
            set { SetPropertyValue(nameof(Sezione_ELRATIA), ref _sezione_elratia, value); }
        }

        /// <summary>
        /// Plain concatenation turns null parts into empty strings, so a null Note leaves two
        /// spaces and a null AttivitaInterventi yields a leading space. For example, activity text
        /// "A", Descrizione "X" and Note null give "A X  Attivita del " followed by the date. In
        /// the dd/MM/yyyy format, '/' is replaced by the current culture's date separator.
        /// </summary>
        public string GetDescrizione =>
            AttivitaInterventi?.Descrizione + " " + Descrizione + " " + Note + " Attivita del " + Data.Date.ToString("dd/MM/yyyy");

        /// <summary>
        /// Id rendered as text. Unlike the sibling entities, this property has no DbType attribute.
        /// </summary>
        [DisplayName("GuidKey")]
        public string GuidKey => this.Id.ToString();
    }
}
