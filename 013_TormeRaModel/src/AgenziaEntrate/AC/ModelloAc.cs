/*
 * Defines two XPO-persisted entities for an AC model record. ModelloAc holds the header data tied
 * to one Condominio and a year, and RigaModelloAc holds each line with a person's identity,
 * address and amount. Each row belongs to one header through the paired "ModelloAc-RigaModelloAc"
 * association, and each row in turn owns its DatiFatturaModelloAc objects, so deleting a header
 * cascades down to rows and invoice data. Both types are bound to FluentValidation validators
 * through ValidatorAttribute. ModelloAc also implements IDocumentoEsportabile, giving a fixed
 * export folder and a PDF file name built from the condominio and year.
 */
using System;
using TormeRa.Common;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using TormeRa.Model.Documenti;
using FluentValidation.Attributes;
using FluentValidation;
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using Enums = TormeRa.Common.Enums;

namespace TormeRa.Model.AgenziaEntrate.AC
{
    /// <summary>
    /// Its constructor registers no rules, so a ModelloAc validated through it reports no errors.
    /// </summary>
    public class ModelloAcValidator : AbstractValidator<ModelloAc>
    {
        public ModelloAcValidator()
        {
        }
    }

    /// <summary>
    /// ValidatorAttribute binds the entity to ModelloAcValidator for any validator factory that
    /// reads the attribute, with no separate registration needed.
    /// </summary>
    [ValidatorAttribute(typeof(ModelloAcValidator))]
    public class ModelloAc : ConvertedEntity<Guid>, IDocumentoEsportabile
    {
        public ModelloAc() : base() { }
        /// <summary>
        /// XPO uses the Session overload to create or load an object within a given session.
        /// </summary>
        public ModelloAc(Session session) : base(session) { }

        /// <summary>
        /// Each persistent property pairs a backing field with a setter that calls SetPropertyValue
        /// under the property's own name, so XPO tracks the change; the name string must match the
        /// property it belongs to.
        /// </summary>
        Condominio _condominio;
        /// <summary>
        /// The association name must equal the one on Condominio's side, which is how XPO pairs
        /// this reference with that collection.
        /// </summary>
        [Association("Condominio-ModelloAc"), DisplayName("Condominio")]
        public Condominio Condominio { get { return _condominio; } set { SetPropertyValue("Condominio", ref _condominio, value); } }

        int _anno;
        [DisplayName("Anno")]
        public int Anno { get { return _anno; } set { SetPropertyValue("Anno", ref _anno, value); } }

        decimal _sogliaCalcolo;
        [DisplayName("SogliaCalcolo")]
        public decimal SogliaCalcolo { get { return _sogliaCalcolo; } set { SetPropertyValue("SogliaCalcolo", ref _sogliaCalcolo, value); } }

        DateTime _dataGenerazione;
        [DisplayName("DataGenerazione")]
        public DateTime DataGenerazione { get { return _dataGenerazione; } set { SetPropertyValue("DataGenerazione", ref _dataGenerazione, value); } }

        /// <summary>
        /// Size sets the column length: 16 matches the length of an Italian codice fiscale and 11 a
        /// partita IVA; the setters do not trim or check longer values.
        /// </summary>
        string _codiceFiscale;
        [Size(16), DisplayName("CodiceFiscale")]
        public string CodiceFiscale { get { return _codiceFiscale; } set { SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value); } }

        string _partitaIva;
        [Size(11), DisplayName("PartitaIva")]
        public string PartitaIva { get { return _partitaIva; } set { SetPropertyValue("PartitaIva", ref _partitaIva, value); } }

        string _denominazione;
        [Size(250), DisplayName("Denominazione")]
        public string Denominazione { get { return _denominazione; } set { SetPropertyValue("Denominazione", ref _denominazione, value); } }

        string _comuneDomicilio;
        [Size(250), DisplayName("ComuneDomicilio")]
        public string ComuneDomicilio { get { return _comuneDomicilio; } set { SetPropertyValue("ComuneDomicilio", ref _comuneDomicilio, value); } }

        /// <summary>
        /// With no Size attribute, this column takes XPO's default string length; NumeroFattura
        /// further down does too.
        /// </summary>
        string _provinciaDomicilio;
        [DisplayName("ProvinciaDomicilio")]
        public string ProvinciaDomicilio { get { return _provinciaDomicilio; } set { SetPropertyValue("ProvinciaDomicilio", ref _provinciaDomicilio, value); } }

        string _indirizzo;
        [Size(400), DisplayName("Indirizzo")]
        public string Indirizzo { get { return _indirizzo; } set { SetPropertyValue("Indirizzo", ref _indirizzo, value); } }

        string _codiceComune;
        [Size(5), DisplayName("CodiceComune")]
        public string CodiceComune { get { return _codiceComune; } set { SetPropertyValue("CodiceComune", ref _codiceComune, value); } }

        string _tipoCatasto;
        [Size(1), DisplayName("TipoCatasto")]
        public string TipoCatasto { get { return _tipoCatasto; } set { SetPropertyValue("TipoCatasto", ref _tipoCatasto, value); } }

        string _tipoImmobile;
        [Size(1), DisplayName("TipoImmobile")]
        public string TipoImmobile { get { return _tipoImmobile; } set { SetPropertyValue("TipoImmobile", ref _tipoImmobile, value); } }

        string _documentoCatastale;
        [Size(16), DisplayName("DocumentoCatastale")]
        public string DocumentoCatastale { get { return _documentoCatastale; } set { SetPropertyValue("DocumentoCatastale", ref _documentoCatastale, value); } }

        string _foglio;
        [Size(16), DisplayName("Foglio")]
        public string Foglio { get { return _foglio; } set { SetPropertyValue("Foglio", ref _foglio, value); } }

        string _particellaA;
        [Size(16), DisplayName("ParticellaA")]
        public string ParticellaA { get { return _particellaA; } set { SetPropertyValue("ParticellaA", ref _particellaA, value); } }

        string _particellaB;
        [Size(16), DisplayName("ParticellaB")]
        public string ParticellaB { get { return _particellaB; } set { SetPropertyValue("ParticellaB", ref _particellaB, value); } }

        string _subalterno;
        [Size(16), DisplayName("Subalterno")]
        public string Subalterno { get { return _subalterno; } set { SetPropertyValue("Subalterno", ref _subalterno, value); } }

        /// <summary>
        /// Nullable, so a model without an accatastamento request stores NULL rather than
        /// DateTime.MinValue.
        /// </summary>
        DateTime? _dataDomandaAccatastamento;
        [DisplayName("DataDomandaAccatastamento")]
        public DateTime? DataDomandaAccatastamento { get { return _dataDomandaAccatastamento; } set { SetPropertyValue("DataDomandaAccatastamento", ref _dataDomandaAccatastamento, value); } }

        string _numeroDomandaAccatastamento;
        [Size(16), DisplayName("NumeroDomandaAccatastamento")]
        public string NumeroDomandaAccatastamento { get { return _numeroDomandaAccatastamento; } set { SetPropertyValue("NumeroDomandaAccatastamento", ref _numeroDomandaAccatastamento, value); } }

        string _provinciaDomandaAccatastamento;
        [Size(2), DisplayName("ProvinciaDomandaAccatastamento")]
        public string ProvinciaDomandaAccatastamento { get { return _provinciaDomandaAccatastamento; } set { SetPropertyValue("ProvinciaDomandaAccatastamento", ref _provinciaDomandaAccatastamento, value); } }

        /// <summary>
        /// Aggregated rows are saved and deleted together with the header, and DeleteOnRemove
        /// deletes a row from the store when it is removed from this collection instead of only
        /// unlinking it.
        /// </summary>
        [Aggregated, Association("ModelloAc-RigaModelloAc"), DeleteOnRemove]
        public XPCollection<RigaModelloAc> Righe { get { return GetCollection<RigaModelloAc>("Righe"); } }

        bool _inviato;
        [System.ComponentModel.DisplayName("Inviato")]
        public bool Inviato { get { return _inviato; } set { SetPropertyValue("Inviato", ref _inviato, value); } }

        /// <summary>
        /// Nothing in this class reads Inviato or Bloccato; setting Bloccato does not by itself
        /// stop other properties from changing.
        /// </summary>
        bool _bloccato;
        [System.ComponentModel.DisplayName("Bloccato")]
        public bool Bloccato { get { return _bloccato; } set { SetPropertyValue("Bloccato", ref _bloccato, value); } }

        Enums.TipoFatturazione _statoFatturazione;
        [System.ComponentModel.DisplayName("StatoFatturazione")]
        public Enums.TipoFatturazione StatoFatturazione { get { return _statoFatturazione; } set { SetPropertyValue("StatoFatturazione", ref _statoFatturazione, value); } }

        string _numeroFattura;
        [System.ComponentModel.DisplayName("NumeroFattura")]
        public string NumeroFattura { get { return _numeroFattura; } set { SetPropertyValue("NumeroFattura", ref _numeroFattura, value); } }

        /// <summary>
        /// Returns the constant "AC" whatever the instance holds, so every model shares one export
        /// folder name.
        /// </summary>
        public string GetCartellaEsportazione()
        {
            return "AC";
        }

        /// <summary>
        /// Formats Condominio.Denominazione and Anno, then passes the text through
        /// SafeRemoveFileNameInvalidChars; with Denominazione "Alfa" and Anno 1 the format step
        /// gives "Alfa - Modello AC - 1.pdf". The getter dereferences Condominio without a check,
        /// so it must be set before this is read.
        /// </summary>
        public string NomeFileConEstensione
        {
            get { return string.Format("{0} - Modello AC - {1}.pdf", Condominio.Denominazione, Anno).SafeRemoveFileNameInvalidChars(); }
        }
    }

    /// <summary>
    /// Registers no rules either, so rows pass validation as they are.
    /// </summary>
    public class RigaModelloAcValidator : AbstractValidator<RigaModelloAc>
    {
        public RigaModelloAcValidator()
        {
        }
    }

    [ValidatorAttribute(typeof(RigaModelloAcValidator))]
    public class RigaModelloAc : ConvertedEntity<Guid>
    {
        public RigaModelloAc() : base() { }
        public RigaModelloAc(Session session) : base(session) { }

        /// <summary>
        /// Other end of the header's Righe collection under the same association name; XPO keeps
        /// both ends in step, so assigning Modello is how a row joins a header.
        /// </summary>
        ModelloAc _modello;
        [Association("ModelloAc-RigaModelloAc"),DisplayName("Modello")]
        public ModelloAc Modello { get { return _modello; } set { SetPropertyValue("Modello", ref _modello, value); } }

        string _codiceFiscale;
        [Size(16), DisplayName("CodiceFiscale")]
        public string CodiceFiscale { get { return _codiceFiscale; } set { SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value); } }

        string _partitaIva;
        [Size(11), DisplayName("PartitaIva")]
        public string PartitaIva { get { return _partitaIva; } set { SetPropertyValue("PartitaIva", ref _partitaIva, value); } }

        string _cognomeDenominazione;
        [Size(250), DisplayName("CognomeDenominazione")]
        public string CognomeDenominazione { get { return _cognomeDenominazione; } set { SetPropertyValue("CognomeDenominazione", ref _cognomeDenominazione, value); } }

        string _nome;
        [Size(250), DisplayName("Nome")]
        public string Nome { get { return _nome; } set { SetPropertyValue("Nome", ref _nome, value); } }

        /// <summary>
        /// An unset row holds default(Sesso).
        /// </summary>
        Anagrafiche.Sesso _sesso;
        [DisplayName("Sesso")]
        public Anagrafiche.Sesso Sesso { get { return _sesso; } set { SetPropertyValue("Sesso", ref _sesso, value); } }
        
        DateTime? _dataNascita;
        [DisplayName("DataNascita")]
        public DateTime? DataNascita { get { return _dataNascita; } set { SetPropertyValue("DataNascita", ref _dataNascita, value); } }

        string _comuneNascita;
        [Size(250), DisplayName("ComuneNascita")]
        public string ComuneNascita { get { return _comuneNascita; } set { SetPropertyValue("ComuneNascita", ref _comuneNascita, value); } }

        string _provinciaNascita;
        /// <summary>
        /// Birth and domicile provinces allow 50 characters here, wider than the 2 of
        /// ProvinciaDomandaAccatastamento on ModelloAc.
        /// </summary>
        [Size(50), DisplayName("ProvinciaNascita")]
        public string ProvinciaNascita { get { return _provinciaNascita; } set { SetPropertyValue("ProvinciaNascita", ref _provinciaNascita, value); } }

        string _comuneDomicilio;
        [Size(250), DisplayName("ComuneDomicilio")]
        public string ComuneDomicilio { get { return _comuneDomicilio; } set { SetPropertyValue("ComuneDomicilio", ref _comuneDomicilio, value); } }

        string _provinciaDomicilio;
        [Size(50), DisplayName("ProvinciaDomicilio")]
        public string ProvinciaDomicilio { get { return _provinciaDomicilio; } set { SetPropertyValue("ProvinciaDomicilio", ref _provinciaDomicilio, value); } }

        string _indirizzo;
        [Size(400), DisplayName("Indirizzo")]
        public string Indirizzo { get { return _indirizzo; } set { SetPropertyValue("Indirizzo", ref _indirizzo, value); } }

        string _codiceStatoEstero;
        [Size(3), System.ComponentModel.DisplayName("CodiceStatoEstero")]
        public string CodiceStatoEstero { get { return _codiceStatoEstero; } set { SetPropertyValue("CodiceStatoEstero", ref _codiceStatoEstero, value); } }

        /// <summary>
        /// Importo is decimal for exact amounts; nothing here sums rows or compares them with
        /// SogliaCalcolo.
        /// </summary>
        decimal _importo;
        [DisplayName("Importo")]
        public decimal Importo { get { return _importo; } set { SetPropertyValue("Importo", ref _importo, value); } }

        /// <summary>
        /// Invoice data is owned by the row as rows are owned by the header, so deleting a
        /// ModelloAc cascades through its rows to their DatiFatturaModelloAc objects.
        /// </summary>
        [Aggregated, Association("RigaModelloAc-DatiFatturaModelloAc"), DeleteOnRemove]
        public XPCollection<DatiFatturaModelloAc> Fatture { get { return GetCollection<DatiFatturaModelloAc>("Fatture"); } }
    }
}
