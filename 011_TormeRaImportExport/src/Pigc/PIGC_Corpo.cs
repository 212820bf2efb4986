/*
 * Maps rows of table t_floors to XPO objects with a non-generated ID key and code, group, type and
 * unit-count values read from the columns their Persistent attributes name.
 */
using DevExpress.Xpo;

namespace TormeRa.ImportExport.Pigc
{
    [Persistent("t_floors")]
    public class PIGC_Corpo : XPLiteObject
    {
        private int fID;
        [Key(false)]
        public int ID { get { return fID; } set { SetPropertyValue<int>(nameof(ID), ref fID, value); } }

        /// <summary>
        /// ID_SCALA has no Persistent attribute, so XPO uses a column of the same name; it is a
        /// plain int, not an XPO reference, so any link to another record must be resolved by the
        /// caller.
        /// </summary>
        private int fID_SCALA;
        public int ID_SCALA { get { return fID_SCALA; } set { SetPropertyValue<int>(nameof(ID_SCALA), ref fID_SCALA, value); } }

        private string fCodice;
        [Persistent("B12")]
        public string Codice { get { return fCodice; } set { SetPropertyValue<string>(nameof(Codice), ref fCodice, value); } }

        private string fGruppo;
        [Persistent("B12ED")]
        public string Gruppo { get { return fGruppo; } set { SetPropertyValue<string>(nameof(Gruppo), ref fGruppo, value); } }

        private string fTipologia;
        [Persistent("B93")]
        public string Tipologia { get { return fTipologia; } set { SetPropertyValue<string>(nameof(Tipologia), ref fTipologia, value); } }

        private int fNumeroUnita;
        [Persistent("B14")]
        public int NumeroUnita { get { return fNumeroUnita; } set { SetPropertyValue<int>(nameof(NumeroUnita), ref fNumeroUnita, value); } }

        public PIGC_Corpo(Session session) : base(session) { }
    }
}
