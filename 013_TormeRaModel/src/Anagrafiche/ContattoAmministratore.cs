/*
 * Declares the contact kind owned by an administrator. It is stored in the shared Contatto table,
 * belongs to one Amministratore through a two-sided association, and is checked by the shared
 * contact rules through ContattoAmministratoreValidator.
 */
using TormeRa.Common.Enums;
using TormeRa.Common.Validation;
using TormeRa.Model.Studi;
using TormeRa.Model.Web;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Anagrafiche
{
    [MapInheritance(MapInheritanceType.ParentTable)]
    [Validator(typeof(ContattoAmministratoreValidator))]
    public class ContattoAmministratore : Contatto
    {
        public ContattoAmministratore()
        {
        }

        public ContattoAmministratore(Session session)
            : base(session)
        {
        }

        private Studi.Amministratore _amministratore;
        /// <summary>
        /// The association name must match the one on the Amministratore side for XPO to pair this
        /// reference with its collection.
        /// </summary>
        [Association("Amministratore-ContattoAmministratore")]
        [DisplayName("Amministratore")]
        public Studi.Amministratore Amministratore
        {
            get
            {
                return _amministratore;
            }

            set
            {
                SetPropertyValue("Amministratore", ref _amministratore, value);
            }
        }
    }

    public class ContattoAmministratoreValidator : ContattoValidator<ContattoAmministratore> { }
}
