/*
 * Maps an email attachment row for XPO persistence: a file name, a URL, links to a message and to
 * a mailbox, and a transfer flag with its time. The Obsolete attribute makes the compiler warn
 * wherever the class is used. The Validator attribute ties the class to
 * AllegatoMessaggioEmailValidator for FluentValidation. Every setter goes through XPO's
 * SetPropertyValue, which stores the value and raises change notification, so the owning session
 * tracks the change and saves it.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Validation;
using TormeRa.Model.CRM;
using TormeRa.Model.Studi;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Studi
{

    public class AllegatoMessaggioEmailValidator : AbstractValidator<AllegatoMessaggioEmail>
    {
        public AllegatoMessaggioEmailValidator()
        {

        }

    }

    /// <summary>
    /// Allegato ai messaggi email
    /// </summary>
    [Validator(typeof(AllegatoMessaggioEmailValidator))]
    [Obsolete("Fare riferimento alla tabella sul database CHCMail")]
    public partial class AllegatoMessaggioEmail : ConvertedEntity<Guid>, ILookupItem 
    {
        /// <summary>Text shown for the item in lookups (ILookupItem).</summary>
        public string DescrizioneLookup => NomeFile;

        public AllegatoMessaggioEmail() { }

        /// <summary>
        /// Creates the object inside the given XPO session, which then handles loading and saving
        /// it.
        /// </summary>
        public AllegatoMessaggioEmail(Session session) : base(session) { }

        private string _NomeFile;
        /// <summary>
        /// Size caps the column at 200 characters when XPO builds the schema. DescrizioneLookup
        /// returns this value, so a null name gives a null lookup text.
        /// </summary>
        [Size(200)]
        [DisplayName("NomeFile")]
        public string NomeFile
        {
            get { return _NomeFile; }
            set { SetPropertyValue("NomeFile", ref _NomeFile, value); }
        }

        private string _UrlAllegato;
        [Size(500)]
        [DisplayName("UrlAllegato")]
        public string UrlAllegato
        {
            get { return _UrlAllegato; }
            set { SetPropertyValue("UrlAllegato", ref _UrlAllegato, value); }
        }

        private MessaggioEmail _MessaggioEmail;
        /// <summary>
        /// XPO pairs this reference with the collection on MessaggioEmail that carries the same
        /// association name, and renaming either side breaks the pairing. The same holds for the
        /// CasellaEmail link below.
        /// </summary>
        [Association("MessaggioEmail-AllegatoMessaggioEmail")]
        [DisplayName("MessaggioEmail")]
        public MessaggioEmail MessaggioEmail
        {
            get { return _MessaggioEmail; }
            set { SetPropertyValue<MessaggioEmail>("MessaggioEmail", ref _MessaggioEmail, value); }
        }

        private CasellaEmail _CasellaEmail;
        [Association("CasellaEmail-AllegatoMessaggioEmail")]
        [DisplayName("CasellaEmail")]
        public CasellaEmail CasellaEmail
        {
            get { return _CasellaEmail; }
            set { SetPropertyValue<CasellaEmail>("CasellaEmail", ref _CasellaEmail, value); }
        }

        private bool _TrasferitoSuCHCMail;
        [Nullable(false)]
        public bool TrasferitoSuCHCMail
        {
            get { return _TrasferitoSuCHCMail; }
            set { SetPropertyValue("TrasferitoSuCHCMail", ref _TrasferitoSuCHCMail, value); }
        }

        /// <summary>
        /// The date is nullable, so a row can exist without a transfer time. No code here sets it
        /// together with TrasferitoSuCHCMail, so the flag can be true while this stays null.
        /// </summary>
        private DateTime? _DataTrasferimento;
        [Nullable(true)]
        public DateTime? DataTrasferimento
        {
            get { return _DataTrasferimento; }
            set { SetPropertyValue("DataTrasferimento", ref _DataTrasferimento, value); }
        }
    }
}
