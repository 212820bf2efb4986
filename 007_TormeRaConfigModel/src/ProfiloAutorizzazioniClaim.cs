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

    /// <summary>
    /// Claim granted by an authorization profile. A profile carries a set of these rows, each
    /// pairing a claim identifier with the level it grants.
    /// </summary>
    [Validator(typeof(ProfiloAutorizzazioniClaimValidator))]
    public class ProfiloAutorizzazioniClaim : Entity<Guid>
    {
        public ProfiloAutorizzazioniClaim()
            : base()
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        public ProfiloAutorizzazioniClaim(Session session) : base(session)
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        private ProfiloAutorizzazioni _profilo;
        /// <summary>
        /// This association name must match the one on the collection in ProfiloAutorizzazioni, or
        /// XPO cannot pair the two ends.
        /// </summary>
        [Association("ProfiloAutorizzazioni-ProfiloAutorizzazioniClaim")]
        [DisplayName("Profilo")]
        public ProfiloAutorizzazioni Profilo
        {
            get
            {
                return _profilo;
            }
            set
            {
                SetPropertyValue("Profilo", ref _profilo, value);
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
        /// Nullable, so a claim row can exist with no level set. Readers must handle null
        /// separately from any ClaimLevel value.
        /// </summary>
        ClaimLevel? _livello;
        [DisplayName("Livello")]
        public ClaimLevel? Livello
        {
            get { return _livello; }
            set { SetPropertyValue("Livello", ref _livello, value); }
        }
    }
}
