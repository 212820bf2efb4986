/*
 * Defines the 2017 version of the 770 form as an XPO object graph: a root form, three child
 * records it owns (signer, building, SX summary), and a collection of monthly ST rows. The root
 * overrides base-class totals by summing over the ST rows. AggiornaSX writes these sums into the
 * SX fields in a fixed order, and CreditiDaUtilizzare then reads the result. AfterConstruction
 * creates the owned children, and the methods that set codes, signer data or SX values depend on
 * those children existing. Each class names a FluentValidation validator, and the validator
 * constructors here add no rules of their own.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using System.Linq;

namespace TormeRa.Model.AgenziaEntrate.M770.A2017
{
    public class Modello770_2017Validator : Modello770BaseValidator<Modello770_2017>
    {
        /// <summary>
        /// The body adds no rules, so any checks come only from the Modello770BaseValidator
        /// constructor.
        /// </summary>
        public Modello770_2017Validator()
        {

        }
    }

    [Validator(typeof(Modello770_2017Validator))]
    public class Modello770_2017 : Modello770Base
    {
        public Modello770_2017()
        {
        }
        /// <summary>
        /// New forms for persistence should be created with a Session, because AfterConstruction
        /// passes that same Session to the child objects it creates.
        /// </summary>
        public Modello770_2017(Session session) : base(session)
        {
        }

        /// <summary>
        /// A nullable date, so a form can exist with no commitment date. GetDataImpegno and
        /// SetDataImpegno read and write it for callers that only know the base type.
        /// </summary>
        DateTime? _dataImpegno;
        [DisplayName("DataImpegno")]
        public DateTime? DataImpegno
        {
            get { return _dataImpegno; }
            set { SetPropertyValue(nameof(DataImpegno), ref _dataImpegno, value); }
        }

        bool _invioAvvisoTelematicoIntermediario;
        [DisplayName("InvioAvvisoTelematicoIntermediario")]
        public bool InvioAvvisoTelematicoIntermediario
        {
            get { return _invioAvvisoTelematicoIntermediario; }
            set { SetPropertyValue(nameof(InvioAvvisoTelematicoIntermediario), ref _invioAvvisoTelematicoIntermediario, value); }
        }

        string _invioImpegno;
        [DisplayName("InvioImpegno")]
        public string InvioImpegno
        {
            get { return _invioImpegno; }
            set { SetPropertyValue(nameof(InvioImpegno), ref _invioImpegno, value); }
        }

        string _invioFirmaIntermediario;
        [DisplayName("InvioFirmaIntermediario")]
        public string InvioFirmaIntermediario
        {
            get { return _invioFirmaIntermediario; }
            set { SetPropertyValue(nameof(InvioFirmaIntermediario), ref _invioFirmaIntermediario, value); }
        }

        string _codiceFiscaleIntermediario;
        [DisplayName("CodiceFiscaleIntermediario")]
        public string CodiceFiscaleIntermediario
        {
            get { return _codiceFiscaleIntermediario; }
            set { SetPropertyValue(nameof(CodiceFiscaleIntermediario), ref _codiceFiscaleIntermediario, value); }
        }

        bool _ricezioneAvvisoTelematico;
        [DisplayName("RicezioneAvvisoTelematico")]
        public bool RicezioneAvvisoTelematico
        {
            get { return _ricezioneAvvisoTelematico; }
            set { SetPropertyValue(nameof(RicezioneAvvisoTelematico), ref _ricezioneAvvisoTelematico, value); }
        }

        string _numeroIscrizioneAlboCaf;
        [DisplayName("NumeroIscrizioneAlboCaf")]
        public string NumeroIscrizioneAlboCaf
        {
            get { return _numeroIscrizioneAlboCaf; }
            set { SetPropertyValue(nameof(NumeroIscrizioneAlboCaf), ref _numeroIscrizioneAlboCaf, value); }
        }

        string _vistoCodiceFiscaleResponsabileCaf;
        [DisplayName("VistoCodiceFiscaleResponsabileCaf")]
        public string VistoCodiceFiscaleResponsabileCaf
        {
            get { return _vistoCodiceFiscaleResponsabileCaf; }
            set { SetPropertyValue(nameof(VistoCodiceFiscaleResponsabileCaf), ref _vistoCodiceFiscaleResponsabileCaf, value); }
        }

        string _vistoCodiceFiscaleCaf;
        [DisplayName("VistoCodiceFiscaleCaf")]
        public string VistoCodiceFiscaleCaf
        {
            get { return _vistoCodiceFiscaleCaf; }
            set { SetPropertyValue(nameof(VistoCodiceFiscaleCaf), ref _vistoCodiceFiscaleCaf, value); }
        }

        string _vistoCodiceFiscaleProfessionista;
        [DisplayName("VistoCodiceFiscaleProfessionista")]
        public string VistoCodiceFiscaleProfessionista
        {
            get { return _vistoCodiceFiscaleProfessionista; }
            set { SetPropertyValue(nameof(VistoCodiceFiscaleProfessionista), ref _vistoCodiceFiscaleProfessionista, value); }
        }

        bool _vistoFirma;
        [DisplayName("VistoFirma")]
        public bool VistoFirma
        {
            get { return _vistoFirma; }
            set { SetPropertyValue(nameof(VistoFirma), ref _vistoFirma, value); }
        }

        bool _dichiarazioneCorrettiva;
        [DisplayName("DichiarazioneCorrettiva")]
        public bool DichiarazioneCorrettiva
        {
            get { return _dichiarazioneCorrettiva; }
            set { SetPropertyValue(nameof(DichiarazioneCorrettiva), ref _dichiarazioneCorrettiva, value); }
        }

        bool _dichiarazioneIntegrativa;
        [DisplayName("DichiarazioneIntegrativa")]
        public bool DichiarazioneIntegrativa
        {
            get { return _dichiarazioneIntegrativa; }
            set { SetPropertyValue(nameof(DichiarazioneIntegrativa), ref _dichiarazioneIntegrativa, value); }
        }

        bool _dichiarazioneParziale;

        public bool DichiarazioneParziale
        {
            get { return _dichiarazioneParziale; }
            set { SetPropertyValue(nameof(DichiarazioneParziale), ref _dichiarazioneParziale, value); }
        }

        /// <summary>
        /// Aggregated makes XPO treat the signer record as owned by the form, so it is saved and
        /// deleted together with it.
        /// </summary>
        Modello770_2017_Amministratore _amministratore;
        [Aggregated, DisplayName("Amministratore")]
        public Modello770_2017_Amministratore Amministratore
        {
            get { return _amministratore; }
            set { SetPropertyValue(nameof(Amministratore), ref _amministratore, value); }
        }

        Modello770_2017_Condominio _condominio;
        [Aggregated, DisplayName("Condominio")]
        public Modello770_2017_Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue(nameof(Condominio), ref _condominio, value); }
        }

        Modello770_2017_ProspettoSX _prospettoSX;
        [Aggregated, DisplayName("ProspettoSX")]
        public Modello770_2017_ProspettoSX ProspettoSX
        {
            get { return _prospettoSX; }
            set { SetPropertyValue(nameof(ProspettoSX), ref _prospettoSX, value); }
        }

        /// <summary>
        /// DeleteOnRemove means that removing a row from this collection deletes the row, rather
        /// than just unlinking it. The association name must match the one on the row's Modello
        /// reference.
        /// </summary>
        [Aggregated, DeleteOnRemove, Association("Modello770_2017-Modello770_2017_RighaST")]
        public XPCollection<Modello770_2017_RighaST> RigheST { get { return GetCollection<Modello770_2017_RighaST>(nameof(RigheST)); } }

        /// <summary>
        /// Computed on every read and never stored. Each row adds ImportoVersato minus
        /// RitenuteOperate minus Interessi; for example 1000 − 900 − 20 gives 80. A row that paid
        /// too little adds a negative amount, and an empty collection gives 0.
        /// </summary>
        public override decimal VersamentiInEccesso
        {
            get
            {
                return RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);
            }
        }

        public override decimal RitenuteOperate
        {
            get
            {
                return RigheST.Sum(x => x.RitenuteOperate);
            }
        }

        /// <summary>
        /// XPO calls this only for newly created objects, not when loading saved ones. Creating the
        /// three children here keeps SetCodiceAttivita, CreditiDaUtilizzare, AggiornaDatiFirmatario
        /// and AggiornaSX from dereferencing null on a new form.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Amministratore = new Modello770_2017_Amministratore(Session);
            Condominio = new Modello770_2017_Condominio(Session);
            ProspettoSX = new Modello770_2017_ProspettoSX(Session);
        }

        /// <summary>
        /// Writes straight into the Condominio child, which AfterConstruction created.
        /// </summary>
        public override void SetCodiceAttivita(string codiceAttivitaAteco)
        {
            Condominio.CodiceAttivita = codiceAttivitaAteco;
        }

        public override DateTime? GetDataImpegno()
        {
            return DataImpegno;
        }

        /// <summary>
        /// This form keeps no invoice withholdings, so the value is fixed at zero.
        /// </summary>
        public override decimal RitenuteInFattura => 0;

        public override decimal TotaleInteressi
        {
            get
            {
                return RigheST.Sum(x => x.Interessi);
            }
        }

        public override decimal TotaleVersato
        {
            get
            {
                return RigheST.Sum(x => x.ImportoVersato);
            }
        }

        /// <summary>
        /// Fixed at zero; no supplier count is kept for this year.
        /// </summary>
        public override int NumeroFornitori => 0;

        public override int NumeroRigheST => RigheST.Count;

        /// <summary>
        /// Returns the stored SX4_6, which is only current after AggiornaSX has run since the last
        /// change to the rows or the SX fields.
        /// </summary>
        public override decimal CreditiDaUtilizzare
        {
            get
            {
                return ProspettoSX.SX4_6;
            }
        }

        /// <summary>
        /// Every field is copied without any checks, so null or empty values in the source
        /// overwrite the stored ones. A null argument throws on the first access.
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
        /// Each string field is overwritten only when the incoming value is not blank, so an empty
        /// value keeps what was stored. The two flags are always copied, even when false.
        /// </summary>
        public override void AggiornaDatiIntermediario(DatiIntermediario n)
        {
            if (!string.IsNullOrWhiteSpace(n.CodiceFiscale)) CodiceFiscaleIntermediario = n.CodiceFiscale;
            if (!string.IsNullOrWhiteSpace(n.FirmaIntermediario)) InvioFirmaIntermediario = n.FirmaIntermediario;
            if (!string.IsNullOrWhiteSpace(n.NumeroIscrizioneAlboCaf)) NumeroIscrizioneAlboCaf = n.NumeroIscrizioneAlboCaf;
            if (!string.IsNullOrWhiteSpace(n.InvioImpegno)) InvioImpegno = n.InvioImpegno;
            InvioAvvisoTelematicoIntermediario = n.InvioAvvisoTelematicoIntermediario;
            RicezioneAvvisoTelematico = n.RicezioneAvvisoTelematico;
        }

        public override void SetDataImpegno(DateTime? data)
        {
            DataImpegno = data;
        }

        /// <summary>
        /// The order of steps matters. SX1_3 must be set before TotaleCampiSX1 is read, because
        /// that total includes it. SX4_3 must be set before SX4_6 is computed from it. Example: the
        /// rows sum to 80 and SX1_1 = 10, SX1_2 = 0, so SX4_3 = 90. With SX4_2 = 50 and SX4_4 = 30,
        /// SX4_6 = 110, which is then copied to SX33_Credito.
        /// </summary>
        public override void AggiornaSX()
        {
            // Repeats the per-row formula of VersamentiInEccesso, so the two must be changed
            // together.
            var versamentiInEccesso = RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);
            ProspettoSX.SX1_3 = versamentiInEccesso;
            ProspettoSX.SX4_3 = ProspettoSX.TotaleCampiSX1;
            ProspettoSX.SX4_6 = ProspettoSX.SX4_2 + ProspettoSX.SX4_3 - ProspettoSX.SX4_4;
            ProspettoSX.SX33_Credito = ProspettoSX.SX4_6;
        }
    }

    public class Modello770_2017_AmministratoreValidator : AbstractValidator<Modello770_2017_Amministratore>
    {
        public Modello770_2017_AmministratoreValidator()
        {

        }
    }

    /// <summary>
    /// The Size attributes cap the length of each mapped database column, for example 16 characters
    /// for CodiceFiscale and 2 for CodiceCarica.
    /// </summary>
    [Validator(typeof(Modello770_2017_AmministratoreValidator))]
    public class Modello770_2017_Amministratore : TrackedEntity<Guid>
    {
        public Modello770_2017_Amministratore() { }
        public Modello770_2017_Amministratore(Session session) : base(session) { }

        string _codiceFiscale;
        [Size(16), DisplayName("CodiceFiscale")]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { SetPropertyValue(nameof(CodiceFiscale), ref _codiceFiscale, value); }
        }

        string _codiceCarica;
        [Size(2), DisplayName("CodiceCarica")]
        public string CodiceCarica
        {
            get { return _codiceCarica; }
            set { SetPropertyValue(nameof(CodiceCarica), ref _codiceCarica, value); }
        }

        DateTime? _dataAperturaFallimento;
        [DisplayName("DataAperturaFallimento")]
        public DateTime? DataAperturaFallimento
        {
            get { return _dataAperturaFallimento; }
            set { SetPropertyValue(nameof(DataAperturaFallimento), ref _dataAperturaFallimento, value); }
        }

        DateTime? _dataCarica;
        [DisplayName("DataCarica")]
        public DateTime? DataCarica
        {
            get { return _dataCarica; }
            set { SetPropertyValue(nameof(DataCarica), ref _dataCarica, value); }
        }

        string _cognome;
        [Size(120), DisplayName("Cognome")]
        public string Cognome
        {
            get { return _cognome; }
            set { SetPropertyValue(nameof(Cognome), ref _cognome, value); }
        }

        string _nome;
        [Size(120), DisplayName("Nome")]
        public string Nome
        {
            get { return _nome; }
            set { SetPropertyValue(nameof(Nome), ref _nome, value); }
        }

        string _sesso;
        [Size(1), DisplayName("Sesso")]
        public string Sesso
        {
            get { return _sesso; }
            set { SetPropertyValue(nameof(Sesso), ref _sesso, value); }
        }

        DateTime? _dataNascita;
        [DisplayName("DataNascita")]
        public DateTime? DataNascita
        {
            get { return _dataNascita; }
            set { SetPropertyValue(nameof(DataNascita), ref _dataNascita, value); }
        }

        string _comuneNascita;
        [Size(120), DisplayName("ComuneNascita")]
        public string ComuneNascita
        {
            get { return _comuneNascita; }
            set { SetPropertyValue(nameof(ComuneNascita), ref _comuneNascita, value); }
        }

        string _provinciaNascita;
        [Size(2), DisplayName("ProvinciaNascita")]
        public string ProvinciaNascita
        {
            get { return _provinciaNascita; }
            set { SetPropertyValue(nameof(ProvinciaNascita), ref _provinciaNascita, value); }

        }

        string _codiceFiscaleEnte;
        [Size(11), DisplayName("CodiceFiscaleEnte")]
        public string CodiceFiscaleEnte
        {
            get { return _codiceFiscaleEnte; }
            set { SetPropertyValue(nameof(CodiceFiscaleEnte), ref _codiceFiscaleEnte, value); }
        }
    }

    public class Modello770_2017_CondominioValidator : AbstractValidator<Modello770_2017_Condominio>
    {
        public Modello770_2017_CondominioValidator()
        {

        }
    }

    /// <summary>
    /// Holds the building's identity and activity code, plus an owned address record for service of
    /// documents.
    /// </summary>
    [Validator(typeof(Modello770_2017_CondominioValidator))]
    public class Modello770_2017_Condominio : TrackedEntity<Guid>
    {
        public Modello770_2017_Condominio() { }
        public Modello770_2017_Condominio(Session session) : base(session) { }

        string _codiceFiscale;
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { SetPropertyValue(nameof(CodiceFiscale), ref _codiceFiscale, value); }
        }

        string _denominazione;
        [DisplayName("Denominazione")]
        public string Denominazione
        {
            get { return _denominazione; }
            set { SetPropertyValue(nameof(Denominazione), ref _denominazione, value); }
        }

        string _codiceAttivita;
        [DisplayName("CodiceAttivita")]
        public string CodiceAttivita
        {
            get { return _codiceAttivita; }
            set { SetPropertyValue(nameof(CodiceAttivita), ref _codiceAttivita, value); }
        }

        string _stato;
        [DisplayName("Stato")]
        public string Stato
        {
            get { return _stato; }
            set { SetPropertyValue(nameof(Stato), ref _stato, value); }
        }

        string _naturaGiuridica;
        [DisplayName("NaturaGiuridica")]
        public string NaturaGiuridica
        {
            get { return _naturaGiuridica; }
            set { SetPropertyValue(nameof(NaturaGiuridica), ref _naturaGiuridica, value); }
        }

        string _situazione;
        [DisplayName("Situazione")]
        public string Situazione
        {
            get { return _situazione; }
            set { SetPropertyValue(nameof(Situazione), ref _situazione, value); }
        }

        Modello770_2017_CondominioDomicilioFiscale _notificaAtti;
        [Aggregated, DisplayName("NotificaAtti")]
        public Modello770_2017_CondominioDomicilioFiscale NotificaAtti
        {
            get { return _notificaAtti; }
            set { SetPropertyValue(nameof(NotificaAtti), ref _notificaAtti, value); }
        }

        /// <summary>
        /// As with the root form, the owned NotificaAtti record is created only for new objects, so
        /// callers can set its fields without a null check.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            NotificaAtti = new Modello770_2017_CondominioDomicilioFiscale(Session);
        }
    }

    public class Modello770_2017_CondominioDomicilioFiscaleValidator : AbstractValidator<Modello770_2017_CondominioDomicilioFiscale>
    {
        public Modello770_2017_CondominioDomicilioFiscaleValidator()
        {

        }
    }

    [Validator(typeof(Modello770_2017_CondominioDomicilioFiscaleValidator))]
    public class Modello770_2017_CondominioDomicilioFiscale : TrackedEntity<Guid>
    {
        public Modello770_2017_CondominioDomicilioFiscale() { }
        public Modello770_2017_CondominioDomicilioFiscale(Session session) : base(session) { }

        string _codiceFiscale;
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { SetPropertyValue(nameof(CodiceFiscale), ref _codiceFiscale, value); }
        }

        string _cognome;
        [DisplayName("Cognome")]
        public string Cognome
        {
            get { return _cognome; }
            set { SetPropertyValue(nameof(Cognome), ref _cognome, value); }
        }

        string _nome;
        [DisplayName("Nome")]
        public string Nome
        {
            get { return _nome; }
            set { SetPropertyValue(nameof(Nome), ref _nome, value); }
        }

        string _comune;
        [DisplayName("Comune")]
        public string Comune
        {
            get { return _comune; }
            set { SetPropertyValue(nameof(Comune), ref _comune, value); }
        }

        string _provincia;
        [DisplayName("Provincia")]
        public string Provincia
        {
            get { return _provincia; }
            set { SetPropertyValue(nameof(Provincia), ref _provincia, value); }
        }

        string _codiceComune;
        [DisplayName("CodiceComune")]
        public string CodiceComune
        {
            get { return _codiceComune; }
            set { SetPropertyValue(nameof(CodiceComune), ref _codiceComune, value); }
        }

        string _cap;
        [DisplayName("Cap")]
        public string Cap
        {
            get { return _cap; }
            set { SetPropertyValue(nameof(Cap), ref _cap, value); }
        }

        string _tipologia;
        [DisplayName("tipologia")]
        public string tipologia
        {
            get { return _tipologia; }
            set { SetPropertyValue(nameof(tipologia), ref _tipologia, value); }
        }

        string _indirizzo;
        [DisplayName("Indirizzo")]
        public string Indirizzo
        {
            get { return _indirizzo; }
            set { SetPropertyValue(nameof(Indirizzo), ref _indirizzo, value); }
        }

        string _numeroCivico;
        [DisplayName("NumeroCivico")]
        public string NumeroCivico
        {
            get { return _numeroCivico; }
            set { SetPropertyValue(nameof(NumeroCivico), ref _numeroCivico, value); }
        }

        string _frazione;
        [DisplayName("Frazione")]
        public string Frazione
        {
            get { return _frazione; }
            set { SetPropertyValue(nameof(Frazione), ref _frazione, value); }
        }
    }


    public class Modello770_2017_ProspettoSXValidator : AbstractValidator<Modello770_2017_ProspettoSX>
    {
        public Modello770_2017_ProspettoSXValidator()
        {

        }
    }

    [Validator(typeof(Modello770_2017_ProspettoSXValidator))]
    public class Modello770_2017_ProspettoSX : TrackedEntity<Guid>
    {
        public Modello770_2017_ProspettoSX() { }
        public Modello770_2017_ProspettoSX(Session session) : base(session) { }

        decimal _sX1_1;
        [DisplayName("SX1_1")]
        public decimal SX1_1
        {
            get { return _sX1_1; }
            set { SetPropertyValue(nameof(SX1_1), ref _sX1_1, value); }
        }

        decimal _sX1_2;
        [DisplayName("SX1_2")]
        public decimal SX1_2
        {
            get { return _sX1_2; }
            set { SetPropertyValue(nameof(SX1_2), ref _sX1_2, value); }
        }

        decimal _sX1_3;
        [DisplayName("SX1_3")]
        public decimal SX1_3
        {
            get { return _sX1_3; }
            set { SetPropertyValue(nameof(SX1_3), ref _sX1_3, value); }
        }

        decimal _sX4_2;
        [DisplayName("SX4_2")]
        public decimal SX4_2
        {
            get { return _sX4_2; }
            set { SetPropertyValue(nameof(SX4_2), ref _sX4_2, value); }
        }

        decimal _sX4_3;
        [DisplayName("SX4_3")]
        public decimal SX4_3
        {
            get { return _sX4_3; }
            set { SetPropertyValue(nameof(SX4_3), ref _sX4_3, value); }
        }

        decimal _sX4_4;
        [DisplayName("SX4_4")]
        public decimal SX4_4
        {
            get { return _sX4_4; }
            set { SetPropertyValue(nameof(SX4_4), ref _sX4_4, value); }
        }

        decimal _sX4_6;
        [DisplayName("SX4_6")]
        public decimal SX4_6
        {
            get { return _sX4_6; }
            set { SetPropertyValue(nameof(SX4_6), ref _sX4_6, value); }
        }

        decimal _sX4_7;
        [DisplayName("SX4_7")]
        public decimal SX4_7
        {
            get { return _sX4_7; }
            set { SetPropertyValue(nameof(SX4_7), ref _sX4_7, value); }
        }

        decimal _sX33_Credito;
        [DisplayName("SX33_Credito")]
        public decimal SX33_Credito
        {
            get { return _sX33_Credito; }
            set { SetPropertyValue(nameof(SX33_Credito), ref _sX33_Credito, value); }
        }

        /// <summary>
        /// Math.Truncate drops the fraction toward zero, so values such as 0.99 or −0.5 count as
        /// empty. Calling it with no values returns false.
        /// </summary>
        bool CompilatoAny(params decimal[] values)
        {
            return values.Any(x => Math.Truncate(x) != 0);
        }

        /// <summary>
        /// True when any of the nine amount fields has a non-zero whole-number part. For example,
        /// SX4_7 = 3.2 alone is enough to make it true.
        /// </summary>
        public bool Compilato => CompilatoAny(SX1_1, SX1_2, SX1_3, SX33_Credito, SX4_2, SX4_3, SX4_4, SX4_6, SX4_7);

        /// <summary>
        /// Computed on each read and not stored. AggiornaSX reads it only after setting SX1_3, so
        /// the new value is included.
        /// </summary>
        public decimal TotaleCampiSX1 => SX1_1 + SX1_2 + SX1_3;
    }

    public class Modello770_2017_RighaSTValidator : AbstractValidator<Modello770_2017_RighaST>
    {
        /// <summary>
        /// Adds no rules, so a Modello770_2017_RighaST that uses this validator always passes
        /// validation.
        /// </summary>
        public Modello770_2017_RighaSTValidator()
        {

        }
    }
}
