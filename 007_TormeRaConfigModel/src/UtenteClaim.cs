using TormeRa.Common;
using TormeRa.Common.ValueConverters;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TormeRa.ConfigModel
{
    public class UtenteClaimValidator : AbstractValidator<UtenteClaim>
    {
        public UtenteClaimValidator()
        {
        }
    }

    /// <summary>
    /// A claim granted directly to a user, alongside the claims that come from a profile.
    /// </summary>
    [Validator(typeof(UtenteClaimValidator))]
    public class UtenteClaim : Entity<Guid>
    {
        public UtenteClaim()
            : base()
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        public UtenteClaim(Session session) : base(session)
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        private Utente _utente;
        /// <summary>
        /// Its name must match the collection on Utente.
        /// </summary>
        [Association("Utente-UtenteClaim")]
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
        private string _claimId;
        [Size(50)]
        [System.ComponentModel.DisplayName("ClaimId")]
        public string ClaimId
        {
            get { return _claimId; }
            set { SetPropertyValue("ClaimId", ref _claimId, value); }
        }

        /// <summary>
        /// Nullable, as in ProfiloAutorizzazioniClaim. A null level is distinct from every defined
        /// level.
        /// </summary>
        ClaimLevel? _livello;
        [DisplayName("Livello")]
        public ClaimLevel? Livello
        {
            get { return _livello; }
            set { SetPropertyValue("Livello", ref _livello, value); }
        }

        /// <summary>
        /// Uses Utente's own ToString; a null user prints as empty text.
        /// </summary>
        public override string ToString()
        {
            return $"Utente: {Utente} Autorizzazione: {ClaimId}";
        }
    }
}
