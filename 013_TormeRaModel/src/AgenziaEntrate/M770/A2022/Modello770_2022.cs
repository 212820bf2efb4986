/*
 * Stores the header of a 770 declaration as a persistent XPO object and ties it to its parts: an
 * administrator, a condominium, an SX summary and a collection of ST payment rows. A new
 * declaration creates its three parts at once, so the members that write into them can assume they
 * exist. The totals the base type asks for are summed on demand from the ST rows.
 * CreditiDaUtilizzare instead reads a value stored on the SX summary, so it is only current after
 * AggiornaSX has run. The two Aggiorna methods copy data from outside: signatory data replaces
 * every field, while intermediary data only replaces fields when a non-blank value is given.
 */
using DevExpress.Xpo;
using FluentValidation.Attributes;
using FluentValidation;
using System.ComponentModel;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using System.Linq;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2022
{
    /// <summary>
    /// Adds no rules of its own, so every check this declaration gets comes from
    /// Modello770BaseValidator.
    /// </summary>
    public class Modello770_2022Validator : Modello770BaseValidator<Modello770_2022>
    {
        public Modello770_2022Validator()
        {
        }
    }

    /// <summary>
    /// The FluentValidation attribute is how validation code finds Modello770_2022Validator from
    /// the model type.
    /// </summary>
    [Validator(typeof(Modello770_2022Validator))]
    public class Modello770_2022 : Modello770Base
    {
        public Modello770_2022() { }

        /// <summary>
        /// The constructor XPO uses to bind the object to a session; its children must be created
        /// in this same session.
        /// </summary>
        public Modello770_2022(Session session) : base(session) { }

        /// <summary>
        /// XPO calls AfterConstruction only for newly created objects, not for ones loaded from
        /// storage, so the children are created once and loaded declarations keep their stored
        /// children.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // All three children share this object's Session so they are saved in the same unit of
            // work; SetCodiceAttivita, AggiornaDatiFirmatario and AggiornaSX dereference them
            // without a null check.
            Amministratore = new Modello770_2022_Amministratore(Session);
            Condominio = new Modello770_2022_Condominio(Session);
            ProspettoSX = new Modello770_2022_ProspettoSX(Session);
        }

        /// <summary>
        /// Read and written through GetDataImpegno and SetDataImpegno as well as through the
        /// property.
        /// </summary>
        private System.Nullable<System.DateTime> _dataImpegno;

        /// <summary>
        /// AggiornaDatiIntermediario overwrites this flag and RicezioneAvvisoTelematico every time,
        /// whatever the incoming values are.
        /// </summary>
        private bool _invioAvvisoTelematicoIntermediario;

        /// <summary>
        /// This field and the intermediary tax code, signature and CAF registration number are
        /// replaced by AggiornaDatiIntermediario only when the incoming string is not null, empty
        /// or whitespace.
        /// </summary>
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

        private Modello770_2022_Amministratore _amministratore;

        private Modello770_2022_Condominio _condominio;

        private Modello770_2022_ProspettoSX _prospettoSX;


        [DisplayName("DataImpegno")]
        public System.Nullable<System.DateTime> DataImpegno
        {
            get
            {
                return _dataImpegno;
            }
            set
            {
                // XPO's SetPropertyValue stores the value and raises the change notification only
                // when the value actually differs, which is what marks the object as modified for
                // saving.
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

        /// <summary>
        /// Aggregated makes XPO save and delete the administrator together with this declaration.
        /// </summary>
        [Aggregated]
        [DisplayName("Amministratore")]
        public Modello770_2022_Amministratore Amministratore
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

        [Aggregated]
        [DisplayName("Condominio")]
        public Modello770_2022_Condominio Condominio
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

        [Aggregated]
        [DisplayName("ProspettoSX")]
        public Modello770_2022_ProspettoSX ProspettoSX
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
        /// The association name must match the one declared on the row type; DeleteOnRemove deletes
        /// a row from storage when it is removed from this collection, not just unlinks it.
        /// </summary>
        [Aggregated]
        [Association("Modello770_2022-Modello770_2022_RighaST")]
        [DeleteOnRemove]
        public XPCollection<Modello770_2022_RighaST> RigheST
        {
            get
            {
                // GetCollection returns the collection bound to the association, loading the rows
                // for this declaration from the session.
                return GetCollection<Modello770_2022_RighaST>("RigheST");
            }
        }


        /// <summary>
        /// Writes straight into the condominium part, so it depends on Condominio having been
        /// created or loaded.
        /// </summary>
        public override void SetCodiceAttivita(string codiceAttivitaAteco)
        {
            Condominio.CodiceAttivita = codiceAttivitaAteco;
        }

        /// <summary>
        /// For each row this subtracts withholdings and interest from the amount paid, then adds up
        /// the results. For example, rows (100, 80, 5) and (50, 50, 0) give 15 + 0 = 15. The sum
        /// can be negative, and it is 0 when there are no rows.
        /// </summary>
        public override decimal VersamentiInEccesso => RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);

        public override decimal RitenuteOperate => RigheST.Sum(x => x.RitenuteOperate);

        public override System.Nullable<System.DateTime> GetDataImpegno()
        {
            return DataImpegno;
        }

        /// <summary>
        /// Always 0 for this year's declaration, as is NumeroFornitori.
        /// </summary>
        public override decimal RitenuteInFattura => 0;

        public override decimal TotaleInteressi => RigheST.Sum(x => x.Interessi);

        public override decimal TotaleVersato => RigheST.Sum(x => x.ImportoVersato);

        public override int NumeroFornitori => 0;

        /// <summary>
        /// Counting the rows loads the collection if it is not loaded yet.
        /// </summary>
        public override int NumeroRigheST => RigheST.Count;

        /// <summary>
        /// Reads the stored credit rather than computing it, so the value is out of date until
        /// AggiornaSX runs after the rows change.
        /// </summary>
        public override decimal CreditiDaUtilizzare => ProspettoSX.SX33_Credito;

        /// <summary>
        /// Every field is overwritten, including with null or empty values, unlike
        /// AggiornaDatiIntermediario; a null argument throws.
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
        /// Blank strings leave the current value untouched, so a partial DatiIntermediario cannot
        /// erase fields already filled in; the two flags have no "blank" state and are always
        /// copied.
        /// </summary>
        public override void AggiornaDatiIntermediario(DatiIntermediario n)
        {
            if (!string.IsNullOrWhiteSpace(n.CodiceFiscale))
                CodiceFiscaleIntermediario = n.CodiceFiscale;
            if (!string.IsNullOrWhiteSpace(n.FirmaIntermediario))
                InvioFirmaIntermediario = n.FirmaIntermediario;
            if (!string.IsNullOrWhiteSpace(n.NumeroIscrizioneAlboCaf))
                NumeroIscrizioneAlboCaf = n.NumeroIscrizioneAlboCaf;
            if (!string.IsNullOrWhiteSpace(n.InvioImpegno))
                InvioImpegno = n.InvioImpegno;
            InvioAvvisoTelematicoIntermediario = n.InvioAvvisoTelematicoIntermediario;
            RicezioneAvvisoTelematico = n.RicezioneAvvisoTelematico;
        }

        public override void SetDataImpegno(System.DateTime? data)
        {
            DataImpegno = data;
        }

        /// <summary>
        /// Rebuilds the SX chain from the ST rows. Call it after changing RigheST and before
        /// reading CreditiDaUtilizzare.
        /// </summary>
        public override void AggiornaSX()
        {
            // Uses the same formula as VersamentiInEccesso; with the rows (100, 80, 5) and (50,
            // 50, 0) this gives 15.
            var totaleVersamentiInEccesso = RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);
            // Written before TotaleCampiSX1 is read on the next line, so that total sees the fresh
            // figure.
            ProspettoSX.SX1_2 = totaleVersamentiInEccesso;
            // The steps have to run in this order, because each one reads the field written by the
            // step before it: SX4_4 feeds SX4_5, which feeds SX33_Credito.
            ProspettoSX.SX4_4 = ProspettoSX.TotaleCampiSX1 + ProspettoSX.SX4_1 - ProspettoSX.SX4_2;
            ProspettoSX.SX4_5 = ProspettoSX.SX4_4;
            ProspettoSX.SX33_Credito = ProspettoSX.SX4_5;
        }
    }
}
