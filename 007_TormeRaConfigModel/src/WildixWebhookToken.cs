using System;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Common.Enums;

namespace TormeRa.ConfigModel
{
    /// <summary>
    /// Validator  for <see cref="WildixWebhookToken"/>
    /// </summary>
    public class WildixWebhookTokenValidator : FluentValidation.AbstractValidator<WildixWebhookToken>
    {

        public WildixWebhookTokenValidator()
        {

        }


    }

    /// <summary>
    /// A class detailing information for entity WildixWebhookToken
    /// </summary>
    [FluentValidation.Attributes.ValidatorAttribute(typeof(WildixWebhookTokenValidator))]
    public class WildixWebhookToken : TormeRa.Common.Entity<System.Guid>
    {





        #region Association and Not persisted

        /// <summary>
        /// Despite the name, this holds an Installazione reference, not an id.
        /// </summary>
        private  Installazione _idInstallazione;
        /// <summary>
        /// Installazione Id
        /// </summary>
        [DevExpress.Xpo.Association(@"WildixWebhookToken-Installazione")]
        [DevExpress.Xpo.DisplayName(@"IdInstallazione")]
        public  Installazione IdInstallazione
        {
            get
            {
                return _idInstallazione;
            }
            set
            {
                SetPropertyValue(@"IdInstallazione", ref _idInstallazione, value);
            }
        }

        #endregion


        #region Private Fields

        private  string _token;
        private DateTime _dataScadenza;

        #endregion

        #region Public Properties
        /// <summary>
        /// Token code
        /// </summary>
        [DevExpress.Xpo.Size(500)]
        public  string Token
        {
            get
            {
                return _token;
            }
            set
            {
                SetPropertyValue(@"Token", ref _token, value);
            }
        }

        /// <summary>
        /// Required; an unset value persists as DateTime.MinValue.
        /// </summary>
        [DevExpress.Xpo.Nullable(false)]
        public DateTime DataScadenza
        {
            get
            {
                return _dataScadenza;
            }
            set
            {
                SetPropertyValue(@"DataScadenza", ref _dataScadenza, value);
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public WildixWebhookToken()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="session"> Session used for one unit of work with the database. </param>
        public WildixWebhookToken(DevExpress.Xpo.Session session)
            : base(session)
        {
        }
    }

}
