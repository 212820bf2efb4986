/*
 * Stores one 2015 Modello 770 declaration as a DevExpress XPO object graph. Modello770_2015 is the
 * root and owns the signatory, condominium, SS sheet and SX sheet objects, plus the Fornitori and
 * RigheST collections. For new objects, AfterConstruction creates the owned objects in the root's
 * session, and the condominium creates its own address objects the same way, so other members can
 * dereference them. Totals the base class asks for are summed from RigheST on each read.
 * AggiornaSX writes derived SX figures that CreditiDaUtilizzare reads back, so it must run after
 * RigheST changes. Each type is tied to a FluentValidation validator that declares no rules of its
 * own.
 */
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Linq;
using System.Xml.Serialization;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using TormeRa.Model.AgenziaEntrate.M770.A2015;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2015
{
    /// <summary>
    /// Bound to Modello770_2015 through the Validator attribute below. Its constructor adds no
    /// rules, so validation applies only what Modello770BaseValidator defines.
    /// </summary>
    public class Modello770_2015Validator : Modello770BaseValidator<Modello770_2015>
    {
        public Modello770_2015Validator()
        {          
        }
    }

    /// <summary>
    /// Root of the declaration. Each property stores its value through SetPropertyValue, which lets
    /// XPO record the change and mark the object modified. The overrides further down answer the
    /// base class from RigheST, Fornitori, ProspettoSS and ProspettoSX.
    /// </summary>
    [Validator(typeof(Modello770_2015Validator))]
    public class Modello770_2015 : Modello770Base
    {
        /// <summary>
        /// Nullable, so having no date is a valid stored state. GetDataImpegno and SetDataImpegno
        /// read and write exactly this property.
        /// </summary>
        [DisplayName("DataImpegno")]
        public DateTime? DataImpegno
        {
            get { return _dataImpegno; }
            set { SetPropertyValue("DataImpegno", ref _dataImpegno, value); }
        }

        #region Sezioni
        /// <summary>
        /// AggiornaDatiIntermediario overwrites this flag and RicezioneAvvisoTelematico on every
        /// call, even with false. The string intermediary fields, by contrast, are replaced only
        /// when the incoming text is non-blank.
        /// </summary>
        [DisplayName("InvioAvvisoTelematicoIntermediario")]
        public bool InvioAvvisoTelematicoIntermediario
        {
            get { return _invioAvvisoTelematicoIntermediario; }
            set { SetPropertyValue("InvioAvvisoTelematicoIntermediario", ref _invioAvvisoTelematicoIntermediario, value); }
        }

        [DisplayName("InvioImpegno")]
        public string InvioImpegno
        {
            get { return _invioImpegno; }
            set { SetPropertyValue("InvioImpegno", ref _invioImpegno, value); }
        }

        [DisplayName("InvioFirmaIntermediario")]
        public string InvioFirmaIntermediario
        {
            get { return _invioFirmaIntermediario; }
            set { SetPropertyValue("InvioFirmaIntermediario", ref _invioFirmaIntermediario, value); }
        }

        [DisplayName("CodiceFiscaleIntermediario")]
        public string CodiceFiscaleIntermediario
        {
            get { return _codiceFiscaleIntermediario; }
            set { SetPropertyValue("CodiceFiscaleIntermediario", ref _codiceFiscaleIntermediario, value); }
        }

        [DisplayName("RicezioneAvvisoTelematico")]
        public bool RicezioneAvvisoTelematico
        {
            get { return _ricezioneAvvisoTelematico; }
            set { SetPropertyValue("RicezioneAvvisoTelematico", ref _ricezioneAvvisoTelematico, value); }
        }

        [DisplayName("NumeroIscrizioneAlboCaf")]
        public string NumeroIscrizioneAlboCaf
        {
            get { return _numeroIscrizioneAlboCaf; }
            set { SetPropertyValue("NumeroIscrizioneAlboCaf", ref _numeroIscrizioneAlboCaf, value); }
        }

        [DisplayName("VistoCodiceFiscaleResponsabileCaf")]
        public string VistoCodiceFiscaleResponsabileCaf
        {
            get { return _vistoCodiceFiscaleResponsabileCaf; }
            set { SetPropertyValue("VistoCodiceFiscaleResponsabileCaf", ref _vistoCodiceFiscaleResponsabileCaf, value); }
        }

        [DisplayName("VistoCodiceFiscaleCaf")]
        public string VistoCodiceFiscaleCaf
        {
            get { return _vistoCodiceFiscaleCaf; }
            set { SetPropertyValue("VistoCodiceFiscaleCaf", ref _vistoCodiceFiscaleCaf, value); }
        }

        [DisplayName("VistoCodiceFiscaleProfessionista")]
        public string VistoCodiceFiscaleProfessionista
        {
            get { return _vistoCodiceFiscaleProfessionista; }
            set { SetPropertyValue("VistoCodiceFiscaleProfessionista", ref _vistoCodiceFiscaleProfessionista, value); }
        }

        [DisplayName("VistoFirma")]
        public bool VistoFirma
        {
            get { return _vistoFirma; }
            set { SetPropertyValue("VistoFirma", ref _vistoFirma, value); }
        }

        [DisplayName("DichiarazioneCorrettiva")]
        public bool DichiarazioneCorrettiva
        {
            get { return _dichiarazioneCorrettiva; }
            set { SetPropertyValue("DichiarazioneCorrettiva", ref _dichiarazioneCorrettiva, value); }
        }

        [DisplayName("DichiarazioneIntegrativa")]
        public bool DichiarazioneIntegrativa
        {
            get { return _dichiarazioneIntegrativa; }
            set { SetPropertyValue("DichiarazioneIntegrativa", ref _dichiarazioneIntegrativa, value); }
        }

        /// <summary>
        /// AfterConstruction sets this to COMPLETA for new declarations; no other member of this
        /// class changes it.
        /// </summary>
        [DisplayName("TipoDichiarazione")]
        public TipoDichiarazione770 TipoDichiarazione
        {
            get { return _tipoDichiarazione; }
            set { SetPropertyValue("TipoDichiarazione", ref _tipoDichiarazione, value); }
        }

        [DisplayName("CodiceFiscaleAltroSoggetto")]
        public string CodiceFiscaleAltroSoggetto
        {
            get { return _codiceFiscaleAltroSoggetto; }
            set { SetPropertyValue("CodiceFiscaleAltroSoggetto", ref _codiceFiscaleAltroSoggetto, value); }
        }

        /// <summary>
        /// Aggregated makes XPO treat the signatory as part of this declaration, saved and deleted
        /// with it. AggiornaDatiFirmatario writes into it and throws NullReferenceException if it
        /// is null.
        /// </summary>
        [Aggregated]
        [DisplayName("Amministratore")]
        public Modello770_2015_Amministratore Amministratore
        {
            get { return _amministratore; }
            set { SetPropertyValue("Amministratore", ref _amministratore, value); }
        }

        /// <summary>
        /// Created in AfterConstruction. SetCodiceAttivita writes through it with no null check.
        /// </summary>
        [Aggregated]
        [DisplayName("Condominio")]
        public Modello770_2015_Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue("Condominio", ref _condominio, value); }
        }

        /// <summary>
        /// Only RitenuteAcconto is read from this object here, by RitenuteInFattura.
        /// </summary>
        [Aggregated]
        [DisplayName("ProspettoSS")]
        public Modello770_2015_ProspettoSS ProspettoSS
        {
            get { return _prospettoSS; }
            set { SetPropertyValue("ProspettoSS", ref _prospettoSS, value); }
        }

        /// <summary>
        /// AggiornaSX fills its derived fields, and CreditiDaUtilizzare reads SX4_6 back from it.
        /// </summary>
        [Aggregated]
        [DisplayName("ProspettoSX")]
        public Modello770_2015_ProspettoSX ProspettoSX
        {
            get { return _prospettoSX; }
            set { SetPropertyValue("ProspettoSX", ref _prospettoSX, value); }
        }

        /// <summary>
        /// Association-backed collection: the association name must match the one on the reference
        /// from Modello770_2015_Fornitore back to this object. DeleteOnRemove makes removing an
        /// item delete it rather than just unlink it. NumeroFornitori returns its Count.
        /// </summary>
        [DeleteOnRemove]
        [Association("Modello770_2015-Modello770_2015_Fornitore")]
        [Aggregated]
        public XPCollection<Modello770_2015_Fornitore> Fornitori
        {
            get { return GetCollection<Modello770_2015_Fornitore>("Fornitori"); }
        }

        /// <summary>
        /// Source of every sum in this class. An empty collection makes each Sum return 0 and
        /// NumeroRigheST return 0. A row removed from the collection is deleted, not just detached.
        /// </summary>
        [DeleteOnRemove]
        [Association("Modello770_2015-Modello770_2015_RighaST")]
        [Aggregated]
        public XPCollection<Modello770_2015_RighaST> RigheST
        {
            get { return GetCollection<Modello770_2015_RighaST>("RigheST"); }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Both constructors only forward to the base. Child objects are created in
        /// AfterConstruction, not here.
        /// </summary>
        public Modello770_2015() : base() { }
        public Modello770_2015(Session session) : base(session) { }
        #endregion

        /// <summary>
        /// Backing fields. They are written only through the property setters, so XPO change
        /// tracking sees every change.
        /// </summary>
        private DateTime? _dataImpegno;
        private bool _invioAvvisoTelematicoIntermediario;
        private string _invioImpegno;
        private string _invioFirmaIntermediario;
        private string _codiceFiscaleIntermediario;
        private bool _ricezioneAvvisoTelematico;
        private string _numeroIscrizioneAlboCaf;
        private string _vistoCodiceFiscaleResponsabileCaf;
        private string _vistoCodiceFiscaleCaf;
        private string _vistoCodiceFiscaleProfessionista;
        private bool _vistoFirma;
        private bool _dichiarazioneCorrettiva;
        private bool _dichiarazioneIntegrativa;
        private TipoDichiarazione770 _tipoDichiarazione;
        private string _codiceFiscaleAltroSoggetto;
        private Modello770_2015_Amministratore _amministratore;
        private Modello770_2015_Condominio _condominio;
        private Modello770_2015_ProspettoSS _prospettoSS;
        private Modello770_2015_ProspettoSX _prospettoSX;

        /// <summary>
        /// Each row contributes ImportoVersato minus RitenuteOperate minus Interessi, and rows may
        /// be negative and offset one another. Example: rows giving 100-80-5 = 15 and 50-60-0 = -10
        /// total 5. The value is recomputed on every read and never cached.
        /// </summary>
        public override decimal VersamentiInEccesso
        {
            get => RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);
        }

        /// <summary>
        /// Sum of RitenuteOperate over RigheST, or 0 when the collection is empty.
        /// </summary>
        public override decimal RitenuteOperate => RigheST.Sum(x => x.RitenuteOperate);

        /// <summary>
        /// XPO calls this for newly created objects, not for ones loaded from storage, so loaded
        /// declarations keep whatever child references were persisted. The base runs first, then
        /// each child is built in this object's Session. Keeping the graph in one session is
        /// required by XPO for references between objects.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            this.Amministratore = new Modello770_2015_Amministratore(Session);
            this.Condominio = new Modello770_2015_Condominio(Session);
            this.ProspettoSS = new Modello770_2015_ProspettoSS(Session);
            this.ProspettoSX = new Modello770_2015_ProspettoSX(Session);

            // Default declaration type for a new declaration.
            this.TipoDichiarazione = TipoDichiarazione770.COMPLETA;
        }

        /// <summary>
        /// Copies the code onto the condominium as given; null and empty strings are stored
        /// unchanged.
        /// </summary>
        public override void SetCodiceAttivita(string codiceAttivitaAteco)
        {
            this.Condominio.CodiceAttivita = codiceAttivitaAteco;
        }

        /// <summary>
        /// The getters below compute their value on each read instead of storing it. The RigheST
        /// sums follow the rows as they change, while the ProspettoSS and ProspettoSX values are
        /// whatever those objects currently hold.
        /// </summary>
        public override DateTime? GetDataImpegno() => DataImpegno;
        /// <summary>
        /// Reads through ProspettoSS, so it throws if that reference is null.
        /// </summary>
        public override decimal RitenuteInFattura => ProspettoSS.RitenuteAcconto;
        public override decimal TotaleInteressi => RigheST.Sum(x => x.Interessi);
        /// <summary>
        /// Example: rows with ImportoVersato 100 and 50 give 150.
        /// </summary>
        public override decimal TotaleVersato => RigheST.Sum(x => x.ImportoVersato);
        public override int NumeroFornitori => Fornitori.Count;
        public override int NumeroRigheST => RigheST.Count;
        /// <summary>
        /// Returns whatever AggiornaSX last stored in SX4_6. Editing RigheST changes this value
        /// only after AggiornaSX runs again.
        /// </summary>
        public override decimal CreditiDaUtilizzare => ProspettoSX.SX4_6;

        /// <summary>
        /// Copies all eleven signatory fields without conditions, so a null or blank value in
        /// nuoviDatiFirmatario clears the stored one; AggiornaDatiIntermediario behaves
        /// differently. A null argument throws.
        /// </summary>
        public override void AggiornaDatiFirmatario(DatiFirmatario nuoviDatiFirmatario)
        {
            Amministratore.CodiceCarica = nuoviDatiFirmatario.CodiceCarica;
            Amministratore.CodiceFiscale = nuoviDatiFirmatario.CodiceFiscale;
            Amministratore.CodiceFiscaleEnte = nuoviDatiFirmatario.CodiceFiscaleEnte;
            Amministratore.Cognome = nuoviDatiFirmatario.Cognome;
            Amministratore.ComuneNascita = nuoviDatiFirmatario.ComuneNascita;
            Amministratore.DataAperturaFallimento = nuoviDatiFirmatario.DataAperturaFallimento;
            Amministratore.DataCarica = nuoviDatiFirmatario.DataCarica;
            Amministratore.DataNascita = nuoviDatiFirmatario.DataNascita;
            Amministratore.Nome = nuoviDatiFirmatario.Nome;
            Amministratore.ProvinciaNascita = nuoviDatiFirmatario.ProvinciaNascita;
            Amministratore.Sesso = nuoviDatiFirmatario.Sesso;
        }

        /// <summary>
        /// Each string field is replaced only if the incoming value contains non-whitespace text,
        /// so null, "" or " " keeps the current value. The two flags are always copied. Example:
        /// CodiceFiscale "" and InvioImpegno "1" leave CodiceFiscaleIntermediario as it was and set
        /// InvioImpegno to "1". A null n throws.
        /// </summary>
        public override void AggiornaDatiIntermediario(DatiIntermediario n)
        {
            if (!string.IsNullOrWhiteSpace(n.CodiceFiscale))
            {
                CodiceFiscaleIntermediario = n.CodiceFiscale;
            }
            
            if (!string.IsNullOrWhiteSpace(n.FirmaIntermediario))
            {
                InvioFirmaIntermediario = n.FirmaIntermediario;
            }
            
            if (!string.IsNullOrWhiteSpace(n.NumeroIscrizioneAlboCaf))
            {
                NumeroIscrizioneAlboCaf = n.NumeroIscrizioneAlboCaf;
            }
            
            if (!string.IsNullOrWhiteSpace(n.InvioImpegno))
            {
                InvioImpegno = n.InvioImpegno;
            }

            InvioAvvisoTelematicoIntermediario = n.InvioAvvisoTelematicoIntermediario;
            RicezioneAvvisoTelematico = n.RicezioneAvvisoTelematico;
        }

        /// <summary>
        /// A null argument clears the date.
        /// </summary>
        public override void SetDataImpegno(DateTime? data)
        {
            DataImpegno = data;
        }

        /// <summary>
        /// Recomputes the SX sheet from RigheST and from values already on ProspettoSX. The steps
        /// run in order so each formula reads values written earlier in the same call: SX1_4 and
        /// SX4_5 first, then the copies, then SX4_6 and SX5_6, then SX33_Credito. SX4_2, SX4_3,
        /// SX5_2 and SX5_3 are read but never written here, so they keep their stored values.
        /// Throws if ProspettoSX is null.
        /// </summary>
        public override void AggiornaSX()
        {
            // SX.1, SX.2, SX.3, SX.4            
            decimal SX1_4 = RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi - x.ImportiScomputo + x.VersamentiEccesso);
            // Example row: versato 100, ritenute 80, interessi 5, scomputo 10, eccesso 3 gives
            // 100-80-5-10+3 = 8. The result is the sum of this figure over all rows.
            ProspettoSX.SX1_4 = SX1_4;

            // SX.4, SX.5
            decimal SX4_5 = RigheST.Sum(x => x.ImportiScomputo + x.VersamentiEccesso);
            // The same example row contributes 10+3 = 13.
            ProspettoSX.SX4_5 = SX4_5;

            // SX5 4 = SX4 
            ProspettoSX.SX5_5 = SX4_5;
            // TotaleCampiSX1 is read after SX1_4 was written in this call. SX4_4 and SX5_4 receive
            // the same value.
            ProspettoSX.SX4_4 = ProspettoSX.TotaleCampiSX1;
            ProspettoSX.SX5_4 = ProspettoSX.TotaleCampiSX1;

            //SX4 6
            ProspettoSX.SX4_6 = ProspettoSX.SX4_2 - ProspettoSX.SX4_3 + ProspettoSX.SX4_4 - ProspettoSX.SX4_5;
            // Uses the same formula as SX4_6, applied to the row-5 fields, and reads SX5_4 and
            // SX5_5 as assigned just above.
            ProspettoSX.SX5_6 = ProspettoSX.SX5_2 - ProspettoSX.SX5_3 + ProspettoSX.SX5_4 - ProspettoSX.SX5_5;

            // Example: SX4_2 = 20, SX4_3 = 5, SX4_4 = 8 and SX4_5 = 13 make SX4_6 = 20-5+8-13 =
            // 10. That value is copied here and is also what CreditiDaUtilizzare returns.
            ProspettoSX.SX33_Credito = ProspettoSX.SX4_6;
        }
    }

    /// <summary>
    /// Declares no rules, so FluentValidation reports every Modello770_2015_Amministratore as
    /// valid.
    /// </summary>
    public class Modello770_2015_AmministratoreValidator : AbstractValidator<Modello770_2015_Amministratore>
    {
        public Modello770_2015_AmministratoreValidator()
        {
        }
    }

    /// <summary>
    /// Signatory data. Its string members carry XPO Size attributes that set column widths.
    /// AggiornaDatiFirmatario on the parent overwrites every field at once.
    /// </summary>
    [Validator(typeof(Modello770_2015_AmministratoreValidator))]
    public class Modello770_2015_Amministratore : TrackedEntity<Guid>
    {
        /// <summary>
        /// Size sets the column width to 16; the setter itself does not check length.
        /// </summary>
        [Size(16)]
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value); }
        }

        [Size(2)]
        [DisplayName("CodiceCarica")]
        public string CodiceCarica
        {
            get { return _codiceCarica; }
            set { SetPropertyValue("CodiceCarica", ref _codiceCarica, value); }
        }

        [DisplayName("DataAperturaFallimento")]
        public DateTime? DataAperturaFallimento
        {
            get { return _dataAperturaFallimento; }
            set { SetPropertyValue("DataAperturaFallimento", ref _dataAperturaFallimento, value); }
        }

        [DisplayName("DataCarica")]
        public DateTime? DataCarica
        {
            get { return _dataCarica; }
            set { SetPropertyValue("DataCarica", ref _dataCarica, value); }
        }

        [Size(120)]
        [DisplayName("Cognome")]
        public string Cognome
        {
            get { return _cognome; }
            set { SetPropertyValue("Cognome", ref _cognome, value); }
        }

        [Size(120)]
        [DisplayName("Nome")]
        public string Nome
        {
            get { return _nome; }
            set { SetPropertyValue("Nome", ref _nome, value); }
        }

        [Size(1)]
        [DisplayName("Sesso")]
        public string Sesso
        {
            get { return _sesso; }
            set { SetPropertyValue("Sesso", ref _sesso, value); }
        }

        [DisplayName("DataNascita")]
        public DateTime? DataNascita
        {
            get { return _dataNascita; }
            set { SetPropertyValue("DataNascita", ref _dataNascita, value); }
        }

        [Size(120)]
        [DisplayName("ComuneNascita")]
        public string ComuneNascita
        {
            get { return _comuneNascita; }
            set { SetPropertyValue("ComuneNascita", ref _comuneNascita, value); }
        }

        [Size(2)]
        [DisplayName("ProvinciaNascita")]
        public string ProvinciaNascita
        {
            get { return _provinciaNascita; }
            set { SetPropertyValue("ProvinciaNascita", ref _provinciaNascita, value); }
        }

        /// <summary>
        /// Width 11, narrower than the 16 used for CodiceFiscale.
        /// </summary>
        [Size(11)]
        [DisplayName("CodiceFiscaleEnte")]
        public string CodiceFiscaleEnte
        {
            get { return _codiceFiscaleEnte; }
            set { SetPropertyValue("CodiceFiscaleEnte", ref _codiceFiscaleEnte, value); }
        }


        public Modello770_2015_Amministratore() : base()
        {
        }

        public Modello770_2015_Amministratore(Session session) : base(session)
        {
        }
        
        #region Private Fields
        private string _codiceFiscale;
        private string _codiceCarica;
        private DateTime? _dataAperturaFallimento;
        private DateTime? _dataCarica;
        private string _cognome;
        private string _nome;
        private string _sesso;
        private DateTime? _dataNascita;
        private string _comuneNascita;
        private string _provinciaNascita;
        private string _codiceFiscaleEnte;
        #endregion
    }

    /// <summary>
    /// Declares no rules, so every condominium validates as correct.
    /// </summary>
    public class Modello770_2015_CondominioValidator : AbstractValidator<Modello770_2015_Condominio>
    {
        public Modello770_2015_CondominioValidator()
        {
        }
    }

    /// <summary>
    /// Condominium data. Unlike the signatory, none of its members has a Size attribute, so its
    /// strings use XPO's default column size.
    /// </summary>
    [Validator(typeof(Modello770_2015_CondominioValidator))]
    public class Modello770_2015_Condominio : TrackedEntity<Guid>
    {
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value); }
        }

        [DisplayName("Denominazione")]
        public string Denominazione
        {
            get { return _denominazione; }
            set { SetPropertyValue("Denominazione", ref _denominazione, value); }
        }

        /// <summary>
        /// Written by SetCodiceAttivita on the parent declaration.
        /// </summary>
        [DisplayName("CodiceAttivita")]
        public string CodiceAttivita
        {
            get { return _codiceAttivita; }
            set { SetPropertyValue("CodiceAttivita", ref _codiceAttivita, value); }
        }

        [DisplayName("Stato")]
        public string Stato
        {
            get { return _stato; }
            set { SetPropertyValue("Stato", ref _stato, value); }
        }

        [DisplayName("NaturaGiuridica")]
        public string NaturaGiuridica
        {
            get { return _naturaGiuridica; }
            set { SetPropertyValue("NaturaGiuridica", ref _naturaGiuridica, value); }
        }

        [DisplayName("Situazione")]
        public string Situazione
        {
            get { return _situazione; }
            set { SetPropertyValue("Situazione", ref _situazione, value); }
        }

        [Aggregated]
        [DisplayName("SedeLegale")]
        public Modello770_2015_CondominioSede SedeLegale
        {
            get { return _sedeLegale; }
            set { SetPropertyValue("SedeLegale", ref _sedeLegale, value); }
        }

        /// <summary>
        /// Same type as SedeLegale, but AfterConstruction gives it a separate instance.
        /// </summary>
        [DisplayName("DomicilioFiscale")]
        public Modello770_2015_CondominioSede DomicilioFiscale
        {
            get { return _domicilioFiscale; }
            set { SetPropertyValue("DomicilioFiscale", ref _domicilioFiscale, value); }
        }

        /// <summary>
        /// Typed as Modello770_2015_CondominioDomicilioFiscale, which holds a name, a tax code and
        /// an address.
        /// </summary>
        [Aggregated]
        [DisplayName("NotificaAtti")]
        public Modello770_2015_CondominioDomicilioFiscale NotificaAtti
        {
            get { return _notificaAtti; }
            set { SetPropertyValue("NotificaAtti", ref _notificaAtti, value); }
        }

        public Modello770_2015_Condominio() : base()
        {
        }

        public Modello770_2015_Condominio(Session session) : base(session)
        {
        }

        /// <summary>
        /// Runs when a new condominium is created, including when the parent's AfterConstruction
        /// creates one. A new declaration therefore gets the full nested graph, with all three
        /// address objects in this object's session.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            this.SedeLegale = new Modello770_2015_CondominioSede(Session);
            this.DomicilioFiscale = new Modello770_2015_CondominioSede(Session);
            this.NotificaAtti = new Modello770_2015_CondominioDomicilioFiscale(Session);
        }

        #region Private Fields
        private string _codiceFiscale;
        private string _denominazione;
        private string _codiceAttivita;
        private string _stato;
        private string _naturaGiuridica;
        private string _situazione;
        private Modello770_2015_CondominioSede _sedeLegale;
        private Modello770_2015_CondominioSede _domicilioFiscale;
        private Modello770_2015_CondominioDomicilioFiscale _notificaAtti;
        #endregion
    }

    /// <summary>
    /// Declares no rules; every instance passes validation.
    /// </summary>
    public class Modello770_2015_CondominioDomicilioFiscaleValidator : AbstractValidator<Modello770_2015_CondominioDomicilioFiscale>
    {
        public Modello770_2015_CondominioDomicilioFiscaleValidator()
        {
        }
    }

    /// <summary>
    /// Holds a tax code, a surname and name, and a full address. The condominium uses it for
    /// NotificaAtti.
    /// </summary>
    [Validator(typeof(Modello770_2015_CondominioDomicilioFiscaleValidator))]
    public class Modello770_2015_CondominioDomicilioFiscale : TrackedEntity<Guid>
    {
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value); }
        }

        [DisplayName("Cognome")]
        public string Cognome
        {
            get { return _cognome; }
            set { SetPropertyValue("Cognome", ref _cognome, value); }
        }

        [DisplayName("Nome")]
        public string Nome
        {
            get { return _nome; }
            set { SetPropertyValue("Nome", ref _nome, value); }
        }

        [DisplayName("Comune")]
        public string Comune
        {
            get { return _comune; }
            set { SetPropertyValue("Comune", ref _comune, value); }
        }

        [DisplayName("Provincia")]
        public string Provincia
        {
            get { return _provincia; }
            set { SetPropertyValue("Provincia", ref _provincia, value); }
        }

        [DisplayName("CodiceComune")]
        public string CodiceComune
        {
            get { return _codiceComune; }
            set { SetPropertyValue("CodiceComune", ref _codiceComune, value); }
        }

        [DisplayName("Cap")]
        public string Cap
        {
            get { return _cap; }
            set { SetPropertyValue("Cap", ref _cap, value); }
        }

        /// <summary>
        /// The name is lowercase in both the member and the string passed to SetPropertyValue. They
        /// must stay identical so change notifications name the right property.
        /// </summary>
        [DisplayName("tipologia")]
        public string tipologia
        {
            get { return _tipologia; }
            set { SetPropertyValue("tipologia", ref _tipologia, value); }
        }

        [DisplayName("Indirizzo")]
        public string Indirizzo
        {
            get { return _indirizzo; }
            set { SetPropertyValue("Indirizzo", ref _indirizzo, value); }
        }

        [DisplayName("NumeroCivico")]
        public string NumeroCivico
        {
            get { return _numeroCivico; }
            set { SetPropertyValue("NumeroCivico", ref _numeroCivico, value); }
        }

        [DisplayName("Frazione")]
        public string Frazione
        {
            get { return _frazione; }
            set { SetPropertyValue("Frazione", ref _frazione, value); }
        }

        public Modello770_2015_CondominioDomicilioFiscale() : base()
        {
        }

        public Modello770_2015_CondominioDomicilioFiscale(Session session) : base(session)
        {
        }

        #region Private Fields
        private string _codiceFiscale;
        private string _cognome;
        private string _nome;
        private string _comune;
        private string _provincia;
        private string _codiceComune;
        private string _cap;
        private string _tipologia;
        private string _indirizzo;
        private string _numeroCivico;
        private string _frazione;
        #endregion
    }

    /// <summary>
    /// Declares no rules; every instance passes validation.
    /// </summary>
    public class Modello770_2015_CondominioSedeValidator : AbstractValidator<Modello770_2015_CondominioSede>
    {
        public Modello770_2015_CondominioSedeValidator()
        {
        }
    }

    /// <summary>
    /// Address record that also carries a month and a year. The condominium uses it for both
    /// SedeLegale and DomicilioFiscale.
    /// </summary>
    [Validator(typeof(Modello770_2015_CondominioSedeValidator))]
    public class Modello770_2015_CondominioSede : TrackedEntity<Guid>
    {
        /// <summary>
        /// Mese and Anno are nullable and have no range check, so any int, such as 13, is stored as
        /// given.
        /// </summary>
        [DisplayName("Mese")]
        public int? Mese
        {
            get { return _mese; }
            set { SetPropertyValue("Mese", ref _mese, value); }
        }

        [DisplayName("Anno")]
        public int? Anno
        {
            get { return _anno; }
            set { SetPropertyValue("Anno", ref _anno, value); }
        }

        [DisplayName("Comune")]
        public string Comune
        {
            get { return _comune; }
            set { SetPropertyValue("Comune", ref _comune, value); }
        }

        [DisplayName("Provincia")]
        public string Provincia
        {
            get { return _provincia; }
            set { SetPropertyValue("Provincia", ref _provincia, value); }
        }

        [DisplayName("CodiceComune")]
        public string CodiceComune
        {
            get { return _codiceComune; }
            set { SetPropertyValue("CodiceComune", ref _codiceComune, value); }
        }

        [DisplayName("Indirizzo")]
        public string Indirizzo
        {
            get { return _indirizzo; }
            set { SetPropertyValue("Indirizzo", ref _indirizzo, value); }
        }

        [DisplayName("Cap")]
        public string Cap
        {
            get { return _cap; }
            set { SetPropertyValue("Cap", ref _cap, value); }
        }

        public Modello770_2015_CondominioSede() : base()
        {
        }

        public Modello770_2015_CondominioSede(Session session) : base(session)
        {
        }

        #region Private Fields
        private int? _mese;
        private int? _anno;
        private string _comune;
        private string _provincia;
        private string _codiceComune;
        private string _indirizzo;
        private string _cap;
        #endregion
    }

    /// <summary>
    /// Validator for Modello770_2015_Fornitore; its constructor adds no rules, so every supplier
    /// passes validation.
    /// </summary>
    public class Modello770_2015_FornitoreValidator : AbstractValidator<Modello770_2015_Fornitore>
    {
        public Modello770_2015_FornitoreValidator()
        {
        }
    }
}
