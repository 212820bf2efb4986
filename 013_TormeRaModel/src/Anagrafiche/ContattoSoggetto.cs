/*
 * Subject contact, an XPO entity in its own table, tied to one Soggetto. Its EmailMav flag is
 * exclusive among the subject's contacts: outside loading, setting it true on one contact clears
 * it on the subject's other contacts through ChangeEmailMav. It also carries reminder and
 * intervention flags and an intervention-communication flag that reads true when unset, and it
 * publishes new contacts on the web.
 */
using TormeRa.Common.Enums;
using DevExpress.Xpo;
using FluentValidation.Attributes;

namespace TormeRa.Model.Anagrafiche
{
    [MapInheritance(MapInheritanceType.OwnTable), Validator(typeof(ContattoSoggettoValidator))]
    public class ContattoSoggetto : Contatto, IContattoIntervento
    {
        private Soggetto _soggetto;
        private bool _emailMav = false;
        private bool _sollecitoAutomatico;
        private bool _Interventi;

        public ContattoSoggetto(Session session) : base(session) { }

        public ContattoSoggetto() { }

        [Association("Soggetto-ContattoSoggetto"), DisplayName("Soggetto")]
        public Soggetto Soggetto
        {
            get { return _soggetto; }
            set { SetPropertyValue<Soggetto>("Soggetto", ref _soggetto, value); }
        }

        [System.ComponentModel.DisplayName("EmailMav")]
        public bool EmailMav
        {
            get { return _emailMav; }
            set
            {
                // Outside loading, a request to turn EmailMav on for a contact whose Tipologia is
                // not Email is dropped silently. Turning it off always goes through, and stored
                // values are accepted as they are while IsLoading.
                if (!IsLoading && value && Tipologia != TipoContatto.Email)
                {
                    return;
                }
                SetPropertyValue("EmailMav", ref _emailMav, value);
                // The clearing runs only for true and only after this contact's own value is
                // stored. The false writes it makes on sibling contacts therefore do not start it
                // again.
                if (!IsLoading && value)
                {
                    ChangeEmailMav();
                }
            }
        }

        [System.ComponentModel.DisplayName("SollecitoAutomatico")]
        public bool SollecitoAutomatico
        {
            get { return _sollecitoAutomatico; }
            set { SetPropertyValue("SollecitoAutomatico", ref _sollecitoAutomatico, value); }
        }

        [System.ComponentModel.DisplayName("EmailMav")]
        public bool Interventi
        {
            get { return _Interventi; }
            set { SetPropertyValue("Interventi", ref _Interventi, value); }
        }

        protected void ChangeEmailMav()
        {
            // With no Soggetto there are no sibling contacts to reach, so nothing changes.
            if (Soggetto != null)
            {
                foreach (var c in Soggetto.Contatti)
                {
                    if (!c.Equals(this))
                    {
                        c.EmailMav = false;
                    }
                }
            }
        }

        private bool? _utilizzaComunicazioneIntervento;
        [DisplayName("UtilizzaComunicazioneIntervento"), Nullable(true)]
        public bool? UtilizzaComunicazioneIntervento
        {
            get { return _utilizzaComunicazioneIntervento ?? true; }
            set { SetPropertyValue("UtilizzaComunicazioneIntervento", ref _utilizzaComunicazioneIntervento, value); }
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            PubblicaSuWeb = true;
        }
    }

}
