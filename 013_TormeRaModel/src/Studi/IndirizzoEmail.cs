/*
 * Maps one email address with an optional display name for XPO. Each address carries an origin
 * type and an origin entity kind. Named associations link it to a Soggetto, a Fornitore, an
 * Operatore and a CasellaEmail. Each link is a separate nullable reference, and no code here
 * limits how many of them are set at once.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Validation;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.CRM;
using TormeRa.Model.Scadenzario;
using TormeRa.Model.Studi;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Studi
{

    /// <summary>
    /// Anagrafica dei mittenti che hanno inviato la email
    /// </summary>
    public class IndirizzoEmailValidator : AbstractValidator<IndirizzoEmail>
    {
        public IndirizzoEmailValidator()
        {

        }

    }


    [Validator(typeof(IndirizzoEmailValidator))]
    public partial class IndirizzoEmail : ConvertedEntity<Guid>, ILookupItem 
    {
        /// <summary>Text shown for the item in lookups (ILookupItem).</summary>
        public string DescrizioneLookup => string.IsNullOrWhiteSpace(Nome) ? Email : $"{Nome} <{Email}>";

        public IndirizzoEmail() { }
        public IndirizzoEmail(Session session) : base(session) { }

        /// <summary>
        /// Nome decides the lookup text. When Nome is null, empty or only spaces, DescrizioneLookup
        /// returns Email alone. Otherwise a Nome of X and an Email of Y give "X &lt;Y&gt;". A blank
        /// Nome with a null Email gives null.
        /// </summary>
        private string _Nome;
        [Size(200)]
        [DisplayName("Nome")]
        public string Nome
        {
            get { return _Nome; }
            set { SetPropertyValue("Nome", ref _Nome, value); }
        }
       

        private string _Email;
        [Size(200)]
        [DisplayName("Email")]
        public string Email
        {
            get { return _Email; }
            set { SetPropertyValue("Email", ref _Email, value); }
        }

        /// <summary>
        /// Neither enum property has a Nullable attribute, and a new record holds each enum's zero
        /// value until it is set.
        /// </summary>
        private MessaggioEmailTipoOrigine _TipoOrigine;
        [DisplayName("TipoOrigine")]
        public MessaggioEmailTipoOrigine TipoOrigine
        {
            get { return _TipoOrigine; }
            set { SetPropertyValue<MessaggioEmailTipoOrigine>("TipoOrigine", ref _TipoOrigine, value); }
        }

        private MessaggioEmailEntityOrigine _EntityOrigine;
        [DisplayName("EntityOrigine")]
        public MessaggioEmailEntityOrigine EntityOrigine
        {
            get { return _EntityOrigine; }
            set { SetPropertyValue<MessaggioEmailEntityOrigine>("EntityOrigine", ref _EntityOrigine, value); }
        }

       

        /// <summary>
        /// Each association name must match the name on the collection end of the related class.
        /// This one pairs with Soggetto, and the three below pair with Fornitore, Operatore and
        /// CasellaEmail.
        /// </summary>
        private Soggetto _SoggettoContatto;
        [Association("SoggettoContatto-IndirizziEmail")]
        [DisplayName("SoggettoContatto")]
        public Soggetto SoggettoContatto
        {
            get { return _SoggettoContatto; }
            set { SetPropertyValue<Soggetto>("SoggettoContatto", ref _SoggettoContatto, value); }
        }

        private Fornitore _FornitoreContatto;
        [Association("FornitoreContatto-IndirizziEmail")]
        [DisplayName("FornitoreContatto")]
        public Fornitore FornitoreContatto
        {
            get { return _FornitoreContatto; }
            set { SetPropertyValue<Fornitore>("FornitoreContatto", ref _FornitoreContatto, value); }
        }

        private Operatore _OperatoreContatto;
        [Association("OperatoreContatto-IndirizziEmail")]
        [DisplayName("OperatoreContatto")]
        public Operatore OperatoreContatto
        {
            get { return _OperatoreContatto; }
            set { SetPropertyValue<Operatore>("OperatoreContatto", ref _OperatoreContatto, value); }
        }

        private CasellaEmail _CasellaEmail;
        [Association("CasellaEmail-IndirizziEmail")]
        [DisplayName("CasellaEmail")]
        public CasellaEmail CasellaEmail
        {
            get { return _CasellaEmail; }
            set { SetPropertyValue<CasellaEmail>("CasellaEmail", ref _CasellaEmail, value); }
        }
    }
}
