/*
 * Maps rows of table t_account to XPO objects with a non-generated ID, a separate ID_GESTIONE
 * column, a description sized 24 and two decimal values, Inizio and Fine. ToString returns the
 * description, which is the text list and combo controls show for the object.
 */
using DevExpress.Xpo;

namespace TormeRa.ImportExport.Pigc
{
    [Persistent("t_account")]
    public class PIGC_Gestione : XPLiteObject
    {
        private int fID;
        [Key(false)]
        public int ID { get { return fID; } set { SetPropertyValue<int>(nameof(ID), ref fID, value); } }

        private int fID_GESTIONE;
        public int ID_GESTIONE { get { return fID_GESTIONE; } set { SetPropertyValue<int>(nameof(ID_GESTIONE), ref fID_GESTIONE, value); } }

        private string fDescrizione;
        [Size(24)]
        [Persistent("GE0")]
        public string Descrizione { get { return fDescrizione; } set { SetPropertyValue<string>(nameof(Descrizione), ref fDescrizione, value); } }

        private decimal fInizio;
        [Persistent("GE1_A")]
        public decimal Inizio { get { return fInizio; } set { SetPropertyValue<decimal>(nameof(Inizio), ref fInizio, value); } }

        private decimal fFine;
        [Persistent("GE1_B")]
        public decimal Fine { get { return fFine; } set { SetPropertyValue<decimal>(nameof(Fine), ref fFine, value); } }

        public PIGC_Gestione(Session session) : base(session) { }

        public override string ToString()
        {
            // Returns null when Descrizione is null.
            return Descrizione;
        }
    }
}
