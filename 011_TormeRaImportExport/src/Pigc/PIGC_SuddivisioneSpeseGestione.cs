/*
 * Maps rows of the t_names_allotment_mode table onto XPO objects. Each row holds an integer key,
 * ID_GESTIONE and ID_UNITA in columns of the same names, and an integer SuddivisioneSpese from
 * column UI09. The IDs are plain ints, not XPO references, so any lookup of the rows they point to
 * happens elsewhere.
 */
using DevExpress.Xpo;

namespace TormeRa.ImportExport.Pigc {
    [Persistent("t_names_allotment_mode")]
    public class PIGC_SuddivisioneSpeseGestione : XPLiteObject {
        public PIGC_SuddivisioneSpeseGestione(Session session) : base(session) { }

        private int fID;
        /// <summary>
        /// Key without AutoGenerate, so ID is not generated and must be set on new objects before
        /// they are saved.
        /// </summary>
        [Key]
        public int ID {
            get { return fID; }
            set { SetPropertyValue(nameof(ID), ref fID, value); }
        }

        private int fID_GESTIONE;
        public int ID_GESTIONE {
            get { return fID_GESTIONE; }
            set { SetPropertyValue(nameof(ID_GESTIONE), ref fID_GESTIONE, value); }
        }

        private int fID_UNITA;
        public int ID_UNITA {
            get { return fID_UNITA; }
            set { SetPropertyValue(nameof(ID_UNITA), ref fID_UNITA, value); }
        }

        private int fSuddivisioneSpese;
        /// <summary>
        /// Stored as an int and read as 0 when the column has no value set; this class gives the
        /// number no further meaning.
        /// </summary>
        [Persistent("UI09")]
        public int SuddivisioneSpese {
            get { return fSuddivisioneSpese; }
            set { SetPropertyValue(nameof(SuddivisioneSpese), ref fSuddivisioneSpese, value); }
        }
    }
}
