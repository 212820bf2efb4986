/*
 * Maps rows of the t_supplier table onto XPO objects, one per row, with an integer key and one
 * property per mapped column. Column names come from the Q_ codes in the Persistent attributes.
 * Those codes follow neither the order nor the numbering of the properties, so only the attribute
 * on a property tells which column it uses. All values are strings except the key, DataNascita
 * (decimal) and Ritenuta (int). Setters use SetPropertyValue, so changes are tracked by the owning
 * session and written when it saves.
 */
using DevExpress.Xpo;

namespace TormeRa.ImportExport.Pigc {
    /// <summary>
    /// XPLiteObject has no optimistic-lock or deferred-deletion column, so the table needs only the
    /// columns mapped here. Deleting an object through XPO removes its row rather than flagging it.
    /// </summary>
    [Persistent("t_supplier")]
    public class PIGC_Fornitore : XPLiteObject {

        public PIGC_Fornitore(Session session) : base(session) { }
        /// <summary>
        /// XPO calls this only for objects created in code, not for rows loaded from the table.
        /// Here it only defers to the base, so new suppliers start with null strings and zero
        /// numbers.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
        }

        private int fID;
        /// <summary>
        /// Key without AutoGenerate: XPO does not generate ID, so it must be set before a new
        /// supplier is saved.
        /// </summary>
        [Key]
        public int ID {
            get { return fID; }
            set { SetPropertyValue(nameof(ID), ref fID, value); }
        }

        private string fDenominazione;
        /// <summary>
        /// No Size attribute on any string here, so every column gets XPO's default string length
        /// when the schema is generated, and nothing limits the value in the setter.
        /// </summary>
        [Persistent("Q_40")]
        public string Denominazione {
            get { return fDenominazione; }
            set { SetPropertyValue(nameof(Denominazione), ref fDenominazione, value); }
        }

        private string fCongome;
        [Persistent("Q_01")]
        public string Congome {
            get { return fCongome; }
            set { SetPropertyValue(nameof(Congome), ref fCongome, value); }
        }

        private string fNome;
        [Persistent("Q_18")]
        public string Nome {
            get { return fNome; }
            set { SetPropertyValue(nameof(Nome), ref fNome, value); }
        }

        private string fCodiceFiscale;
        [Persistent("Q_05")]
        public string CodiceFiscale {
            get { return fCodiceFiscale; }
            set { SetPropertyValue(nameof(CodiceFiscale), ref fCodiceFiscale, value); }
        }

        private string fPartitaIva;
        [Persistent("Q_06")]
        public string PartitaIva {
            get { return fPartitaIva; }
            set { SetPropertyValue(nameof(PartitaIva), ref fPartitaIva, value); }
        }

        private string fIndirizzo;
        [Persistent("Q_02")]
        public string Indirizzo {
            get { return fIndirizzo; }
            set { SetPropertyValue(nameof(Indirizzo), ref fIndirizzo, value); }
        }

        private string fSesso;
        [Persistent("Q_17")]
        public string Sesso {
            get { return fSesso; }
            set { SetPropertyValue(nameof(Sesso), ref fSesso, value); }
        }

        /// <summary>
        /// Held as a decimal, not a DateTime, so whatever reads or writes it must do any conversion
        /// to or from a date itself. An unset value is 0.
        /// </summary>
        private decimal fDataNascita;
        [Persistent("Q_10")]
        public decimal DataNascita {
            get { return fDataNascita; }
            set { SetPropertyValue(nameof(DataNascita), ref fDataNascita, value); }
        }

        private string fComuneNascita;
        [Persistent("Q_13")]
        public string ComuneNascita {
            get { return fComuneNascita; }
            set { SetPropertyValue(nameof(ComuneNascita), ref fComuneNascita, value); }
        }

        private string fProvinciaNascita;
        [Persistent("Q_16")]
        public string ProvinciaNascita {
            get { return fProvinciaNascita; }
            set { SetPropertyValue(nameof(ProvinciaNascita), ref fProvinciaNascita, value); }
        }

        private string fCapCitta;
        [Persistent("Q_03")]
        public string CapCitta {
            get { return fCapCitta; }
            set { SetPropertyValue(nameof(CapCitta), ref fCapCitta, value); }
        }

        private string fProvincia;
        [Persistent("Q_15")]
        public string Provincia {
            get { return fProvincia; }
            set { SetPropertyValue(nameof(Provincia), ref fProvincia, value); }
        }

        private string fIBAN;
        [Persistent("Q_26")]
        public string IBAN {
            get { return fIBAN; }
            set { SetPropertyValue(nameof(IBAN), ref fIBAN, value); }
        }

        /// <summary>
        /// The phone properties do not map to consecutive columns: Telefono01 is Q_04, while
        /// Telefono02 to Telefono04 are Q_27 to Q_29. Renumbering the properties does not move
        /// their columns.
        /// </summary>
        private string fTelefono02;
        [Persistent("Q_27")]
        public string Telefono02 {
            get { return fTelefono02; }
            set { SetPropertyValue(nameof(Telefono02), ref fTelefono02, value); }
        }

        private string fTelefono01;
        [Persistent("Q_04")]
        public string Telefono01 {
            get { return fTelefono01; }
            set { SetPropertyValue(nameof(Telefono01), ref fTelefono01, value); }
        }

        private string fTelefono03;
        [Persistent("Q_28")]
        public string Telefono03 {
            get { return fTelefono03; }
            set { SetPropertyValue(nameof(Telefono03), ref fTelefono03, value); }
        }

        private string fTelefono04;
        [Persistent("Q_29")]
        public string Telefono04 {
            get { return fTelefono04; }
            set { SetPropertyValue(nameof(Telefono04), ref fTelefono04, value); }
        }

        private string fFax;
        [Persistent("Q_30")]
        public string Fax {
            get { return fFax; }
            set { SetPropertyValue(nameof(Fax), ref fFax, value); }
        }

        private string fEmail;
        [Persistent("Q_31")]
        public string Email {
            get { return fEmail; }
            set { SetPropertyValue(nameof(Email), ref fEmail, value); }
        }

        private string fWeb;
        [Persistent("Q_32")]
        public string Web {
            get { return fWeb; }
            set { SetPropertyValue(nameof(Web), ref fWeb, value); }
        }

        private string fTitolo;
        [Persistent("Q_35")]
        public string Titolo {
            get { return fTitolo; }
            set { SetPropertyValue(nameof(Titolo), ref fTitolo, value); }
        }

        /// <summary>
        /// Stored as an int, so an unset value reads as 0 rather than null.
        /// </summary>
        private int fRitenuta;
        [Persistent("Q_36")]
        public int Ritenuta {
            get { return fRitenuta; }
            set { SetPropertyValue(nameof(Ritenuta), ref fRitenuta, value); }
        }

        private string fNote;
        /// <summary>
        /// Note is Q_34 and sits between Q_32 and Q_35, but the property order here does not affect
        /// the mapping.
        /// </summary>
        [Persistent("Q_34")]
        public string Note {
            get { return fNote; }
            set { SetPropertyValue(nameof(Note), ref fNote, value); }
        }

        private string fPec;
        /// <summary>
        /// Q_48 is the highest code mapped in this class, above Denominazione's Q_40; codes between
        /// them and after it are not read.
        /// </summary>
        [Persistent("Q_48")]
        public string Pec {
            get { return fPec; }
            set { SetPropertyValue(nameof(Pec), ref fPec, value); }
        }
    }
}
