/*
 * Per-user system settings holding a BypassOperatorAssociation flag and a one-to-one link to a
 * Utente. The Utente setter keeps both sides in step by hand. It detaches the previous user when
 * that user still points here, attaches the new user, and then raises the change notification
 * itself. The validator declares no rules.
 */
using TormeRa.ConfigModel.Configurations.DTO;
using TormeRa.ConfigModel.Configurations;
using DevExpress.Xpo;
using System;
using TormeRa.ConfigModel;
using TormeRa.Common.Extensions;

using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.ConfigModel.Common.Interfaces;

namespace TormeRa.ConfigModel
{
    public class UtenteSystemConfigurationValidator : FluentValidation.AbstractValidator<UtenteSystemConfiguration>
    {

        public UtenteSystemConfigurationValidator()
        {

        }


    }



    [FluentValidation.Attributes.ValidatorAttribute(typeof(UtenteSystemConfigurationValidator))]
    public class UtenteSystemConfiguration : TormeRa.Common.Entity<System.Guid>
    {



        #region Association and Not persisted

        private Utente _utente;
        [DevExpress.Xpo.DisplayName("Utente")]
        public Utente Utente
        {
            get
            {
                return _utente;
            }
            set
            {
                // Returning when nothing changes ends the round trip if the user's own setter
                // assigns this property back.
                if (_utente == value)
                {
                    return;
                }
                var previousutente = _utente;
                _utente = value;
                // While XPO loads the object from the database, only the field is set. Loading
                // therefore neither touches the user objects nor marks anything as changed.
                if (IsLoading)
                {
                    return;
                }
                // The old user is cleared only if it still points to this object, so a
                // configuration the user has since been given is left alone.
                if (previousutente != null && previousutente.SystemConfiguration == this)
                {
                    previousutente.SystemConfiguration = null;
                }
                if (_utente != null)
                {
                    _utente.SystemConfiguration = this;
                }
                // Raised directly because this setter does not go through SetPropertyValue.
                OnChanged(nameof(Utente));
            }
        }
        #endregion        

        private bool _bypassOperatorAssociation;
        [DevExpress.Xpo.Nullable(false)]
        [DevExpress.Xpo.DisplayName("BypassOperatorAssociation")]
        public bool BypassOperatorAssociation
        {
            get
            {
                return _bypassOperatorAssociation;
            }
            set
            {
                SetPropertyValue("BypassOperatorAssociation", ref _bypassOperatorAssociation, value);
            }
        }




        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public UtenteSystemConfiguration() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="session"> Session used for one unit of work with the database. </param>
        public UtenteSystemConfiguration(DevExpress.Xpo.Session session) : base(session)
        {
        }


    }

}
