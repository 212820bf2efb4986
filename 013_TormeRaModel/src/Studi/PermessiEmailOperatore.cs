using DevExpress.Xpo;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using TormeRa.Common;
using TormeRa.Common.Interfaces;
using TormeRa.Model.CRM;
using TormeRa.Model.Scadenzario;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Studi
{

    /// <summary>
    /// No rules are defined, so any combination of operator, mailbox and flags passes validation,
    /// including a missing Operatore or CasellaEmail.
    /// </summary>
    public class PermessiEmailOperatoreValidator : AbstractValidator<PermessiEmailOperatore>
    {
        #region Public Constructors
        public PermessiEmailOperatoreValidator()
            : base()
        {
        }
        #endregion Public Constructors
    }
    /// <summary>
    /// Eventuali permessi di un operatore dello studio sulle caselle email aziendali (abilitazione sola lettura, possibilità di invio e ricezione)
    /// </summary>
    [Validator(typeof(PermessiEmailOperatoreValidator))]
    public class PermessiEmailOperatore : ConvertedEntity<Guid>, ILookupItem
    {
        /// <summary>
        /// Nothing here stops two permission rows for the same operator and mailbox. If that
        /// happens, callers must decide which row applies.
        /// </summary>
        private Operatore _Operatore;
        private CasellaEmail _CasellaEmail;
        /// <summary>
        /// Reading and sending rights are independent; a row may allow sending without reading.
        /// </summary>
        private bool _AbilitaLettura;
        private bool _AbilitaInvio;

        public string DescrizioneLookup
        {
            get
            {
                // The class does not override ToString, so the lookup text is whatever the base
                // ToString returns.
                return ToString();
            }
        }

        #region Public Constructors
        public PermessiEmailOperatore()
            : base()
        {

        }

        public PermessiEmailOperatore(Session session)
            : base(session)
        {

        }
        #endregion Public Constructors

        #region Public Instance Properties

        /// <summary>
        /// Operatore a cui è associato il permesso
        /// <seealso cref="Operatore"/>
        /// </summary>
        [Association("Operatore-PermessiEmailOperatore")]
        [DisplayName("Operatore")]
        public Operatore Operatore
        {
            get
            {
                return _Operatore;
            }
            set
            {
                // The Association name must match the collection on Operatore for XPO to keep both
                // sides in step.
                SetPropertyValue<Operatore>("Operatore", ref _Operatore, value);
            }
        }
        /// <summary>
        /// Casella email a cui è associato il permesso
        /// <seealso cref="CasellaEmail"/>
        /// </summary>
        [Association("CaselleEmail-PermessiEmailOperatore")]
        [DisplayName("CasellaEmail")]
        public CasellaEmail CasellaEmail
        {
            get
            {
                return _CasellaEmail;
            }
            set
            {
                // Association name "CaselleEmail-PermessiEmailOperatore" must match the collection
                // declared on CasellaEmail.
                SetPropertyValue<CasellaEmail>("CasellaEmail", ref _CasellaEmail, value);
            }
        }
        /// <summary>
        /// Indica se il permesso di lettura è concesso
        /// </summary>
        [DisplayName("AbilitaLettura")]
        [DevExpress.Xpo.Nullable(false)]
        public bool AbilitaLettura
        {
            get
            {
                return _AbilitaLettura;
            }
            set
            {
                // Non-nullable: a new row starts with both rights set to false.
                SetPropertyValue("AbilitaLettura", ref _AbilitaLettura, value);
            }
        }
        /// <summary>
        /// Indica se il permesso di invio messaggi è concesso
        /// </summary>
        [DisplayName("AbilitaInvio")]
        [DevExpress.Xpo.Nullable(false)]
        public bool AbilitaInvio
        {
            get
            {
                return _AbilitaInvio;
            }
            set
            {
                SetPropertyValue("AbilitaInvio", ref _AbilitaInvio, value);
            }
        }
        #endregion Public Instance Properties
    }
}
