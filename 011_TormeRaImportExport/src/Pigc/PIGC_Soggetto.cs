/*
 * Maps rows of table t_names_building to XPO objects holding a name and title, tax codes, a
 * domicile address and a separate correspondence address, three numbered contact slots each paired
 * with an int type code, and fax, email, EmailPec and notes. Each property is stored in the column
 * named by its Persistent attribute, and the Size attributes give the column lengths XPO uses when
 * it defines the schema. The class only holds values; it performs no validation or conversion.
 */
using DevExpress.Xpo;

namespace TormeRa.ImportExport.Pigc
{
    [Persistent("t_names_building")]
    public class PIGC_Soggetto : XPLiteObject
    {
        private int fID;
        /// <summary>
        /// Key(false) means XPO does not generate the key; values come from the existing rows or
        /// must be set before saving.
        /// </summary>
        [Key(false)]
        public int ID { get { return fID; } set { SetPropertyValue<int>(nameof(ID), ref fID, value); } }

        /// <summary>
        /// ID_ANAGRAFICA has no Persistent attribute, so XPO maps it to a column with the same
        /// name; it is a plain int, not an XPO reference.
        /// </summary>
        private int fID_ANAGRAFICA;
        public int ID_ANAGRAFICA { get { return fID_ANAGRAFICA; } set { SetPropertyValue<int>(nameof(ID_ANAGRAFICA), ref fID_ANAGRAFICA, value); } }

        private string fTitolo;
        [Size(15)]
        [Persistent("UA08")]
        public string Titolo { get { return fTitolo; } set { SetPropertyValue<string>(nameof(Titolo), ref fTitolo, value); } }

        private string fDenominazione;
        [Size(40)]
        [Persistent("UA01")]
        public string Denominazione { get { return fDenominazione; } set { SetPropertyValue<string>(nameof(Denominazione), ref fDenominazione, value); } }

        private string fPresso;
        [Size(40)]
        [Persistent("UA09")]
        public string Presso { get { return fPresso; } set { SetPropertyValue<string>(nameof(Presso), ref fPresso, value); } }

        private string fCodiceFiscale;
        /// <summary>
        /// Size gives 16 here and 11 for PartitaIva; XPO uses it for the column definition and does
        /// not trim or check values assigned to the property.
        /// </summary>
        [Size(16)]
        [Persistent("UA06")]
        public string CodiceFiscale { get { return fCodiceFiscale; } set { SetPropertyValue<string>(nameof(CodiceFiscale), ref fCodiceFiscale, value); } }

        private string fPartitaIva;
        [Size(11)]
        [Persistent("UA07")]
        public string PartitaIva { get { return fPartitaIva; } set { SetPropertyValue<string>(nameof(PartitaIva), ref fPartitaIva, value); } }

        private string fDomicilioIndirizzo;
        [Size(40)]
        [Persistent("UA02")]
        public string DomicilioIndirizzo { get { return fDomicilioIndirizzo; } set { SetPropertyValue<string>(nameof(DomicilioIndirizzo), ref fDomicilioIndirizzo, value); } }

        private string fDomicilioCap;
        [Size(5)]
        [Persistent("UA03")]
        public string DomicilioCap { get { return fDomicilioCap; } set { SetPropertyValue<string>(nameof(DomicilioCap), ref fDomicilioCap, value); } }

        private string fDomicilioComune;
        [Size(40)]
        [Persistent("UA04")]
        public string DomicilioComune { get { return fDomicilioComune; } set { SetPropertyValue<string>(nameof(DomicilioComune), ref fDomicilioComune, value); } }

        /// <summary>
        /// DomicilioProvincia allows 40 characters, while CorrispondenzaProvincia is sized 2.
        /// </summary>
        private string fDomicilioProvincia;
        [Size(40)]
        [Persistent("UA05")]
        public string DomicilioProvincia { get { return fDomicilioProvincia; } set { SetPropertyValue<string>(nameof(DomicilioProvincia), ref fDomicilioProvincia, value); } }

        private string fCorrispondenzaIndirizzo;
        [Size(40)]
        [Persistent("UA10")]
        public string CorrispondenzaIndirizzo { get { return fCorrispondenzaIndirizzo; } set { SetPropertyValue<string>(nameof(CorrispondenzaIndirizzo), ref fCorrispondenzaIndirizzo, value); } }

        private string fCorrispondenzaCap;
        [Size(5)]
        [Persistent("UA11")]
        public string CorrispondenzaCap { get { return fCorrispondenzaCap; } set { SetPropertyValue<string>(nameof(CorrispondenzaCap), ref fCorrispondenzaCap, value); } }

        private string fCorrispondenzaComune;
        [Size(40)]
        [Persistent("UA12")]
        public string CorrispondenzaComune { get { return fCorrispondenzaComune; } set { SetPropertyValue<string>(nameof(CorrispondenzaComune), ref fCorrispondenzaComune, value); } }

        private string fCorrispondenzaProvincia;
        [Size(2)]
        [Persistent("UA13")]
        public string CorrispondenzaProvincia { get { return fCorrispondenzaProvincia; } set { SetPropertyValue<string>(nameof(CorrispondenzaProvincia), ref fCorrispondenzaProvincia, value); } }

        /// <summary>
        /// Each ContattoN holds contact text sized 40 and ContattoNTipo holds its type code as a
        /// raw int in the matching UA17 column; slot N's text goes with slot N's type, and nothing
        /// here checks the code.
        /// </summary>
        private string fContatto1;
        [Size(40)]
        [Persistent("UA16_1")]
        public string Contatto1 { get { return fContatto1; } set { SetPropertyValue<string>(nameof(Contatto1), ref fContatto1, value); } }

        private int fContatto1Tipo;
        [Persistent("UA17_1")]
        public int Contatto1Tipo { get { return fContatto1Tipo; } set { SetPropertyValue<int>(nameof(Contatto1Tipo), ref fContatto1Tipo, value); } }

        private string fContatto2;
        [Size(40)]
        [Persistent("UA16_2")]
        public string Contatto2 { get { return fContatto2; } set { SetPropertyValue<string>(nameof(Contatto2), ref fContatto2, value); } }

        private int fContatto2Tipo;
        [Persistent("UA17_2")]
        public int Contatto2Tipo { get { return fContatto2Tipo; } set { SetPropertyValue<int>(nameof(Contatto2Tipo), ref fContatto2Tipo, value); } }

        private string fContatto3;
        [Size(40)]
        [Persistent("UA16_3")]
        public string Contatto3 { get { return fContatto3; } set { SetPropertyValue<string>(nameof(Contatto3), ref fContatto3, value); } }

        private int fContatto3Tipo;
        [Persistent("UA17_3")]
        public int Contatto3Tipo { get { return fContatto3Tipo; } set { SetPropertyValue<int>(nameof(Contatto3Tipo), ref fContatto3Tipo, value); } }

        private string fFax;
        /// <summary>
        /// Fax is sized 20, half the size of the contact slots.
        /// </summary>
        [Size(20)]
        [Persistent("UA18")]
        public string Fax { get { return fFax; } set { SetPropertyValue<string>(nameof(Fax), ref fFax, value); } }

        private string fEmail;
        [Size(40)]
        [Persistent("UA19")]
        public string Email { get { return fEmail; } set { SetPropertyValue<string>(nameof(Email), ref fEmail, value); } }

        private string fNote;
        /// <summary>
        /// Note allows 500 characters, the largest Size in the class.
        /// </summary>
        [Size(500)]
        [Persistent("UA25")]
        public string Note { get { return fNote; } set { SetPropertyValue<string>(nameof(Note), ref fNote, value); } }

        /// <summary>
        /// EmailPec has no Size attribute, so XPO applies its default string length to this column.
        /// </summary>
        private string fEmailPec;
        [Persistent("UA29")]
        public string EmailPec { get { return fEmailPec; } set { SetPropertyValue<string>(nameof(EmailPec), ref fEmailPec, value); } }

        /// <summary>
        /// XPO calls this constructor with its session when it loads rows; objects created in code
        /// must be given the session they belong to.
        /// </summary>
        public PIGC_Soggetto(Session session) : base(session) { }
    }
}
