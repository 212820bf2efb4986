/*
 * Holds one form record: a header of flags and intermediary data, three aggregated child records
 * (the signing administrator, the condominium with its notice address, and the SX summary) and a
 * collection of ST payment rows. The totals VersamentiInEccesso, RitenuteOperate, TotaleVersato
 * and TotaleInteressi are recomputed from RigheST on every read. CreditiDaUtilizzare instead reads
 * the stored SX33_Credito, which only AggiornaSX refreshes from the rows. New instances get their
 * child records in AfterConstruction, and the Aggiorna and Set methods that copy outside data into
 * those children need them to exist.
 */
using System;
using System.Linq;
using System.ComponentModel;
using DevExpress.Xpo;
using TormeRa.BusinessObjects;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common.Attributes;
using TormeRa.Common;
using Newtonsoft.Json;
using MoreLinq;
using TormeRa.Model.Fornitori;
using FileHelpers;
using YAXLib;
using TormeRa.Model.Fatture;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;


namespace TormeRa.Model.AgenziaEntrate.M770.A2019
{
    [Validator(typeof(Modello770_2019Validator))]
    public class Modello770_2019 : Modello770Base
    {
        public Modello770_2019()
            : base()
        {
        }

        public Modello770_2019(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Nets each ST row's payment against its withholding and interest and adds the results, so
        /// underpaid rows reduce the total and can make it negative; with no rows it is 0. Example:
        /// rows (ImportoVersato 120, RitenuteOperate 100, Interessi 5) and (50, 60, 0) give 15 +
        /// (-10) = 5.
        /// </summary>
        public override decimal VersamentiInEccesso
        {
            get
            {
                return RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);
            }
        }

        /// <summary>
        /// Sum of RitenuteOperate over all rows, recomputed on each read; 0 when RigheST is empty.
        /// </summary>
        public override decimal RitenuteOperate
        {
            get
            {
                return RigheST.Sum(x => x.RitenuteOperate);
            }
        }

        /// <summary>
        /// XPO runs this for newly created objects, not for ones loaded from storage. Each new form
        /// therefore gets fresh Amministratore, Condominio and ProspettoSX children created in the
        /// same Session, so they are saved together with it. The base call runs before the children
        /// are attached.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Amministratore = new Modello770_2019_Amministratore(Session);
            Condominio = new Modello770_2019_Condominio(Session);
            ProspettoSX = new Modello770_2019_ProspettoSX(Session);
        }

        /// <summary>
        /// Writes into the Condominio child, so Condominio must be non-null, as AfterConstruction
        /// ensures for new objects.
        /// </summary>
        public override void SetCodiceAttivita(string codiceAttivitaAteco)
        {
            this.Condominio.CodiceAttivita = codiceAttivitaAteco;
        }

        /// <summary>
        /// GetDataImpegno and SetDataImpegno give base-type callers access to the DataImpegno
        /// property declared below.
        /// </summary>
        public override DateTime? GetDataImpegno()
        {
            return DataImpegno;
        }


        /// <summary>
        /// RitenuteInFattura and NumeroFornitori are reported as 0 regardless of the rows or
        /// children held by this object.
        /// </summary>
        public override decimal RitenuteInFattura => 0;

        /// <summary>
        /// TotaleInteressi and TotaleVersato sum their row field over RigheST on each read, giving
        /// 0 when there are no rows; NumeroRigheST is the plain row count.
        /// </summary>
        public override decimal TotaleInteressi => RigheST.Sum(x => x.Interessi);

        public override decimal TotaleVersato => RigheST.Sum(x => x.ImportoVersato);

        public override int NumeroFornitori => 0;

        public override int NumeroRigheST => RigheST.Count;

        /// <summary>
        /// Returns the stored SX33_Credito rather than deriving it, so the value lags any change to
        /// RigheST or ProspettoSX until AggiornaSX runs again.
        /// </summary>
        public override decimal CreditiDaUtilizzare
        {
            get
            {
                return ProspettoSX.SX33_Credito;
            }
        }

        /// <summary>
        /// Copies every one of the eleven Amministratore fields from the argument unconditionally,
        /// so null or blank source values overwrite existing ones. Unlike
        /// AggiornaDatiIntermediario, no field is skipped when empty. Both the argument and
        /// Amministratore must be non-null.
        /// </summary>
        public override void AggiornaDatiFirmatario(DatiFirmatario nuoviDatiFirmatario)
        {
            this.Amministratore.CodiceCarica = nuoviDatiFirmatario.CodiceCarica;
            this.Amministratore.CodiceFiscale = nuoviDatiFirmatario.CodiceFiscale;
            this.Amministratore.CodiceFiscaleEnte = nuoviDatiFirmatario.CodiceFiscaleEnte;
            this.Amministratore.Cognome = nuoviDatiFirmatario.Cognome;
            this.Amministratore.ComuneNascita = nuoviDatiFirmatario.ComuneNascita;
            this.Amministratore.DataAperturaFallimento = nuoviDatiFirmatario.DataAperturaFallimento;
            this.Amministratore.DataCarica = nuoviDatiFirmatario.DataCarica;
            this.Amministratore.DataNascita = nuoviDatiFirmatario.DataNascita;
            this.Amministratore.Nome = nuoviDatiFirmatario.Nome;
            this.Amministratore.ProvinciaNascita = nuoviDatiFirmatario.ProvinciaNascita;
            this.Amministratore.Sesso = nuoviDatiFirmatario.Sesso;
        }

        /// <summary>
        /// Replaces each of the four string fields only when the source value is not null, empty or
        /// whitespace, so an incoming blank CodiceFiscale leaves the stored one as it was. The two
        /// boolean flags are always copied, and the Visto fields are not touched.
        /// </summary>
        public override void AggiornaDatiIntermediario(DatiIntermediario n)
        {
            if (!string.IsNullOrWhiteSpace(n.CodiceFiscale))
            {
                this.CodiceFiscaleIntermediario = n.CodiceFiscale;
            }

            if (!string.IsNullOrWhiteSpace(n.FirmaIntermediario))
            {
                this.InvioFirmaIntermediario = n.FirmaIntermediario;
            }

            if (!string.IsNullOrWhiteSpace(n.NumeroIscrizioneAlboCaf))
            {
                this.NumeroIscrizioneAlboCaf = n.NumeroIscrizioneAlboCaf;
            }

            if (!string.IsNullOrWhiteSpace(n.InvioImpegno))
            {
                this.InvioImpegno = n.InvioImpegno;
            }

            this.InvioAvvisoTelematicoIntermediario = n.InvioAvvisoTelematicoIntermediario;
            this.RicezioneAvvisoTelematico = n.RicezioneAvvisoTelematico;
        }

        public override void SetDataImpegno(DateTime? data)
        {
            this.DataImpegno = data;
        }

        /// <summary>
        /// Recalculates the SX chain from the rows in a fixed order. SX1_2 must be written before
        /// SX4_4 because TotaleCampiSX1 reads it, and SX4_5 and SX33_Credito are then copied from
        /// SX4_4. Example: net row excess 15 with SX1_1 10, SX1_3 0 and SX1_5 5 gives
        /// TotaleCampiSX1 20; with SX4_1 0 and SX4_2 8, SX4_4, SX4_5 and SX33_Credito all become
        /// 12.
        /// </summary>
        public override void AggiornaSX()
        {
            // Same per-row netting as VersamentiInEccesso.
            var variazioni = RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);
            ProspettoSX.SX1_2 = variazioni;
            ProspettoSX.SX4_4 = ProspettoSX.TotaleCampiSX1 + ProspettoSX.SX4_1 - ProspettoSX.SX4_2;
            ProspettoSX.SX4_5 = ProspettoSX.SX4_4;
            ProspettoSX.SX33_Credito = ProspettoSX.SX4_5;
        }

        /// <summary>
        /// Each property below goes through SetPropertyValue, which stores the value in its backing
        /// field and raises XPO's change notification so the object is tracked as modified.
        /// </summary>
        [DisplayName("DataImpegno")]
        public DateTime? DataImpegno { get => _dataImpegno; set => SetPropertyValue(nameof(DataImpegno), ref _dataImpegno, value); }

        [DisplayName("InvioAvvisoTelematicoIntermediario")]
        public bool InvioAvvisoTelematicoIntermediario { get => _invioAvvisoTelematicoIntermediario; set => SetPropertyValue(nameof(InvioAvvisoTelematicoIntermediario), ref _invioAvvisoTelematicoIntermediario, value); }

        [DisplayName("InvioImpegno")]
        public string InvioImpegno { get => _invioImpegno; set => SetPropertyValue(nameof(InvioImpegno), ref _invioImpegno, value); }

        [DisplayName("InvioFirmaIntermediario")]
        public string InvioFirmaIntermediario { get => _invioFirmaIntermediario; set => SetPropertyValue(nameof(InvioFirmaIntermediario), ref _invioFirmaIntermediario, value); }

        [DisplayName("CodiceFiscaleIntermediario")]
        public string CodiceFiscaleIntermediario { get => _codiceFiscaleIntermediario; set => SetPropertyValue(nameof(CodiceFiscaleIntermediario), ref _codiceFiscaleIntermediario, value); }

        [DisplayName("RicezioneAvvisoTelematico")]
        public bool RicezioneAvvisoTelematico { get => _ricezioneAvvisoTelematico; set => SetPropertyValue(nameof(RicezioneAvvisoTelematico), ref _ricezioneAvvisoTelematico, value); }

        [DisplayName("NumeroIscrizioneAlboCaf")]
        public string NumeroIscrizioneAlboCaf { get => _numeroIscrizioneAlboCaf; set => SetPropertyValue(nameof(NumeroIscrizioneAlboCaf), ref _numeroIscrizioneAlboCaf, value); }

        [DisplayName("VistoCodiceFiscaleResponsabileCaf")]
        public string VistoCodiceFiscaleResponsabileCaf { get => _vistoCodiceFiscaleResponsabileCaf; set => SetPropertyValue(nameof(VistoCodiceFiscaleResponsabileCaf), ref _vistoCodiceFiscaleResponsabileCaf, value); }

        [DisplayName("VistoCodiceFiscaleCaf")]
        public string VistoCodiceFiscaleCaf { get => _vistoCodiceFiscaleCaf; set => SetPropertyValue(nameof(VistoCodiceFiscaleCaf), ref _vistoCodiceFiscaleCaf, value); }

        [DisplayName("VistoCodiceFiscaleProfessionista")]
        public string VistoCodiceFiscaleProfessionista { get => _vistoCodiceFiscaleProfessionista; set => SetPropertyValue(nameof(VistoCodiceFiscaleProfessionista), ref _vistoCodiceFiscaleProfessionista, value); }

        [DisplayName("VistoFirma")]
        public bool VistoFirma { get => _vistoFirma; set => SetPropertyValue(nameof(VistoFirma), ref _vistoFirma, value); }

        [DisplayName("DichiarazioneCorrettiva")]
        public bool DichiarazioneCorrettiva { get => _dichiarazioneCorrettiva; set => SetPropertyValue(nameof(DichiarazioneCorrettiva), ref _dichiarazioneCorrettiva, value); }

        [DisplayName("DichiarazioneIntegrativa")]
        public bool DichiarazioneIntegrativa { get => _dichiarazioneIntegrativa; set => SetPropertyValue(nameof(DichiarazioneIntegrativa), ref _dichiarazioneIntegrativa, value); }

        [DisplayName("ProtocolloDichiarazioneGestSep")]
        public string ProtocolloDichiarazioneGestSep { get => _protocolloDichiarazioneGestSep; set => SetPropertyValue(nameof(ProtocolloDichiarazioneGestSep), ref _protocolloDichiarazioneGestSep, value); }

        [DisplayName("CodiceFiscaleAltroSoggetto")]
        public string CodiceFiscaleAltroSoggetto { get => _codiceFiscaleAltroSoggetto; set => SetPropertyValue(nameof(CodiceFiscaleAltroSoggetto), ref _codiceFiscaleAltroSoggetto, value); }

        public bool DichiarazioneParziale { get => _dichiarazioneParziale; set => SetPropertyValue(nameof(DichiarazioneParziale), ref _dichiarazioneParziale, value); }

        /// <summary>
        /// Aggregated marks the three children as parts of this form, so XPO saves and deletes them
        /// together with it.
        /// </summary>
        [Aggregated]
        [DisplayName("Amministratore")]
        public Modello770_2019_Amministratore Amministratore { get => _amministratore; set => SetPropertyValue(nameof(Amministratore), ref _amministratore, value); }

        [Aggregated]
        [DisplayName("Condominio")]
        public Modello770_2019_Condominio Condominio { get => _condominio; set => SetPropertyValue<Modello770_2019_Condominio>(nameof(Condominio), ref _condominio, value); }

        [Aggregated]
        [DisplayName("ProspettoSX")]
        public Modello770_2019_ProspettoSX ProspettoSX { get => _prospettoSX; set => SetPropertyValue(nameof(ProspettoSX), ref _prospettoSX, value); }

        /// <summary>
        /// Paired with Modello770_2019_RighaST.Modello by the association name, so setting a row's
        /// Modello adds the row here. DeleteOnRemove makes removing a row from this collection
        /// delete the row rather than only unlinking it.
        /// </summary>
        [Association("Modello770_2019-Modello770_2019_RighaST"), Aggregated]
        [DeleteOnRemove]
        public XPCollection<Modello770_2019_RighaST> RigheST { get { return GetCollection<Modello770_2019_RighaST>(nameof(RigheST)); } }

        #region Private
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
        private string _protocolloDichiarazioneGestSep;
        private string _codiceFiscaleAltroSoggetto;
        private bool _dichiarazioneParziale;
        private Modello770_2019_Amministratore _amministratore;
        private Modello770_2019_Condominio _condominio;
        private Modello770_2019_ProspettoSX _prospettoSX; 
        #endregion
    }
}
