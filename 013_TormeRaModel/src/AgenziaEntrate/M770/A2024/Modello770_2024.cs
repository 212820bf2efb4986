/*
 * Models the 2024 edition of form 770 as an XPO persistent object. It owns a signatory record, a
 * condominium record, an SX summary and a collection of ST rows, and the first three are created
 * together when a new instance is built. Most totals that the base class asks for are computed on
 * each read by summing the ST rows. AggiornaSX writes row-derived figures into the SX summary and
 * chains them through to the credit that CreditiDaUtilizzare returns. AggiornaDatiFirmatario
 * copies signatory data onto the form wholesale, while AggiornaDatiIntermediario copies only the
 * non-blank strings it is given.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using System.Linq;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2024
{
    /// <summary>
    /// Adds no rules of its own, so validation of this form comes only from what
    /// Modello770BaseValidator defines for it.
    /// </summary>
    public class Modello770_2024Validator : Modello770BaseValidator<Modello770_2024>
    {

    }

    /// <summary>
    /// The Validator attribute links this class to the validator above, so FluentValidation's
    /// attribute-based lookup can find it.
    /// </summary>
    [Validator(typeof(Modello770_2024Validator))]
    public class Modello770_2024 : Modello770Base
    {
        public Modello770_2024()
        {
        }

        public Modello770_2024(Session session) : base(session)
        {
        }

        /// <summary>
        /// Nets payments against what was owed, row by row, and sums the results. Example: rows
        /// (versato 100, ritenute 80, interessi 5) and (70, 80, 0) give 15 and -10, so the property
        /// returns 5. An underpaid row offsets an overpaid one. An empty collection returns 0.
        /// </summary>
        public override decimal VersamentiInEccesso
        {
            get
            {
                return RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);
            }
        }

        public override decimal RitenuteOperate => RigheST.Sum(x => x.RitenuteOperate);

        /// <summary>
        /// XPO calls this for newly created objects, not for objects loaded from the database. The
        /// three aggregated parts are therefore created once and then persist with the form.
        /// base.AfterConstruction runs first, so inherited defaults are in place before the parts
        /// are created.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            Amministratore = new Modello770_2024_Amministratore(Session);
            Condominio = new Modello770_2024_Condominio(Session);
            ProspettoSX = new Modello770_2024_ProspettoSX(Session);
        }

        /// <summary>
        /// Writes into Condominio, so it relies on Condominio having been created by
        /// AfterConstruction or loaded with the form.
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
        /// Fixed at zero, like NumeroFornitori, whatever the ST rows hold.
        /// </summary>
        public override decimal RitenuteInFattura => 0;

        public override decimal TotaleInteressi => RigheST.Sum(x => x.Interessi);

        public override decimal TotaleVersato => RigheST.Sum(x => x.ImportoVersato);

        public override int NumeroFornitori => 0;

        /// <summary>
        /// Counts the rows currently in the collection, so two rows for the same month count twice.
        /// </summary>
        public override int NumeroRigheST => RigheST.Count;

        /// <summary>
        /// Returns the stored SX33_Credito. That value is in step with the rows only after
        /// AggiornaSX has run.
        /// </summary>
        public override decimal CreditiDaUtilizzare => ProspettoSX.SX33_Credito;

        /// <summary>
        /// Copies every signatory field without a check, so a null in nuoviDatiFirmatario clears
        /// the stored value. Unlike AggiornaDatiIntermediario, it does not skip blanks.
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
        /// Copies each string only when it is non-blank, so an empty or whitespace value in n keeps
        /// what is already stored. The two flags are always overwritten, so false in n clears them.
        /// n itself must not be null.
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

        public override void SetDataImpegno(DateTime? data)
        {
            DataImpegno = data;
        }

        /// <summary>
        /// Example: rows (versato 100, eccesso 0, crediti 0, ritenute 80, interessi 5) and (50, 10,
        /// 0, 50, 0) give 15 + 10 = 25 for SX1_2. With SX4_1 and SX4_2 at 0, SX4_4 equals
        /// TotaleCampiSX1, and that value is copied unchanged to SX4_5 and then to SX33_Credito.
        /// The steps run in this order because each one reads the field set by the step before it.
        /// </summary>
        public override void AggiornaSX()
        {
            var totale = RigheST.Sum(x => x.ImportoVersato + x.VersamentoEccessoUtilizzato + x.CreditiScomputo - x.RitenuteOperate - x.Interessi);
            ProspettoSX.SX1_2 = totale;
            ProspettoSX.SX4_4 = ProspettoSX.TotaleCampiSX1 + ProspettoSX.SX4_1 - ProspettoSX.SX4_2;
            ProspettoSX.SX4_5 = ProspettoSX.SX4_4;
            ProspettoSX.SX33_Credito = ProspettoSX.SX4_5;
        }

        [DisplayName("DataImpegno")]
        public DateTime? DataImpegno { get => _dataImpegno; set => SetPropertyValue("DataImpegno", ref _dataImpegno, value); }
        [DisplayName("InvioAvvisoTelematicoIntermediario")]
        public bool InvioAvvisoTelematicoIntermediario { get => _invioAvvisoTelematicoIntermediario; set => SetPropertyValue("InvioAvvisoTelematicoIntermediario", ref _invioAvvisoTelematicoIntermediario, value); }
        [DisplayName("InvioImpegno")]
        public string InvioImpegno { get => _invioImpegno; set => SetPropertyValue("InvioImpegno", ref _invioImpegno, value); }
        [DisplayName("InvioFirmaIntermediario")]
        public string InvioFirmaIntermediario { get => _invioFirmaIntermediario; set => SetPropertyValue("InvioFirmaIntermediario", ref _invioFirmaIntermediario, value); }
        [DisplayName("CodiceFiscaleIntermediario")]
        public string CodiceFiscaleIntermediario { get => _codiceFiscaleIntermediario; set => SetPropertyValue("CodiceFiscaleIntermediario", ref _codiceFiscaleIntermediario, value); }
        [DisplayName("RicezioneAvvisoTelematico")]
        public bool RicezioneAvvisoTelematico { get => _ricezioneAvvisoTelematico; set => SetPropertyValue("RicezioneAvvisoTelematico", ref _ricezioneAvvisoTelematico, value); }
        [DisplayName("NumeroIscrizioneAlboCaf")]
        public string NumeroIscrizioneAlboCaf { get => _numeroIscrizioneAlboCaf; set => SetPropertyValue("NumeroIscrizioneAlboCaf", ref _numeroIscrizioneAlboCaf, value); }
        [DisplayName("VistoCodiceFiscaleResponsabileCaf")]
        public string VistoCodiceFiscaleResponsabileCaf { get => _vistoCodiceFiscaleResponsabileCaf; set => SetPropertyValue("VistoCodiceFiscaleResponsabileCaf", ref _vistoCodiceFiscaleResponsabileCaf, value); }
        [DisplayName("VistoCodiceFiscaleCaf")]
        public string VistoCodiceFiscaleCaf { get => _vistoCodiceFiscaleCaf; set => SetPropertyValue("VistoCodiceFiscaleCaf", ref _vistoCodiceFiscaleCaf, value); }
        [DisplayName("VistoCodiceFiscaleProfessionista")]
        public string VistoCodiceFiscaleProfessionista { get => _vistoCodiceFiscaleProfessionista; set => SetPropertyValue("VistoCodiceFiscaleProfessionista", ref _vistoCodiceFiscaleProfessionista, value); }
        [DisplayName("VistoFirma")]
        public bool VistoFirma { get => _vistoFirma; set => SetPropertyValue("VistoFirma", ref _vistoFirma, value); }
        [DisplayName("DichiarazioneCorrettiva")]
        public bool DichiarazioneCorrettiva { get => _dichiarazioneCorrettiva; set => SetPropertyValue("DichiarazioneCorrettiva", ref _dichiarazioneCorrettiva, value); }
        [DisplayName("DichiarazioneIntegrativa")]
        public bool DichiarazioneIntegrativa { get => _dichiarazioneIntegrativa; set => SetPropertyValue("DichiarazioneIntegrativa", ref _dichiarazioneIntegrativa, value); }
        [DisplayName("ProtocolloDichiarazioneGestSep")]
        public string ProtocolloDichiarazioneGestSep { get => _protocolloDichiarazioneGestSep; set => SetPropertyValue("ProtocolloDichiarazioneGestSep", ref _protocolloDichiarazioneGestSep, value); }
        [DisplayName("CodiceFiscaleAltroSoggetto")]
        public string CodiceFiscaleAltroSoggetto { get => _codiceFiscaleAltroSoggetto; set => SetPropertyValue("CodiceFiscaleAltroSoggetto", ref _codiceFiscaleAltroSoggetto, value); }
        public bool DichiarazioneParziale { get => _dichiarazioneParziale; set => SetPropertyValue("DichiarazioneParziale", ref _dichiarazioneParziale, value); }
        /// <summary>
        /// Aggregated makes the signatory part of this form, so XPO saves and deletes it together
        /// with the form rather than as an independent record.
        /// </summary>
        [DisplayName("Amministratore")]
        [Aggregated]
        public Modello770_2024_Amministratore Amministratore { get => _amministratore; set => SetPropertyValue("Amministratore", ref _amministratore, value); }
        [DisplayName("Condominio")]
        [Aggregated]
        public Modello770_2024_Condominio Condominio { get => _condominio; set => SetPropertyValue("Condominio", ref _condominio, value); }
        [DisplayName("ProspettoSX")]
        [Aggregated]
        public Modello770_2024_ProspettoSX ProspettoSX { get => _prospettoSX; set => SetPropertyValue("ProspettoSX", ref _prospettoSX, value); }

        /// <summary>
        /// One-to-many link to the ST rows, and the association name must match the one on the row
        /// class. DeleteOnRemove deletes a row from the database when it is removed from this
        /// collection, instead of only unlinking it. An empty collection makes every row sum above
        /// return 0.
        /// </summary>
        [Aggregated]
        [Association("Modello770_2024-Modello770_2024_RighaST")]
        [DeleteOnRemove]
        public XPCollection<Modello770_2024_RighaST> RigheST
        {
            get
            {
                return GetCollection<Modello770_2024_RighaST>("RigheST");
            }
        }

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
        private Modello770_2024_Amministratore _amministratore;
        private Modello770_2024_Condominio _condominio;
        private Modello770_2024_ProspettoSX _prospettoSX;
    }
}
