/*
 * Stores one XPO-persisted 2023 edition of the 770 model and supplies the members Modello770Base
 * asks for. A newly created instance gets its Amministratore, Condominio and ProspettoSX parts in
 * AfterConstruction. SetCodiceAttivita, AggiornaDatiFirmatario and AggiornaSX then write into
 * those parts without null checks. The money totals are not stored: they are summed from the
 * RigheST rows each time they are read. AggiornaSX is the step that copies the net of those rows
 * into ProspettoSX and carries it down to SX33_Credito, which CreditiDaUtilizzare reports.
 * Intermediary and signer data come in through the two Aggiorna methods.
 */
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common.Attributes;

using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using System.Linq;

namespace TormeRa.Model.AgenziaEntrate.M770.A2023
{
    /// <summary>
    /// Links the class to its FluentValidation validator, which adds no rules beyond those it
    /// inherits from Modello770BaseValidator.
    /// </summary>
    [Validator(typeof(Modello770_2023Validator))]
    public class Modello770_2023 : Modello770Base
    {
        /// <summary>
        /// Backing field for DataImpegno, which GetDataImpegno and SetDataImpegno read and write;
        /// null is a valid stored value.
        /// </summary>
        private DateTime? _dataImpegno;

        private Boolean _invioAvvisoTelematicoIntermediario;

        private String _invioImpegno;

        private String _invioFirmaIntermediario;

        private String _codiceFiscaleIntermediario;

        private Boolean _ricezioneAvvisoTelematico;

        private String _numeroIscrizioneAlboCaf;

        /// <summary>
        /// These Visto, Dichiarazione, protocol and other-subject fields are plain stored values;
        /// no method in this class reads them or derives anything from them.
        /// </summary>
        private String _vistoCodiceFiscaleResponsabileCaf;
        private String _vistoCodiceFiscaleCaf;
        private String _vistoCodiceFiscaleProfessionista;
        private Boolean _vistoFirma;
        private Boolean _dichiarazioneCorrettiva;
        private Boolean _dichiarazioneIntegrativa;
        private String _protocolloDichiarazioneGestSep;
        private String _codiceFiscaleAltroSoggetto;
        private Boolean _dichiarazioneParziale;

        /// <summary>
        /// The three part objects are created in AfterConstruction and marked Aggregated on their
        /// properties, so they belong to this model alone.
        /// </summary>
        private Modello770_2023_Amministratore _amministratore;

        private Modello770_2023_Condominio _condominio;

        private Modello770_2023_ProspettoSX _prospettoSX;

        public Modello770_2023() : base()
        {
        }

        /// <summary>
        /// Binds the new object to the given XPO session; the parts built in AfterConstruction are
        /// created in this same Session.
        /// </summary>
        public Modello770_2023(Session session) : base(session)
        {
        }

        /// <summary>
        /// Net of all rows, where each row adds ImportoVersato minus RitenuteOperate minus
        /// Interessi. Rows (1000, 900, 20) and (500, 500, 0) give 80 + 0 = 80. An empty collection
        /// gives 0, and a row that paid less than its withholdings plus interest pulls the total
        /// below zero.
        /// </summary>
        public override Decimal VersamentiInEccesso => RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);

        public override Decimal RitenuteOperate => RigheST.Sum(x => x.RitenuteOperate);

        /// <summary>
        /// Runs the base setup first, then gives a newly created model its own empty
        /// Amministratore, Condominio and ProspettoSX in the same Session; later methods
        /// dereference these directly.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Amministratore = new Modello770_2023_Amministratore(Session);
            Condominio = new Modello770_2023_Condominio(Session);
            ProspettoSX = new Modello770_2023_ProspettoSX(Session);
        }

        /// <summary>
        /// Writes straight into the Condominio part, so Condominio must already exist, either from
        /// AfterConstruction or from storage.
        /// </summary>
        public override void SetCodiceAttivita(String codiceAttivitaAteco)
        {
            Condominio.CodiceAttivita = codiceAttivitaAteco;
        }

        public override DateTime? GetDataImpegno()
        {
            return DataImpegno;
        }

        /// <summary>
        /// Fixed at zero here, as is NumeroFornitori below; neither reads any stored data.
        /// </summary>
        public override Decimal RitenuteInFattura => 0;

        public override Decimal TotaleInteressi => RigheST.Sum(x => x.Interessi);

        public override Decimal TotaleVersato => RigheST.Sum(x => x.ImportoVersato);

        public override Int32 NumeroFornitori => 0;

        /// <summary>
        /// Counts the rows currently in the RigheST collection.
        /// </summary>
        public override Int32 NumeroRigheST => RigheST.Count;

        /// <summary>
        /// Returns whatever SX33_Credito holds, not a fresh figure; after rows change, call
        /// AggiornaSX first or this value is stale.
        /// </summary>
        public override Decimal CreditiDaUtilizzare => ProspettoSX.SX33_Credito;

        /// <summary>
        /// Overwrites every signer field of Amministratore, null and empty values included, so a
        /// DatiFirmatario with blank fields clears those fields on the model.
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
        /// Merges intermediary data. Each text field is copied only when it holds non-whitespace
        /// text, so blank input keeps the stored value and cannot clear it. The two flags are
        /// copied every time, so a DatiIntermediario left at its defaults resets them to false.
        /// </summary>
        public override void AggiornaDatiIntermediario(DatiIntermediario n)
        {
            if (!String.IsNullOrWhiteSpace(n.CodiceFiscale))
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
            InvioAvvisoTelematicoIntermediario = n.InvioAvvisoTelematicoIntermediario;
            RicezioneAvvisoTelematico = n.RicezioneAvvisoTelematico;
        }

        public override void SetDataImpegno(DateTime? data)
        {
            DataImpegno = data;
        }

        /// <summary>
        /// Rebuilds the SX chain from the rows. SX1_2 gets the same net as VersamentiInEccesso.
        /// SX4_4 becomes TotaleCampiSX1 plus SX4_1 minus SX4_2, and SX4_5 and SX33_Credito copy
        /// SX4_4. For example, with TotaleCampiSX1 at 80, SX4_1 at 10 and SX4_2 at 30, all three
        /// fields end at 60.
        /// </summary>
        public override void AggiornaSX()
        {
            var totaleVersato = RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);
            ProspettoSX.SX1_2 = totaleVersato;

            ProspettoSX.SX4_4 = ProspettoSX.TotaleCampiSX1 + ProspettoSX.SX4_1 - ProspettoSX.SX4_2;
            ProspettoSX.SX4_5 = ProspettoSX.SX4_4;
            ProspettoSX.SX33_Credito = ProspettoSX.SX4_5;
        }

        /// <summary>
        /// Every setter in this class goes through SetPropertyValue with the property's own name,
        /// which XPO uses to record the change; the string has to match the property name.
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
        public Boolean InvioAvvisoTelematicoIntermediario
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
        public String InvioImpegno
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
        public String InvioFirmaIntermediario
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
        public String CodiceFiscaleIntermediario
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
        public Boolean RicezioneAvvisoTelematico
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
        public String NumeroIscrizioneAlboCaf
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
        public String VistoCodiceFiscaleResponsabileCaf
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
        public String VistoCodiceFiscaleCaf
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
        public String VistoCodiceFiscaleProfessionista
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
        public Boolean VistoFirma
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
        public Boolean DichiarazioneCorrettiva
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
        public Boolean DichiarazioneIntegrativa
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
        public String ProtocolloDichiarazioneGestSep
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
        public String CodiceFiscaleAltroSoggetto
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

        public Boolean DichiarazioneParziale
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

        /// <summary>
        /// Aggregated makes the part owned by this model, so XPO saves and deletes it together with
        /// the model rather than as an independent object.
        /// </summary>
        [DisplayName("Amministratore"), Aggregated]
        public Modello770_2023_Amministratore Amministratore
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
        public Modello770_2023_Condominio Condominio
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

        [DisplayName("ProspettoSX"), Aggregated]
        public Modello770_2023_ProspettoSX ProspettoSX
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

        /// <summary>
        /// One-to-many link to the rows. The association name must equal the one on the row class's
        /// back-reference for XPO to pair the two ends. DeleteOnRemove deletes a row from storage
        /// when it is removed from this collection, instead of only unlinking it.
        /// </summary>
        [Association("Modello770_2023-Modello770_2023_RighaST"), Aggregated, DeleteOnRemove]
        public XPCollection<Modello770_2023_RighaST> RigheST
        {
            get
            {
                // GetCollection is keyed by the property name, and nameof keeps that key equal to
                // the property if it is renamed.
                return GetCollection<Modello770_2023_RighaST>(nameof(RigheST));
            }
        }
    }
}
