/*
 * Maps rows of table t_bank_account to an XPO object whose ID key is not generated (Key(false)),
 * so it comes from the row, plus two text values, Iban and Banca, read from the columns their
 * Persistent attributes name.
 */
using DevExpress.Xpo;

namespace TormeRa.ImportExport.Pigc
{
    [Persistent("t_bank_account")]
    public class PIGC_ContoCorrente : XPLiteObject
    {
        private int fID;
        [Key(false)]
        public int ID { get { return fID; } set { SetPropertyValue<int>(nameof(ID), ref fID, value); } }

        private string fIban;
        [Persistent("B103")]
        public string Iban { get { return fIban; } set { SetPropertyValue<string>(nameof(Iban), ref fIban, value); } }

        private string fBanca;
        [Persistent("B54")]
        public string Banca { get { return fBanca; } set { SetPropertyValue<string>(nameof(Banca), ref fBanca, value); } }

        public PIGC_ContoCorrente(Session session) : base(session) { }
    }
}
