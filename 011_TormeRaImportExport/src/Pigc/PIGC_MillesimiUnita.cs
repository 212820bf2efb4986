/*
 * Maps rows of the t_names_tables table onto XPO objects. Each row holds an integer key, two
 * integer values in columns named after their properties, and a decimal Millesimi read from column
 * UI02. No references are declared, so XPO loads no related objects and callers match the integers
 * themselves.
 */
using DevExpress.Xpo;

namespace TormeRa.ImportExport.Pigc {
    [Persistent("t_names_tables")]
    public class PIGC_MillesimiUnita : XPLiteObject {
        public PIGC_MillesimiUnita(Session session) : base(session) { }

        private int fID;
        /// <summary>
        /// Key without AutoGenerate, so ID must be assigned before saving a new row.
        /// </summary>
        [Key]
        public int ID {
            get { return fID; }
            set { SetPropertyValue(nameof(ID), ref fID, value); }
        }

        private int fID_UNITA;
        /// <summary>
        /// Plain int with no Persistent attribute: XPO maps it to a column called ID_UNITA. A
        /// missing value reads as 0.
        /// </summary>
        public int ID_UNITA {
            get { return fID_UNITA; }
            set { SetPropertyValue(nameof(ID_UNITA), ref fID_UNITA, value); }
        }

        private int fID_TABELLA;
        public int ID_TABELLA {
            get { return fID_TABELLA; }
            set { SetPropertyValue(nameof(ID_TABELLA), ref fID_TABELLA, value); }
        }

        private decimal fMillesimi;
        [Persistent("UI02")]
        public decimal Millesimi {
            get { return fMillesimi; }
            set { SetPropertyValue(nameof(Millesimi), ref fMillesimi, value); }
        }
    }
}
