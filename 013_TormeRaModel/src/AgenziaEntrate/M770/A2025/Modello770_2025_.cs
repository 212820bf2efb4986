/*
 * Holds the 2025 770 return for a condominium as an XPO persistent object and fills in the
 * abstract contract of Modello770Base. A newly created form builds three aggregated child objects
 * in its own Session: Amministratore, Condominio and ProspettoSX. Later members write to these
 * children without null checks. Most totals are recomputed on every read by summing the RigheST
 * rows. AggiornaSX folds those rows into ProspettoSX, and CreditiDaUtilizzare reads the stored
 * SX33_Credito, so that value reflects current rows only after AggiornaSX has run. The firmatario
 * and intermediario updates copy incoming data onto stored fields, with different rules for blank
 * values.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common.Attributes;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;


namespace TormeRa.Model.AgenziaEntrate.M770.A2025 {
    /// <summary>
    /// Adds no rules of its own, so this form is validated only by what the Modello770BaseValidator
    /// constructor sets up.
    /// </summary>
    public class Modello770_2025Validator : Modello770BaseValidator<Modello770_2025> {
        public Modello770_2025Validator() : base() { }
    };

    [Validator(typeof(Modello770_2025Validator))]
    public class Modello770_2025 : Modello770Base {
        public Modello770_2025() : base() { }
        /// <summary>
        /// XPO uses this constructor to create or load the object inside a Session, and the
        /// children built in AfterConstruction share that Session.
        /// </summary>
        public Modello770_2025(Session session) : base(session) { }

        /// <summary>
        /// Each row contributes ImportoVersato minus RitenuteOperate minus Interessi. A row with
        /// 1000 paid, 900 withheld and 20 interest gives 80. A row that paid too little gives a
        /// negative amount that offsets other rows. With no rows the result is 0.
        /// </summary>
        public override decimal VersamentiInEccesso => RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);

        public override decimal RitenuteOperate => RigheST.Sum(x => x.RitenuteOperate);

        /// <summary>
        /// XPO calls AfterConstruction only for newly created objects, not for ones loaded from the
        /// database, which bring their own stored children. Without these three assignments a new
        /// form would throw NullReferenceException in SetCodiceAttivita, AggiornaDatiFirmatario or
        /// AggiornaSX.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            Amministratore = new Modello770_2025_Amministratore(Session);
            Condominio = new Modello770_2025_Condominio(Session);
            ProspettoSX = new Modello770_2025_ProspettoSX(Session);
        }

        /// <summary>
        /// Writes through to the aggregated Condominio child, so that child must already exist.
        /// </summary>
        public override void SetCodiceAttivita(string codiceAttivitaAteco) {
            Condominio.CodiceAttivita = codiceAttivitaAteco;
        }

        public override DateTime? GetDataImpegno() => DataImpegno;

        /// <summary>
        /// This form reports no withholdings from invoices and no suppliers. Both values are
        /// constants that do not depend on RigheST.
        /// </summary>
        public override decimal RitenuteInFattura => decimal.Zero;

        public override decimal TotaleInteressi => RigheST.Sum(x => x.Interessi);

        public override decimal TotaleVersato => RigheST.Sum(x => x.ImportoVersato);

        public override int NumeroFornitori => 0;
        /// <summary>
        /// Counts the rows in the associated collection, which makes XPO load it if it is not
        /// already loaded.
        /// </summary>
        public override int NumeroRigheST => RigheST.Count;

        /// <summary>
        /// Returns the stored SX33_Credito without recomputing it, so it stays stale until
        /// AggiornaSX runs after the rows change.
        /// </summary>
        public override decimal CreditiDaUtilizzare => ProspettoSX.SX33_Credito;


        /// <summary>
        /// Copies every field unconditionally, so null values in the incoming data overwrite stored
        /// ones. The argument itself must not be null.
        /// </summary>
        public override void AggiornaDatiFirmatario(DatiFirmatario nuoviDatiFirmatario) {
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
        /// Each string field is overwritten only when the incoming value has non-whitespace
        /// content, so a blank or "  " CodiceFiscale keeps the previous one. The two boolean flags
        /// are always copied.
        /// </summary>
        public override void AggiornaDatiIntermediario(DatiIntermediario n) {
            if (!string.IsNullOrWhiteSpace(n.CodiceFiscale)) {
                CodiceFiscaleIntermediario = n.CodiceFiscale;
            }

            if (!string.IsNullOrWhiteSpace(n.FirmaIntermediario)) {
                InvioFirmaIntermediario = n.FirmaIntermediario;
            }

            if (!string.IsNullOrWhiteSpace(n.NumeroIscrizioneAlboCaf)) {
                NumeroIscrizioneAlboCaf = n.NumeroIscrizioneAlboCaf;
            }

            if (!string.IsNullOrWhiteSpace(n.InvioImpegno)) {
                InvioImpegno = n.InvioImpegno;
            }

            InvioAvvisoTelematicoIntermediario = n.InvioAvvisoTelematicoIntermediario;
            RicezioneAvvisoTelematico = n.RicezioneAvvisoTelematico;

        }

        public override void SetDataImpegno(DateTime? data) {
            DataImpegno = data;
        }

        /// <summary>
        /// Unlike VersamentiInEccesso, this row total also adds VersamentoEccessoUtilizzato and
        /// CreditiScomputo. One row with 1000 paid, 50 excess used, 0 credits, 900 withheld and 20
        /// interest gives 130. The steps must stay in this order: SX4_5 copies the freshly computed
        /// SX4_4, and SX33_Credito copies SX4_5.
        /// </summary>
        public override void AggiornaSX() {
            var totaleRigheST = RigheST.Sum(x => x.ImportoVersato + x.VersamentoEccessoUtilizzato + x.CreditiScomputo - x.RitenuteOperate - x.Interessi);
            ProspettoSX.SX1_2 = totaleRigheST;
            // SX1_2 is assigned above before TotaleCampiSX1 is read here, so a total that depends
            // on SX1_2 sees the new value.
            ProspettoSX.SX4_4 = ProspettoSX.TotaleCampiSX1 + ProspettoSX.SX4_1 - ProspettoSX.SX4_2;
            ProspettoSX.SX4_5 = ProspettoSX.SX4_4;
            ProspettoSX.SX33_Credito = ProspettoSX.SX4_5;

        }
        /// <summary>
        /// Backing store for the date exposed to base-class callers through GetDataImpegno and
        /// SetDataImpegno.
        /// </summary>
        DateTime? _dataImpegno;
        [System.ComponentModel.DisplayName("DataImpegno")]
        public DateTime? DataImpegno {
            get { return _dataImpegno; }
            // XPO's SetPropertyValue stores the value, raises the change notification and marks
            // the object modified so the next commit saves it. The string must match the property
            // name.
            set { SetPropertyValue("DataImpegno", ref _dataImpegno, value); }
        }

        bool _invioAvvisoTelematicoIntermediario;
        [System.ComponentModel.DisplayName("InvioAvvisoTelematicoIntermediario")]
        public bool InvioAvvisoTelematicoIntermediario {
            get { return _invioAvvisoTelematicoIntermediario; }
            set { SetPropertyValue("InvioAvvisoTelematicoIntermediario", ref _invioAvvisoTelematicoIntermediario, value); }
        }

        string _invioImpegno;
        [System.ComponentModel.DisplayName("InvioImpegno")]
        public string InvioImpegno {
            get { return _invioImpegno; }
            set { SetPropertyValue("InvioImpegno", ref _invioImpegno, value); }
        }

        string _invioFirmaIntermediario;
        [System.ComponentModel.DisplayName("InvioFirmaIntermediario")]
        public string InvioFirmaIntermediario {
            get { return _invioFirmaIntermediario; }
            set { SetPropertyValue("InvioFirmaIntermediario", ref _invioFirmaIntermediario, value); }
        }

        string _codiceFiscaleIntermediario;
        [System.ComponentModel.DisplayName("CodiceFiscaleIntermediario")]
        public string CodiceFiscaleIntermediario {
            get { return _codiceFiscaleIntermediario; }
            set { SetPropertyValue("CodiceFiscaleIntermediario", ref _codiceFiscaleIntermediario, value); }
        }

        bool _ricezioneAvvisoTelematico;
        [System.ComponentModel.DisplayName("RicezioneAvvisoTelematico")]
        public bool RicezioneAvvisoTelematico {
            get { return _ricezioneAvvisoTelematico; }
            set { SetPropertyValue("RicezioneAvvisoTelematico", ref _ricezioneAvvisoTelematico, value); }
        }

        string _numeroIscrizioneAlboCaf;
        [System.ComponentModel.DisplayName("NumeroIscrizioneAlboCaf")]
        public string NumeroIscrizioneAlboCaf {
            get { return _numeroIscrizioneAlboCaf; }
            set { SetPropertyValue("NumeroIscrizioneAlboCaf", ref _numeroIscrizioneAlboCaf, value); }
        }

        string _vistoCodiceFiscaleResponsabileCaf;
        [System.ComponentModel.DisplayName("VistoCodiceFiscaleResponsabileCaf")]
        public string VistoCodiceFiscaleResponsabileCaf {
            get { return _vistoCodiceFiscaleResponsabileCaf; }
            set { SetPropertyValue("VistoCodiceFiscaleResponsabileCaf", ref _vistoCodiceFiscaleResponsabileCaf, value); }
        }

        string _vistoCodiceFiscaleCaf;
        [System.ComponentModel.DisplayName("VistoCodiceFiscaleCaf")]
        public string VistoCodiceFiscaleCaf {
            get { return _vistoCodiceFiscaleCaf; }
            set { SetPropertyValue("VistoCodiceFiscaleCaf", ref _vistoCodiceFiscaleCaf, value); }
        }

        string _vistoCodiceFiscaleProfessionista;
        [System.ComponentModel.DisplayName("VistoCodiceFiscaleProfessionista")]
        public string VistoCodiceFiscaleProfessionista {
            get { return _vistoCodiceFiscaleProfessionista; }
            set { SetPropertyValue("VistoCodiceFiscaleProfessionista", ref _vistoCodiceFiscaleProfessionista, value); }
        }

        bool _vistoFirma;
        [System.ComponentModel.DisplayName("VistoFirma")]
        public bool VistoFirma {
            get { return _vistoFirma; }
            set { SetPropertyValue("VistoFirma", ref _vistoFirma, value); }
        }

        bool _dichiarazioneCorrettiva;
        [System.ComponentModel.DisplayName("DichiarazioneCorrettiva")]
        public bool DichiarazioneCorrettiva {
            get { return _dichiarazioneCorrettiva; }
            set { SetPropertyValue("DichiarazioneCorrettiva", ref _dichiarazioneCorrettiva, value); }
        }

        bool _dichiarazioneIntegrativa;
        [System.ComponentModel.DisplayName("DichiarazioneIntegrativa")]
        public bool DichiarazioneIntegrativa {
            get { return _dichiarazioneIntegrativa; }
            set { SetPropertyValue("DichiarazioneIntegrativa", ref _dichiarazioneIntegrativa, value); }
        }

        string _protocolloDichiarazioneGestSep;
        [System.ComponentModel.DisplayName("ProtocolloDichiarazioneGestSep")]
        public string ProtocolloDichiarazioneGestSep {
            get { return _protocolloDichiarazioneGestSep; }
            set { SetPropertyValue("ProtocolloDichiarazioneGestSep", ref _protocolloDichiarazioneGestSep, value); }
        }

        string _codiceFiscaleAltroSoggetto;
        [System.ComponentModel.DisplayName("CodiceFiscaleAltroSoggetto")]
        public string CodiceFiscaleAltroSoggetto {
            get { return _codiceFiscaleAltroSoggetto; }
            set { SetPropertyValue("CodiceFiscaleAltroSoggetto", ref _codiceFiscaleAltroSoggetto, value); }
        }

        bool _dichiarazioneParziale;
        public bool DichiarazioneParziale {
            get { return _dichiarazioneParziale; }
            set { SetPropertyValue("DichiarazioneParziale", ref _dichiarazioneParziale, value); }
        }

        /// <summary>
        /// Aggregated ties this child's lifetime to the form, so XPO saves and deletes it together
        /// with its owner.
        /// </summary>
        Modello770_2025_Amministratore _amministratore;
        [Aggregated]
        [System.ComponentModel.DisplayName("Amministratore")]
        public Modello770_2025_Amministratore Amministratore {
            get { return _amministratore; }
            set { SetPropertyValue("Amministratore", ref _amministratore, value); }
        }


        Modello770_2025_Condominio _condominio;
        [Aggregated]
        [System.ComponentModel.DisplayName("Condominio")]
        public Modello770_2025_Condominio Condominio {
            get { return _condominio; }
            set { SetPropertyValue("Condominio", ref _condominio, value); }
        }


        Modello770_2025_ProspettoSX _prospettoSX;
        [Aggregated]
        [System.ComponentModel.DisplayName("ProspettoSX")]
        public Modello770_2025_ProspettoSX ProspettoSX {
            get { return _prospettoSX; }
            set { SetPropertyValue("ProspettoSX", ref _prospettoSX, value); }
        }

        /// <summary>
        /// One-to-many association with the rows. DeleteOnRemove makes removing a row from RigheST
        /// delete it rather than leave it detached. Every total above is derived from this
        /// collection.
        /// </summary>
        [Aggregated, Association("Modello770_2025-Modello770_2025_RighaST"), DeleteOnRemove]
        public XPCollection<Modello770_2025_RighaST> RigheST { get { return GetCollection<Modello770_2025_RighaST>("RigheST"); } }

    }
}
