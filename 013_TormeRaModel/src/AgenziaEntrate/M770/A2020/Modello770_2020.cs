/*
 * Persistent XPO model for the 2020 edition of the 770 return, built on Modello770Base and checked
 * by the validator linked through the Validator attribute. A new record gets its signer
 * (Amministratore), condominium data (Condominio) and SX summary (ProspettoSX) as aggregated child
 * objects in AfterConstruction, and its ST payment rows live in the RigheST collection. Most
 * totals are computed live from RigheST, while AggiornaSX writes the net excess payment into
 * ProspettoSX. CreditiDaUtilizzare reads the stored SX33_Credito, so it only reflects the current
 * rows after AggiornaSX has run. The intermediary and signer update methods copy data from shared
 * DTOs into this record's own fields.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.AgenziaEntrate.M770.A2020
{
    using System;
    using System.ComponentModel;
    using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
    using System.Linq;
    using TormeRa.Common;
    using TormeRa.Common.Attributes;
    using FluentValidation;
    using FluentValidation.Attributes;

    /// <summary>
    /// Adds no rules of its own, so every check comes from Modello770BaseValidator; rules specific
    /// to 2020 would go in this constructor.
    /// </summary>
    public class Modello770_2020Validator : Modello770BaseValidator<Modello770_2020>
    {
        public Modello770_2020Validator() : base()
        {

        }
    }

    /// <summary>
    /// FluentValidation's attribute-based factory finds the validator through this attribute, so
    /// renaming or removing it silently disables validation for this type.
    /// </summary>
    [Validator(typeof(Modello770_2020Validator))]
    public class Modello770_2020 : Modello770Base
    {
        /// <summary>
        /// Backing fields for the persistent properties below; they are only written through
        /// SetPropertyValue, which raises the XPO change notification that marks the object as
        /// modified.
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
        private string _protocolloDichiarazioneGestSep;
        private string _codiceFiscaleAltroSoggetto;
        private bool _dichiarazioneParziale;
        private Modello770_2020_Amministratore _amministratore;
        private Modello770_2020_Condominio _condominio;
        private Modello770_2020_ProspettoSX _prospettoSX;

        public Modello770_2020()
        {
        }

        /// <summary>
        /// Constructor XPO uses to create or load the object inside a given session; the child
        /// objects in AfterConstruction are created in this same session.
        /// </summary>
        public Modello770_2020(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Sums, per ST row, the amount paid minus withholdings minus interest: a row paying 1000
        /// with 950 withheld and 10 interest contributes 40. Negative rows offset positive ones,
        /// and an empty collection gives 0.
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
        /// XPO calls this only for newly created objects, not when loading, so a loaded record
        /// keeps its persisted child references. The base call must come first so the base state is
        /// set up before the children are attached.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            Amministratore = new Modello770_2020_Amministratore(Session);
            Condominio = new Modello770_2020_Condominio(Session);
            ProspettoSX = new Modello770_2020_ProspettoSX(Session);
        }

        /// <summary>
        /// Writes into Condominio, so it depends on the child set up by AfterConstruction or loaded
        /// with the record.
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
        /// Invoice withholdings are not part of this edition, so the base contract gets a fixed
        /// zero.
        /// </summary>
        public override decimal RitenuteInFattura
        {
            get
            {
                return 0.0m;
            }
        }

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
        /// No supplier count is kept in this edition; the override always reports zero.
        /// </summary>
        public override int NumeroFornitori
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Reading Count loads the associated rows from the session if they are not already loaded.
        /// </summary>
        public override int NumeroRigheST
        {
            get
            {
                return RigheST.Count;
            }
        }

        /// <summary>
        /// Returns the stored credit field, not a live total: it stays stale until AggiornaSX
        /// recomputes the SX chain.
        /// </summary>
        public override decimal CreditiDaUtilizzare
        {
            get
            {
                return ProspettoSX.SX33_Credito;
            }
        }

        /// <summary>
        /// Every signer field is overwritten as given, including null or empty values, unlike
        /// AggiornaDatiIntermediario which keeps existing strings.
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
        /// Each string field is replaced only when the incoming value has non-whitespace text, so a
        /// blank or "  " code leaves the stored value as it was. The two boolean flags are always
        /// overwritten.
        /// </summary>
        public override void AggiornaDatiIntermediario(DatiIntermediario n)
        {
            if (!string.IsNullOrWhiteSpace(n.CodiceFiscale)) { CodiceFiscaleIntermediario = n.CodiceFiscale; }
            if (!string.IsNullOrWhiteSpace(n.FirmaIntermediario)) { InvioFirmaIntermediario = n.FirmaIntermediario; }
            if (!string.IsNullOrWhiteSpace(n.NumeroIscrizioneAlboCaf)) { NumeroIscrizioneAlboCaf = n.NumeroIscrizioneAlboCaf; }
            if (!string.IsNullOrWhiteSpace(n.InvioImpegno)) { InvioImpegno = n.InvioImpegno; }
            InvioAvvisoTelematicoIntermediario = n.InvioAvvisoTelematicoIntermediario;
            RicezioneAvvisoTelematico = n.RicezioneAvvisoTelematico;
        }

        public override void SetDataImpegno(DateTime? data)
        {
            DataImpegno = data;
        }

        /// <summary>
        /// Uses the same per-row formula as VersamentiInEccesso and then fills the SX chain in
        /// order, each field reading the one assigned just before it. Example: if the rows net 40,
        /// TotaleCampiSX1 is 40, SX4_1 is 5 and SX4_2 is 15, then SX4_4 = 30, SX4_5 = 30 and
        /// SX33_Credito = 30. It needs ProspettoSX to be non-null.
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
        /// Read and written by GetDataImpegno and SetDataImpegno, which expose it through the base
        /// class contract.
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
                SetPropertyValue(nameof(DataImpegno), ref _dataImpegno, value);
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
                SetPropertyValue(nameof(InvioAvvisoTelematicoIntermediario), ref _invioAvvisoTelematicoIntermediario, value);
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
                SetPropertyValue(nameof(InvioImpegno), ref _invioImpegno, value);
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
                SetPropertyValue(nameof(InvioFirmaIntermediario), ref _invioFirmaIntermediario, value);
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
                SetPropertyValue(nameof(CodiceFiscaleIntermediario), ref _codiceFiscaleIntermediario, value);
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
                SetPropertyValue(nameof(RicezioneAvvisoTelematico), ref _ricezioneAvvisoTelematico, value);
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
                SetPropertyValue(nameof(NumeroIscrizioneAlboCaf), ref _numeroIscrizioneAlboCaf, value);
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
                SetPropertyValue(nameof(VistoCodiceFiscaleResponsabileCaf), ref _vistoCodiceFiscaleResponsabileCaf, value);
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
                SetPropertyValue(nameof(VistoCodiceFiscaleCaf), ref _vistoCodiceFiscaleCaf, value);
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
                SetPropertyValue(nameof(VistoCodiceFiscaleProfessionista), ref _vistoCodiceFiscaleProfessionista, value);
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
                SetPropertyValue(nameof(VistoFirma), ref _vistoFirma, value);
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
                SetPropertyValue(nameof(DichiarazioneCorrettiva), ref _dichiarazioneCorrettiva, value);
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
                SetPropertyValue(nameof(DichiarazioneIntegrativa), ref _dichiarazioneIntegrativa, value);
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
                SetPropertyValue(nameof(ProtocolloDichiarazioneGestSep), ref _protocolloDichiarazioneGestSep, value);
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
                SetPropertyValue(nameof(CodiceFiscaleAltroSoggetto), ref _codiceFiscaleAltroSoggetto, value);
            }
        }

        public bool DichiarazioneParziale
        {
            get
            {
                return _dichiarazioneParziale;
            }

            set
            {
                SetPropertyValue(nameof(DichiarazioneParziale), ref _dichiarazioneParziale, value);
            }
        }

        /// <summary>
        /// Aggregated makes XPO treat the child as part of this record, so it is saved and deleted
        /// together with it; the same holds for Condominio and ProspettoSX below.
        /// </summary>
        [Aggregated]
        [DisplayName("Amministratore")]
        public Modello770_2020_Amministratore Amministratore
        {
            get
            {
                return _amministratore;
            }

            set
            {
                SetPropertyValue(nameof(Amministratore), ref _amministratore, value);
            }
        }

        [Aggregated]
        [DisplayName("Condominio")]
        public Modello770_2020_Condominio Condominio
        {
            get
            {
                return _condominio;
            }

            set
            {
                SetPropertyValue(nameof(Condominio), ref _condominio, value);
            }
        }

        [Aggregated]
        [DisplayName("ProspettoSX")]
        public Modello770_2020_ProspettoSX ProspettoSX
        {
            get
            {
                return _prospettoSX;
            }

            set
            {
                SetPropertyValue(nameof(ProspettoSX), ref _prospettoSX, value);
            }
        }

        /// <summary>
        /// The association name must match the one declared on Modello770_2020_RighaST for XPO to
        /// pair the two ends. DeleteOnRemove deletes a row removed from this collection instead of
        /// just unlinking it.
        /// </summary>
        [Aggregated]
        [Association("Modello770_2020-Modello770_2020_RighaST"), DeleteOnRemove]
        public XPCollection<Modello770_2020_RighaST> RigheST
        {
            // GetCollection creates the collection on first access and returns the same instance
            // afterwards, so the totals above all work on one shared set of rows.
            get
            {
                return GetCollection<Modello770_2020_RighaST>(nameof(RigheST));
            }
        }
    }
}
