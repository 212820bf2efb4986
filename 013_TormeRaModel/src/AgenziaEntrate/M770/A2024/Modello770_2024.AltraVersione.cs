/*
 * Models the 2024 edition of the 770 form as an XPO object that fills in the members
 * Modello770Base requires. AfterConstruction gives a new form its Amministratore, Condominio and
 * ProspettoSX parts, and the setter methods write into these. The totals the base class asks for
 * are recomputed from the RigheST rows on every read. AggiornaSX is the only step that pushes the
 * row totals into ProspettoSX, where they flow through TotaleCampiSX1 and the SX4 fields into
 * SX33_Credito. CreditiDaUtilizzare is therefore current only if AggiornaSX has run since the last
 * change to the rows. Intermediary and signer data arrive through the two Aggiorna methods.
 */
using System;
using System.Linq;

using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using MoreLinq;
using DevExpress.Xpo.DB;
using TormeRa.Model.Anagrafiche;
using TormeRa.Common.Extensions;
using TormeRa.Model.Fatture;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.AgenziaEntrate.M770.A2024
{
    /// <summary>
    /// The validator named here is Modello770_2024Validator; the rules it applies are defined
    /// there, not in this class.
    /// </summary>
    [Validator(typeof(Modello770_2024Validator))] //In theory is impossible to change the type which Validator is set
    public class Modello770_2024 : Modello770Base
    {
       
        /// <summary>
        /// Backing fields for the properties in the Properties region further down; the C# language
        /// lets them be declared after the members that use them.
        /// </summary>
        private DateTime? _dataImpegno;
        private Boolean _invioAvvisoTelematicoIntermediario;
        private String _invioImpegno;
        private String _invioFirmaIntermediario;
        private String _codiceFiscaleIntermediario;
        private Boolean _ricezioneAvvisoTelematico;
        private String _numeroIscrizioneAlboCaf;
        /// <summary>
        /// Nothing in this class reads the Visto, Dichiarazione, protocol or other-subject values;
        /// they are stored as given.
        /// </summary>
        private String _vistoCodiceFiscaleResponsabileCaf; // String(16)
        private String _vistoCodiceFiscaleCaf; // String(16)
        private String _vistoCodiceFiscaleProfessionista; // String(16)
        private Boolean _vistoFirma; // Bool
        private Boolean _dichiarazioneCorrettiva; // Bool
        private Boolean _dichiarazioneIntegrativa; // Bool
        private String _protocolloDichiarazioneGestSep; // String(11)
        private String _codiceFiscaleAltroSoggetto; // String(16)
        /// <summary>
        /// The association name matches the one on Modello770_2024_RighaST.Modello, which is how
        /// XPO pairs the collection with each row's back-reference. Aggregated and DeleteOnRemove
        /// make the rows owned by the form, so a row removed from this collection is deleted, not
        /// just detached.
        /// </summary>
        [Association("Modello770_2024-Modello770_2024_RighaST",typeof(Modello770_2024_RighaST)), Aggregated, DeleteOnRemove]
        public XPCollection<Modello770_2024_RighaST> RigheST
        {
            get
            {
                // GetCollection looks the collection up by property name, and nameof keeps that
                // name equal to the property.
                return GetCollection<Modello770_2024_RighaST>(nameof(RigheST));
            }
        }

        /// <summary>
        /// An aggregated part is saved and deleted together with the form that owns it.
        /// </summary>
        [DisplayName("Amministratore"), Aggregated]
        public Modello770_2024_Amministratore Amministratore
        {
            get
            {
                return _amministratore;
            }
            set
            {
                SetPropertyValue("Amministratore", ref _amministratore, value);
            }
        }

        [DisplayName("Condominio"), Aggregated]
        public Modello770_2024_Condominio Condominio
        {
            get
            {
                return _condominio;
            }
            set
            {
                SetPropertyValue("Condominio", ref _condominio, value);
            }
        }


        /// <summary>
        /// The SX section lives in its own aggregated object; AggiornaSX is the method here that
        /// writes into it.
        /// </summary>
        [DisplayName("ProspettoSX"), Aggregated]
        public Modello770_2024_ProspettoSX ProspettoSX
        {
            get
            {
                return _prospettoSX;
            }
            set
            {
                SetPropertyValue("ProspettoSX", ref _prospettoSX, value);
            }
        }

        public Modello770_2024() : base()
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here.
        }
        public Modello770_2024(Session session) : base(session)
        {
            // This constructor is used when an object is created.
            // Place any entity initialization code here.
        }

		/// <summary>
		/// Each row contributes ImportoVersato minus RitenuteOperate minus Interessi. Rows (1000,
		/// 900, 20) and (300, 320, 0) give 80 + (-20) = 60. An empty RigheST gives 0.
		/// </summary>
		public override Decimal VersamentiInEccesso
		{
			get
			{
				return RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);
			}
		}

        /// <summary>
        /// Sum of RitenuteOperate over every row; 0 when there are no rows.
        /// </summary>
        public override decimal RitenuteOperate
        {
            get
            {
                return RigheST.Sum(x => x.RitenuteOperate);
            }
        }

        /// <summary>
        /// Base setup runs first, then the three parts are created empty in the form's own Session,
        /// so they are tracked and saved with it. Methods such as SetCodiceAttivita and
        /// AggiornaDatiFirmatario dereference these parts without checking for null.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Amministratore = new Modello770_2024_Amministratore(Session);
            Condominio = new Modello770_2024_Condominio(Session);
            ProspettoSX = new Modello770_2024_ProspettoSX(Session);
        }




        /// <summary>
        /// Stores the code on the Condominio part; this throws if Condominio has not been created
        /// or loaded.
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
        /// Always zero for this form, and so is NumeroFornitori; neither reads any row.
        /// </summary>
        public override decimal RitenuteInFattura
        {
            get
            {
                return 0;
            }
        }

        public override decimal TotaleInteressi
        {
            get
            {
                return RigheST.Sum(x => x.Interessi);
            }
        }

        /// <summary>
        /// Gross amount paid: the sum of ImportoVersato over all rows, with no withholdings or
        /// interest subtracted.
        /// </summary>
        public override decimal TotaleVersato
        {
            get
            {
                return RigheST.Sum(x => x.ImportoVersato);
            }
        }

        public override int NumeroFornitori
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Number of rows currently in RigheST.
        /// </summary>
        public override int NumeroRigheST
        {
            get
            {
                return RigheST.Count;
            }
        }

        /// <summary>
        /// Reads the stored SX33_Credito rather than recomputing it, so it reflects the last
        /// AggiornaSX call or the value loaded from storage.
        /// </summary>
        public override decimal CreditiDaUtilizzare
        {
            get
            {
                return ProspettoSX.SX33_Credito;
            }
        }

        /// <summary>
        /// Copies every signer field as given, null and empty values included, so blank input
        /// clears the matching field on Amministratore.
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
        /// Text fields are taken only when they hold non-whitespace text, so blank input leaves the
        /// current value in place and can never clear it.
        /// </summary>
        public override void AggiornaDatiIntermediario(DatiIntermediario n)
        {

            if(!String.IsNullOrWhiteSpace(n.CodiceFiscale))
            {
                CodiceFiscaleIntermediario = n.CodiceFiscale;
            }
            if (!String.IsNullOrWhiteSpace(n.FirmaIntermediario))
            {
                InvioFirmaIntermediario = n.FirmaIntermediario;
            }

            if (!String.IsNullOrWhiteSpace(n.NumeroIscrizioneAlboCaf))
            {
                NumeroIscrizioneAlboCaf = n.NumeroIscrizioneAlboCaf;
            }

            if (!String.IsNullOrWhiteSpace(n.InvioImpegno))
            {
                InvioImpegno = n.InvioImpegno;
            }
            // The two flags have no blank state, so they are always overwritten; a
            // DatiIntermediario left at its defaults turns both off.
            InvioAvvisoTelematicoIntermediario = n.InvioAvvisoTelematicoIntermediario;
            RicezioneAvvisoTelematico = n.RicezioneAvvisoTelematico;
        }

        public override void SetDataImpegno(DateTime? data)
        {
            DataImpegno = data;
        }

        /// <summary>
        /// Recomputes the SX chain from the rows. Any edit to RigheST or to the SX1 and SX4 inputs
        /// needs a new call, or SX33_Credito and CreditiDaUtilizzare stay stale.
        /// </summary>
        public override void AggiornaSX()
        {
            var totaleVersato = RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);
            // SX1_2 must be written before TotaleCampiSX1 is read on the next line, because that
            // total adds SX1_2; swapping the two steps would use the old row sum.
            ProspettoSX.SX1_2 = totaleVersato;
 
            // With SX1_1 at 100, SX1_2 at 80, SX1_3 at 0 and SX1_5 at 30, TotaleCampiSX1 is 150.
            // With SX4_1 at 10 and SX4_2 at 40, SX4_4 becomes 120. SX4_3, SX4_6 and SX4_7 are not
            // touched.
            ProspettoSX.SX4_4 = ProspettoSX.TotaleCampiSX1 + ProspettoSX.SX4_1 - ProspettoSX.SX4_2;
            // SX4_5 and then SX33_Credito take the same figure, 120 in the example above.
            ProspettoSX.SX4_5 = ProspettoSX.SX4_4;
            ProspettoSX.SX33_Credito = ProspettoSX.SX4_5;
        }

        /// <summary>
        /// Backing fields for the three aggregated parts; they stay null until AfterConstruction
        /// runs or the form is loaded from storage.
        /// </summary>
        private Modello770_2024_Condominio _condominio;
        private Modello770_2024_ProspettoSX _prospettoSX;
        private Modello770_2024_Amministratore _amministratore;

        #region Properties

        /// <summary>
        /// Each setter passes its own property name to SetPropertyValue so XPO records the change
        /// under that member; the string must match the property name.
        /// </summary>
        [DisplayName("DataImpegno")]
        public DateTime? DataImpegno
        {
            get
            {
                return _dataImpegno;
            }
            set
            {
                SetPropertyValue("DataImpegno", ref _dataImpegno, value);
            }
        }

        [DisplayName("InvioAvvisoTelematicoIntermediario")]
        public bool InvioAvvisoTelematicoIntermediario
        {
            get
            {
                return _invioAvvisoTelematicoIntermediario;
            }
            set
            {
                SetPropertyValue("InvioAvvisoTelematicoIntermediario", ref _invioAvvisoTelematicoIntermediario, value);
            }
        }

        [DisplayName("InvioImpegno")]
        public string InvioImpegno
        {
            get
            {
                return _invioImpegno;
            }
            set
            {
                SetPropertyValue("InvioImpegno", ref _invioImpegno, value);
            }
        }

        [DisplayName("InvioFirmaIntermediario")]
        public string InvioFirmaIntermediario
        {
            get
            {
                return _invioFirmaIntermediario;
            }
            set
            {
                SetPropertyValue("InvioFirmaIntermediario", ref _invioFirmaIntermediario, value);
            }
        }

        [DisplayName("CodiceFiscaleIntermediario")]
        public string CodiceFiscaleIntermediario
        {
            get
            {
                return _codiceFiscaleIntermediario;
            }
            set
            {
                SetPropertyValue("CodiceFiscaleIntermediario", ref _codiceFiscaleIntermediario, value);
            }
        }

        [DisplayName("RicezioneAvvisoTelematico")]
        public bool RicezioneAvvisoTelematico
        {
            get
            {
                return _ricezioneAvvisoTelematico;
            }
            set
            {
                SetPropertyValue("RicezioneAvvisoTelematico", ref _ricezioneAvvisoTelematico, value);
            }
        }

        [DisplayName("NumeroIscrizioneAlboCaf")]
        public string NumeroIscrizioneAlboCaf
        {
            get
            {
                return _numeroIscrizioneAlboCaf;
            }
            set
            {
                SetPropertyValue("NumeroIscrizioneAlboCaf", ref _numeroIscrizioneAlboCaf, value);
            }
        }

        [DisplayName("VistoCodiceFiscaleResponsabileCaf")]
        public string VistoCodiceFiscaleResponsabileCaf
        {
            get
            {
                return _vistoCodiceFiscaleResponsabileCaf;
            }
            set
            {
                SetPropertyValue("VistoCodiceFiscaleResponsabileCaf", ref _vistoCodiceFiscaleResponsabileCaf, value);
            }
        }

        [DisplayName("VistoCodiceFiscaleCaf")]
        public string VistoCodiceFiscaleCaf
        {
            get
            {
                return _vistoCodiceFiscaleCaf;
            }
            set
            {
                SetPropertyValue("VistoCodiceFiscaleCaf", ref _vistoCodiceFiscaleCaf, value);
            }
        }

        [DisplayName("VistoCodiceFiscaleProfessionista")]
        public string VistoCodiceFiscaleProfessionista
        {
            get
            {
                return _vistoCodiceFiscaleProfessionista;
            }
            set
            {
                SetPropertyValue("VistoCodiceFiscaleProfessionista", ref _vistoCodiceFiscaleProfessionista, value);
            }
        }

        [DisplayName("VistoFirma")]
        public bool VistoFirma
        {
            get
            {
                return _vistoFirma;
            }
            set
            {
                SetPropertyValue("VistoFirma", ref _vistoFirma, value);
            }
        }

        [DisplayName("DichiarazioneCorrettiva")]
        public bool DichiarazioneCorrettiva
        {
            get
            {
                return _dichiarazioneCorrettiva;
            }
            set
            {
                SetPropertyValue("DichiarazioneCorrettiva", ref _dichiarazioneCorrettiva, value);
            }
        }

        [DisplayName("DichiarazioneIntegrativa")]
        public bool DichiarazioneIntegrativa
        {
            get
            {
                return _dichiarazioneIntegrativa;
            }
            set
            {
                SetPropertyValue("DichiarazioneIntegrativa", ref _dichiarazioneIntegrativa, value);
            }
        }

        [DisplayName("ProtocolloDichiarazioneGestSep")]
        public string ProtocolloDichiarazioneGestSep
        {
            get
            {
                return _protocolloDichiarazioneGestSep;
            }
            set
            {
                SetPropertyValue("ProtocolloDichiarazioneGestSep", ref _protocolloDichiarazioneGestSep, value);
            }
        }

        [DisplayName("CodiceFiscaleAltroSoggetto")]
        public string CodiceFiscaleAltroSoggetto
        {
            get
            {
                return _codiceFiscaleAltroSoggetto;
            }
            set
            {
                SetPropertyValue("CodiceFiscaleAltroSoggetto", ref _codiceFiscaleAltroSoggetto, value);
            }
        }

        /// <summary>
        /// Its backing field is declared just below; like the Visto and Dichiarazione flags, no
        /// method in this class reads it.
        /// </summary>
        [DisplayName("DichiarazioneParziale")]
        public bool DichiarazioneParziale
        {
            get
            {
                return _dichiarazioneParziale;
            }
            set
            {
                SetPropertyValue("DichiarazioneParziale", ref _dichiarazioneParziale, value);
            }
        }

        private bool _dichiarazioneParziale; // Bool

        #endregion Properties
    }
}
