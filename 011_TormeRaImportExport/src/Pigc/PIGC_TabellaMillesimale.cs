/*
 * Maps the XPO persistent class to the t_tables table, with ID as its key. Nome is stored in
 * column B34 with a size of 30, and ID_TABELLA is stored under its own property name.
 */
using DevExpress.Xpo;

namespace TormeRa.ImportExport.Pigc
{
    [Persistent("t_tables")]
    public class PIGC_TabellaMillesimale : XPLiteObject
    {
        private int fID;
        private string fNome;
        private int fID_TABELLA;

        public PIGC_TabellaMillesimale(Session session) : base(session)
        {            
        }
        [Key]
        public int ID
        {
            get { return fID; }
            // SetPropertyValue stores the value and raises XPO's change notification, so the
            // session can track the edit.
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }
        [Persistent("B34")]
        [Size(30)]
        public string Nome
        {
            get { return fNome; }
            set { SetPropertyValue<string>("Nome", ref fNome, value); }
        }
        public int ID_TABELLA
        {
            get { return fID_TABELLA; }
            set { SetPropertyValue<int>("ID_TABELLA", ref fID_TABELLA, value); }
        }
    }    
}
