using System;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Common.Enums;

namespace TormeRa.ConfigModel
{
    ///Validator  for <see cref="ApiInterventiPreAuth"/>
    public class ApiInterventiPreAuthValidator : FluentValidation.AbstractValidator<ApiInterventiPreAuth>
    {

        /// <summary>
        /// No rules are registered, so every ApiInterventiPreAuth passes validation as it stands.
        /// </summary>
        public ApiInterventiPreAuthValidator()
        {

        }


    }


    /// <summary>
    /// A class detailing information for entity ApiInterventiPreAuth
    /// </summary>
    [FluentValidation.Attributes.ValidatorAttribute(typeof(ApiInterventiPreAuthValidator))]
    [DevExpress.Xpo.PersistentAttribute(@"ApiInterventiPreAuth")]
    public class ApiInterventiPreAuth : TormeRa.Common.TrackedEntity<System.Guid>
    {

        /// <summary>
        /// Plain reference with no Association attribute, so Utente gets no back-collection of
        /// these records.
        /// </summary>
        private  Utente _utente;
        /// <summary>
        /// Utente Id
        /// </summary>
        [DevExpress.Xpo.DisplayName(@"Utente")]
        public  Utente Utente
        {
            get
            {
                return _utente;
            }
            set
            {
                SetPropertyValue(@"Utente", ref _utente, value);
            }
        }

        /// <summary>
        /// No Size attribute, so the column gets the XPO default string length; a longer token
        /// needs an explicit size.
        /// </summary>
        private  string _token;
        /// <summary>
        /// Token di Sessione riportato per esteso
        /// </summary>
        [DevExpress.Xpo.DisplayName(@"Token")]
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
        /// Non-nullable DateTime, so an unset value persists as DateTime.MinValue rather than null.
        /// </summary>
        private DateTime  _validodal;
        /// <summary>
        /// Data di inizio validità Token
        /// </summary>
        [DevExpress.Xpo.DisplayName(@"Valido dal")]
        public DateTime ValidoDal
        {
            get
            {
                return _validodal;
            }
            set
            {
                SetPropertyValue(@"ValidoDal", ref _validodal, value);
            }
        }

        private DateTime _validoal;
        /// <summary>
        /// Data di Scadenza Token
        /// </summary>
        [DevExpress.Xpo.DisplayName(@"Valido al")]
        public DateTime ValidoAl
        {
            get
            {
                return _validoal;
            }
            set
            {
                SetPropertyValue(@"ValidoAl", ref _validoal, value);
            }
        }



        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public ApiInterventiPreAuth()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="session"> Session used for one unit of work with the database. </param>
        public ApiInterventiPreAuth(DevExpress.Xpo.Session session)
            : base(session)
        {
        }
    }




    /// <summary>
    /// Validator  for <see cref="ApiAuthToken"/>
    /// </summary>
    public class ApiAuthTokenValidator : FluentValidation.AbstractValidator<ApiAuthToken>
    {
     
        /// <summary>
        /// Empty validator: nothing checks that ExpireDate follows CreateDate or that TokenValue is
        /// present.
        /// </summary>
        public ApiAuthTokenValidator()
        {

        }
   

    }



    /// <summary>
    /// A class detailing information for entity ApiAuthToken
    /// </summary>
    [FluentValidation.Attributes.ValidatorAttribute(typeof(ApiAuthTokenValidator))]
    [DevExpress.Xpo.PersistentAttribute(@"ApiAuthToken")]
    public class ApiAuthToken : TormeRa.Common.TrackedEntity<System.Guid>
    {



        #region Private Fields

        /// <summary>
        /// No Size attributes on the token strings, so the XPO default column length applies to
        /// TokenValue and RefreshToken.
        /// </summary>
        private  string _tokenValue;
        private  System.DateTime _createDate;
        private  System.DateTime _expireDate;
        private  string _refreshToken;
        private Utente _utente;
        private Guid _jti;
        private bool _revoked;



        #endregion

        #region Public Properties
        /// <summary>
        /// Token value
        /// </summary>
        [DevExpress.Xpo.DisplayName(@"Token Value")]
        public  string TokenValue
        {
            get
            {
                return _tokenValue;
            }
            set
            {
                SetPropertyValue(@"TokenValue", ref _tokenValue, value);
            }
        }

        /// <summary>
        /// Token create date
        /// </summary>
        [DevExpress.Xpo.DisplayName(@"Data Creazione")]
        public  System.DateTime CreateDate
        {
            get
            {
                return _createDate;
            }
            set
            {
                SetPropertyValue(@"CreateDate", ref _createDate, value);
            }
        }

        /// <summary>
        /// Token expire date
        /// </summary>
        [DevExpress.Xpo.DisplayName(@"Data Scadenza")]
        public  System.DateTime ExpireDate
        {
            get
            {
                return _expireDate;
            }
            set
            {
                SetPropertyValue(@"ExpireDate", ref _expireDate, value);
            }
        }

        /// <summary>
        /// Refresh token value
        /// </summary>
        [DevExpress.Xpo.DisplayName(@"Token Aggiornato")]
        public  string RefreshToken
        {
            get
            {
                return _refreshToken;
            }
            set
            {
                SetPropertyValue(@"RefreshToken", ref _refreshToken, value);
            }
        }

        /// <summary>
        /// Token user
        /// </summary>
        [DevExpress.Xpo.DisplayName(@"Utente")]
        public  Utente Utente
        {
            get
            {
                return _utente;
            }
            set
            {
                SetPropertyValue(@"Utente", ref _utente, value);
            }
        }

        /// <summary>
        /// Jti, Claim token
        /// </summary>
        [DevExpress.Xpo.DisplayName(@"Jti")]
        public Guid Jti
        {
            get
            {
                return _jti;
            }
            set
            {
                // Guid.Empty is stored when no Jti is assigned, since the field is a non-nullable
                // value type.
                SetPropertyValue(@"Jti", ref _jti, value);
            }
        }


        /// <summary>
        /// revoked
        /// </summary>
        [DevExpress.Xpo.DisplayName(@"Revoked")]
        [DevExpress.Xpo.Nullable(false)]
        public bool Revoked
        {
            get
            {
                return _revoked;
            }
            set
            {
                SetPropertyValue(@"Revoked", ref _revoked, value);
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public ApiAuthToken()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="session"> Session used for one unit of work with the database. </param>
        public ApiAuthToken(DevExpress.Xpo.Session session)
            : base(session)
        {
        }
    }

}
