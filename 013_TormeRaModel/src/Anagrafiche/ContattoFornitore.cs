/*
 * Supplier contact, an XPO entity in its own table, linked to one Fornitore through the
 * Fornitore-ContattoFornitore association. It adds an intervention-communication flag that reads
 * as true when unset and a bank-transfer communication flag, and it marks newly created contacts
 * as published on the web.
 */
using DevExpress.Xpo;
using FluentValidation.Attributes;

namespace TormeRa.Model.Anagrafiche
{
    [MapInheritance(MapInheritanceType.OwnTable), Validator(typeof(ContattoFornitoreValidator))]
    public class ContattoFornitore : Contatto, IContattoIntervento
    {
        private Fornitore _fornitore;
        public ContattoFornitore(Session session) : base(session) { }

        public ContattoFornitore() { }

        [Association("Fornitore-ContattoFornitore"), DisplayName("Fornitore")]
        public Fornitore Fornitore
        {
            get { return _fornitore; }
            set { SetPropertyValue<Fornitore>("Fornitore", ref _fornitore, value); }
        }


        private bool? _utilizzaComunicazioneIntervento;
        [DisplayName("UtilizzaComunicazioneIntervento"), Nullable(true)]
        public bool? UtilizzaComunicazioneIntervento
        {
            // A stored null reads as true, so the getter never yields null; for example, a row
            // whose column is empty reports true.
            get { return _utilizzaComunicazioneIntervento ?? true; }
            set { SetPropertyValue("UtilizzaComunicazioneIntervento", ref _utilizzaComunicazioneIntervento, value); }
        }

        private bool _ComunicazioneBonifico;
        /// <summary>
        /// ColumnDefaultValue(true) sets the database column default, but an object built in code
        /// still starts with the field's false.
        /// </summary>
        [Nullable(false), DisplayName("Comunicazione bonifico")]
        [ColumnDefaultValue(true)]
        public bool ComunicazioneBonifico
        {
            get { return _ComunicazioneBonifico; }
            set { SetPropertyValue("ComunicazioneBonifico", ref _ComunicazioneBonifico, value); }
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // XPO runs AfterConstruction for objects created in code, not for ones loaded from
            // storage, so only new contacts get PubblicaSuWeb set.
            PubblicaSuWeb = true;
        }
    }

}
