/*
 * Holds one Modello770_2016 return as an XPO persistent object: header flags and intermediary data
 * as plain properties, three aggregated child objects for the signer, the condominium and the SX
 * summary, and a collection of ST rows. For a new object, AfterConstruction creates the children,
 * and the members that write to Amministratore, Condominio or ProspettoSX rely on them being
 * there. Most totals exposed through the base-class overrides are summed from RigheST on every
 * read. CreditiDaUtilizzare instead reads SX4_6 as stored on ProspettoSX, so it is current only
 * after AggiornaSX has recomputed the SX fields from the rows.
 */
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using FluentValidation.Results;

namespace TormeRa.Model.AgenziaEntrate.M770.A2016
{
    /// <summary>
    /// The attribute ties Modello770_2016Validator to this type for FluentValidation's
    /// attribute-based validator lookup.
    /// </summary>
    [Validator(typeof(Modello770_2016Validator))]
    public class Modello770_2016 : Modello770Base
    {
        public Modello770_2016()
        {
        }

        /// <summary>
        /// For each ST row this takes ImportoVersato minus RitenuteOperate minus Interessi, then
        /// sums the results. A row with 100, 80 and 5 adds 15, and a row that paid less than the
        /// withholding plus interest adds a negative amount. With no rows the result is 0.
        /// </summary>
        public override decimal VersamentiInEccesso => RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);

        public override decimal RitenuteOperate => RigheST.Sum(x => x.RitenuteOperate);


        /// <summary>
        /// XPO uses this constructor to create or load the object in a given Session, and the
        /// children built in AfterConstruction share that Session.
        /// </summary>
        public Modello770_2016(Session session) : base(session)
        {
        }

        /// <summary>
        /// XPO calls this only for newly created objects, not for ones loaded from the store, so
        /// these defaults never overwrite saved children or a saved TipoDichiarazione.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Each child is created in the parent's Session, so it is committed in the same unit
            // of work. Because the properties are Aggregated, the children are also deleted with
            // the parent.
            Amministratore = new Modello770_2016_Amministratore(Session);
            Condominio = new Modello770_2016_Condominio(Session);
            ProspettoSX = new Modello770_2016_ProspettoSX(Session);
            TipoDichiarazione = TipoDichiarazione770.COMPLETA;
        }

        /// <summary>
        /// This writes straight to Condominio, so it throws NullReferenceException if Condominio is
        /// null.
        /// </summary>
        public override void SetCodiceAttivita(string codiceAttivitaAteco)
        {
            Condominio.CodiceAttivita = codiceAttivitaAteco;
        }

        public override DateTime? GetDataImpegno()
        {
            return this.DataImpegno;
        }

        /// <summary>
        /// RitenuteInFattura is fixed at 0 here, whatever RigheST holds, and NumeroFornitori below
        /// is likewise always 0.
        /// </summary>
        public override decimal RitenuteInFattura => 0;

        public override decimal TotaleInteressi => RigheST.Sum(x => x.Interessi);

        public override decimal TotaleVersato => RigheST.Sum(x => x.ImportoVersato);

        public override int NumeroFornitori => 0;

        /// <summary>
        /// This is the count of the associated XPCollection, which XPO loads from the store on
        /// first access.
        /// </summary>
        public override int NumeroRigheST => this.RigheST.Count;

        /// <summary>
        /// This returns the stored SX4_6 rather than recomputing it, so it lags behind changes to
        /// RigheST until AggiornaSX runs.
        /// </summary>
        public override decimal CreditiDaUtilizzare => ProspettoSX.SX4_6;

        /// <summary>
        /// All eleven signer fields are copied onto Amministratore without conditions, so null or
        /// empty values in nuoviDatiFirmatario overwrite existing data. There is no blank check as
        /// in AggiornaDatiIntermediario, and a null argument or a null Amministratore throws.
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
        /// The four string fields are replaced only when the new value contains non-whitespace
        /// text, so blank input keeps the current value. The two boolean flags are always
        /// overwritten.
        /// </summary>
        public override void AggiornaDatiIntermediario(DatiIntermediario n)
        {
            if (!String.IsNullOrWhiteSpace(n.CodiceFiscale)) CodiceFiscaleIntermediario = n.CodiceFiscale;
            if (!String.IsNullOrWhiteSpace(n.FirmaIntermediario)) InvioFirmaIntermediario = n.FirmaIntermediario;
            if (!String.IsNullOrWhiteSpace(n.NumeroIscrizioneAlboCaf)) NumeroIscrizioneAlboCaf = n.NumeroIscrizioneAlboCaf;
            if (!String.IsNullOrWhiteSpace(n.InvioImpegno)) InvioImpegno = n.InvioImpegno;
            InvioAvvisoTelematicoIntermediario = n.InvioAvvisoTelematicoIntermediario;
            RicezioneAvvisoTelematico = n.RicezioneAvvisoTelematico;
        }

        public override void SetDataImpegno(DateTime? data)
        {
            DataImpegno = data;
        }

        /// <summary>
        /// This recomputes the SX summary from RigheST, and the order of steps matters: SX1_3 must
        /// be stored before TotaleCampiSX1 is read, and SX4_3 and SX4_4 before SX4_6. Example: one
        /// row with ImportoVersato 100, RitenuteOperate 80, Interessi 5, ImportiScomputo 10 and
        /// VersamentiEccesso 2 gives SX1_3 = 7. With SX1_1 and SX1_2 at 0, SX4_3 = 7 and SX4_4 =
        /// 10. With SX4_2 = 20 and SX4_5 = 3, SX4_6 = 20 + 7 - 10 - 3 = 14, which is then copied to
        /// SX33_Credito.
        /// </summary>
        public override void AggiornaSX()
        {
            decimal SX1_3 = RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi - x.ImportiScomputo + x.VersamentiEccesso);
            ProspettoSX.SX1_3 = SX1_3;
            // TotaleCampiSX1 adds SX1_1 and SX1_2, which this method leaves as stored, to the
            // SX1_3 just written. The same total goes into both the SX4 and the SX5 line.
            ProspettoSX.SX4_3 = ProspettoSX.TotaleCampiSX1;
            ProspettoSX.SX5_3 = ProspettoSX.TotaleCampiSX1;
            decimal SX4_4 = RigheST.Sum(x => x.ImportiScomputo);
            ProspettoSX.SX4_4 = SX4_4;
            ProspettoSX.SX5_4 = SX4_4;
            // SX4_2 and SX4_5, like SX5_2 and SX5_5 below, are not set here, so their stored
            // values feed the result. Nothing clamps a negative outcome.
            ProspettoSX.SX4_6 =
                ProspettoSX.SX4_2
                + ProspettoSX.SX4_3
                - ProspettoSX.SX4_4
                - ProspettoSX.SX4_5;
                
            ProspettoSX.SX5_6 =
                ProspettoSX.SX5_2
                + ProspettoSX.SX5_3
                - ProspettoSX.SX5_4
                - ProspettoSX.SX5_5;
            // The copy is made only after SX4_6 is final. SX5_6 plays no part in SX33_Credito.
            ProspettoSX.SX33_Credito = ProspettoSX.SX4_6;
        }

        private DateTime? _dataImpegno;
        [DisplayName("DataImpegno")]
        public DateTime? DataImpegno
        {
            get { return _dataImpegno; }
            // SetPropertyValue stores the value and raises XPO's change notification so that the
            // object is marked modified. Every persistent property in these classes follows this
            // pattern.
            set { SetPropertyValue("DataImpegno", ref _dataImpegno, value); }
        }

        private bool _invioAvvisoTelematicoIntermediario;
        [DisplayName("InvioAvvisoTelematicoIntermediario")]
        public bool InvioAvvisoTelematicoIntermediario
        {
            get { return _invioAvvisoTelematicoIntermediario; }
            set { SetPropertyValue("InvioAvvisoTelematicoIntermediario", ref _invioAvvisoTelematicoIntermediario, value); }
        }

        private string _invioImpegno;
        [DisplayName("InvioImpegno")]
        public string InvioImpegno
        {
            get { return _invioImpegno; }
            set { SetPropertyValue("InvioImpegno", ref _invioImpegno, value); }
        }

        private string _invioFirmaIntermediario;
        [DisplayName("InvioFirmaIntermediario")]
        public string InvioFirmaIntermediario
        {
            get { return _invioFirmaIntermediario; }
            set { SetPropertyValue("InvioFirmaIntermediario", ref _invioFirmaIntermediario, value); }
        }

        private string _codiceFiscaleIntermediario;
        [DisplayName("CodiceFiscaleIntermediario")]
        public string CodiceFiscaleIntermediario
        {
            get { return _codiceFiscaleIntermediario; }
            set { SetPropertyValue("CodiceFiscaleIntermediario", ref _codiceFiscaleIntermediario, value); }
        }

        private bool _ricezioneAvvisoTelematico;
        [DisplayName("RicezioneAvvisoTelematico")]
        public bool RicezioneAvvisoTelematico
        {
            get { return _ricezioneAvvisoTelematico; }
            set { SetPropertyValue("RicezioneAvvisoTelematico", ref _ricezioneAvvisoTelematico, value); }
        }

        private string _numeroIscrizioneAlboCaf;
        [DisplayName("NumeroIscrizioneAlboCaf")]
        public string NumeroIscrizioneAlboCaf
        {
            get { return _numeroIscrizioneAlboCaf; }
            set { SetPropertyValue("NumeroIscrizioneAlboCaf", ref _numeroIscrizioneAlboCaf, value); }
        }

        private string _vistoCodiceFiscaleResponsabileCaf;
        [DisplayName("VistoCodiceFiscaleResponsabileCaf")]
        public string VistoCodiceFiscaleResponsabileCaf
        {
            get { return _vistoCodiceFiscaleResponsabileCaf; }
            set { SetPropertyValue("VistoCodiceFiscaleResponsabileCaf", ref _vistoCodiceFiscaleResponsabileCaf, value); }
        }

        private string _vistoCodiceFiscaleCaf;
        [DisplayName("VistoCodiceFiscaleCaf")]
        public string VistoCodiceFiscaleCaf
        {
            get { return _vistoCodiceFiscaleCaf; }
            set { SetPropertyValue("VistoCodiceFiscaleCaf", ref _vistoCodiceFiscaleCaf, value); }
        }

        private string _vistoCodiceFiscaleProfessionista;
        [DisplayName("VistoCodiceFiscaleProfessionista")]
        public string VistoCodiceFiscaleProfessionista
        {
            get { return _vistoCodiceFiscaleProfessionista; }
            set { SetPropertyValue("VistoCodiceFiscaleProfessionista", ref _vistoCodiceFiscaleProfessionista, value); }
        }

        private bool _vistoFirma;
        [DisplayName("VistoFirma")]
        public bool VistoFirma
        {
            get { return _vistoFirma; }
            set { SetPropertyValue("VistoFirma", ref _vistoFirma, value); }
        }

        private bool _dichiarazioneCorrettiva;
        [DisplayName("DichiarazioneCorrettiva")]
        public bool DichiarazioneCorrettiva
        {
            get { return _dichiarazioneCorrettiva; }
            set { SetPropertyValue("DichiarazioneCorrettiva", ref _dichiarazioneCorrettiva, value); }
        }

        private bool _dichiarazioneIntegrativa;
        [DisplayName("DichiarazioneIntegrativa")]
        public bool DichiarazioneIntegrativa
        {
            get { return _dichiarazioneIntegrativa; }
            set { SetPropertyValue("DichiarazioneIntegrativa", ref _dichiarazioneIntegrativa, value); }
        }

        private TipoDichiarazione770 _tipoDichiarazione;
        /// <summary>
        /// AfterConstruction sets this to COMPLETA on new objects.
        /// </summary>
        [DisplayName("TipoDichiarazione")]
        public TipoDichiarazione770 TipoDichiarazione
        {
            get { return _tipoDichiarazione; }
            set { SetPropertyValue("TipoDichiarazione", ref _tipoDichiarazione, value); }
        }

        private string _codiceFiscaleAltroSoggetto;
        [DisplayName("CodiceFiscaleAltroSoggetto")]
        public string CodiceFiscaleAltroSoggetto
        {
            get { return _codiceFiscaleAltroSoggetto; }
            set { SetPropertyValue("CodiceFiscaleAltroSoggetto", ref _codiceFiscaleAltroSoggetto, value); }
        }

        private Modello770_2016_Amministratore _amministratore;
        /// <summary>
        /// Aggregated makes the child part of this object, so XPO saves and deletes it together
        /// with the parent.
        /// </summary>
        [DisplayName("Amministratore"), Aggregated]
        public Modello770_2016_Amministratore Amministratore
        {
            get { return _amministratore; }
            set { SetPropertyValue("Amministratore", ref _amministratore, value); }
        }

        private Modello770_2016_Condominio _condominio;
        [DisplayName("Condominio"), Aggregated]
        public Modello770_2016_Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue("Condominio", ref _condominio, value); }
        }

        private Modello770_2016_ProspettoSX _prospettoSX;
        [DisplayName("ProspettoSX"), Aggregated]
        public Modello770_2016_ProspettoSX ProspettoSX
        {
            get { return _prospettoSX; }
            set { SetPropertyValue("ProspettoSX", ref _prospettoSX, value); }
        }

        
        /// <summary>
        /// The association name must match the one on the Modello770_2016_RighaST side that refers
        /// back here. DeleteOnRemove deletes a row from the store when it is removed from this
        /// collection, instead of only unlinking it.
        /// </summary>
        [Association("Modello770_2016-Modello770_2016_RighaST"),Aggregated, DeleteOnRemove]
        public XPCollection<Modello770_2016_RighaST> RigheST
        {
            get
            {
                // The name passed to GetCollection must equal the property name, since XPO looks
                // up the association by it.
                return GetCollection<Modello770_2016_RighaST>("RigheST");
            }
        }
    }
}
