/*
 * Private contact of a subject, an XPO entity in its own table that adds only its Soggetto link,
 * through an association separate from the one ContattoSoggetto uses.
 */
using DevExpress.Xpo;
using FluentValidation.Attributes;

namespace TormeRa.Model.Anagrafiche
{
    [MapInheritance(MapInheritanceType.OwnTable), Validator(typeof(ContattoSoggettoPrivatoValidator))]
    public class ContattoSoggettoPrivato : Contatto
    {
        private Soggetto _soggetto;

        public ContattoSoggettoPrivato(Session session) : base(session) { }

        public ContattoSoggettoPrivato() { }

        [Association("Soggetto-ContattoSoggettoPrivato"), DisplayName("Soggetto")]
        public Soggetto Soggetto
        {
            get { return _soggetto; }
            set { SetPropertyValue<Soggetto>("Soggetto", ref _soggetto, value); }
        }
    }
}
