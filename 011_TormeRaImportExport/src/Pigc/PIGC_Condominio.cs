/*
 * Maps rows of the t_building table onto XPO objects. Each property reads and writes one column,
 * named by its Persistent attribute rather than by the property, and every value except the
 * integer key is a string. Setters go through SetPropertyValue, so XPO records each change for a
 * later save.
 */
using DevExpress.Xpo;

namespace TormeRa.ImportExport.Pigc {
    [Persistent("t_building")]
    public class PIGC_Condominio : XPLiteObject {
        public PIGC_Condominio(Session session) : base(session) { }

        private int fID;
        /// <summary>
        /// Key without AutoGenerate means XPO never assigns ID itself. A new object needs ID set to
        /// an unused value before it is saved.
        /// </summary>
        [Key]
        public int ID {
            get { return fID; }
            set { SetPropertyValue(nameof(ID), ref fID, value); }
        }

        private string fDenominazione;
        /// <summary>
        /// Size(40) only sets the column length XPO uses when it builds the schema. The setter does
        /// not trim or reject longer strings; unsized strings below fall back to XPO's default
        /// length.
        /// </summary>
        [Size(40), Persistent("B01")]
        public string Denominazione {
            get { return fDenominazione; }
            set { SetPropertyValue(nameof(Denominazione), ref fDenominazione, value); }
        }

        private string fCodiceFiscale;
        [Size(40), Persistent("B04")]
        public string CodiceFiscale {
            get { return fCodiceFiscale; }
            set { SetPropertyValue(nameof(CodiceFiscale), ref fCodiceFiscale, value); }
        }

        private string fNote;
        [Persistent("B109")]
        public string Note {
            get { return fNote; }
            set { SetPropertyValue(nameof(Note), ref fNote, value); }
        }

        private string fCapComune;
        [Persistent("B03")]
        public string CapComune {
            get { return fCapComune; }
            set { SetPropertyValue(nameof(CapComune), ref fCapComune, value); }
        }

        private string fIndirizzo;
        [Persistent("B02")]
        public string Indirizzo {
            get { return fIndirizzo; }
            set { SetPropertyValue(nameof(Indirizzo), ref fIndirizzo, value); }
        }

        private string fProvincia;
        [Persistent("B94")]
        public string Provincia {
            get { return fProvincia; }
            set { SetPropertyValue(nameof(Provincia), ref fProvincia, value); }
        }
    }
}
