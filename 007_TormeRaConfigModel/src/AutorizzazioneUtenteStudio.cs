using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Linq;
using DevExpress.Xpo.DB;

namespace TormeRa.ConfigModel
{
    /// <summary>
    /// Only the user is required. Studio may be null and still pass validation.
    /// </summary>
    public class AutorizzazioneUtenteStudioValidator : AbstractValidator<AutorizzazioneUtenteStudio>
    {
        public AutorizzazioneUtenteStudioValidator()
        {
            RuleFor(x => x.Utente).NotNull();
        }
    }

    /// <summary>
    /// Grants a user access to a single office.
    /// </summary>
    [Validator(typeof(AutorizzazioneUtenteStudioValidator))]
    public class AutorizzazioneUtenteStudio : Entity<Guid>
    {
        public AutorizzazioneUtenteStudio()
            : base()
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        public AutorizzazioneUtenteStudio(Session session) : base(session)
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        private Utente _utente;
        [Association("Utente-AutorizzazioneUtenteStudio")]
        [DisplayName("Utente")]
        public Utente Utente
        {
            get
            {
                return _utente;
            }
            set
            {
                SetPropertyValue("Utente", ref _utente, value);
            }
        }

        private StudioConfig _studio;
        [Association("StudioConfig-AutorizzazioneUtenteStudio")]
        [DisplayName("Studio")]
        public StudioConfig Studio
        {
            get
            {
                return _studio;
            }
            set
            {
                SetPropertyValue("Studio", ref _studio, value);
            }
        }

    }
}
