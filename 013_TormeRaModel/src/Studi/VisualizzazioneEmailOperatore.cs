/*
 * Records that an operator has read mail from a mailbox. It stores the time of reading, the
 * mailbox, the operator and a user Guid. The record is persisted through XPO, with named
 * associations to CasellaEmail and Operatore, and DescrizioneLookup reuses the operator's lookup
 * text.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Validation;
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
    /// Lettura delle email da parte degli operatori
    /// </summary>
    public class VisualizzazioneEmailOperatoreValidator : AbstractValidator<VisualizzazioneEmailOperatore>
    {
        public VisualizzazioneEmailOperatoreValidator()
        {

        }

    }


    [Validator(typeof(VisualizzazioneEmailOperatoreValidator))]
    public partial class VisualizzazioneEmailOperatore : ConvertedEntity<Guid>, ILookupItem 
    {
        /// <summary>Text shown for the item in lookups (ILookupItem).</summary>
        public string DescrizioneLookup => Operatore?.DescrizioneLookup;

        public VisualizzazioneEmailOperatore() { }

        public VisualizzazioneEmailOperatore(Session session) : base(session) { }

        /// <summary>
        /// The DateTime is not nullable, so it holds DateTime.MinValue until a time of reading is
        /// set.
        /// </summary>
        private DateTime _DataOraLettura;
        [DisplayName("DataOraLettura")]
        public DateTime DataOraLettura
        {
            get { return _DataOraLettura; }
            set { SetPropertyValue("DataOraLettura", ref _DataOraLettura, value); }
        }

        private CasellaEmail _CasellaEmail;
        /// <summary>
        /// The association name must match the one on the collection end in CasellaEmail, even
        /// though its prefix differs from the class name.
        /// </summary>
        [Association("CasellaEmailStudio-VisualizzazioneEmailOperatore")]
        [DisplayName("CasellaEmail")]
        public CasellaEmail CasellaEmail
        {
            get { return _CasellaEmail; }
            set { SetPropertyValue<CasellaEmail>("CasellaEmail", ref _CasellaEmail, value); }
        }

        /// <summary>
        /// The user id is a plain Guid with no association and no attributes. Nothing here ties it
        /// to Operatore, so the two are set separately.
        /// </summary>
        private Guid _IdUtenteCHC;
        public Guid IdUtenteCHC
        {
            get { return _IdUtenteCHC; }
            set { SetPropertyValue("IdUtenteCHC", ref _IdUtenteCHC, value); }
        }

        /// <summary>
        /// The operator is also the source of DescrizioneLookup, which stays null while no
        /// Operatore is set.
        /// </summary>
        private Operatore _Operatore;
        [Association("Operatore-VisualizzazioneEmailOperatore")]
        [DisplayName("Operatore")]
        public Operatore Operatore
        {
            get { return _Operatore; }
            set { SetPropertyValue<Operatore>("Operatore", ref _Operatore, value); }
        }
    }
}
