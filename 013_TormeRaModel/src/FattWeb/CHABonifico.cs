/*
 * Persists, in table CHA_Bonifico, a record that links a StudioAmministratori and a
 * ContoCorrenteStudio. It also holds two optional dates, a confirmation flag and a SEPA payment
 * mode, and it owns a collection of CHADistintaBonifico entries. BonificoValidator, bound through
 * the Validator attribute, rejects an instance that is missing either reference. DataBonifico and
 * TotaleDistinte are not stored; they are computed on every read.
 */
#region

using System;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

#endregion

namespace TormeRa.Model.FattWeb
{

    /// <summary>
    /// Only the two references are checked, so the dates, the flags and the distinte collection can
    /// all be empty and the instance still passes.
    /// </summary>
    public class BonificoValidator : AbstractValidator<CHABonifico>
    {
        public BonificoValidator()
        {
            RuleFor(x => x.Studio).NotNull();
            RuleFor(x => x.ContoCorrente).NotNull();
        }
    }

    [Validator(typeof (BonificoValidator))]
    [Persistent("CHA_Bonifico")]
    public class CHABonifico : TrackedEntity<Guid>
    {

		private StudioAmministratori _studio;
		[DisplayName("Studio")]
		public StudioAmministratori Studio
		{
			get { return _studio; }
			set { SetPropertyValue("Studio", ref _studio, value); }
		}

		private ContoCorrenteStudio _contoCorrente;
		[DisplayName("ContoCorrente")]
		public ContoCorrenteStudio ContoCorrente
		{
			get { return _contoCorrente; }
			set { SetPropertyValue("ContoCorrente", ref _contoCorrente, value); }
		}

        private DateTime? _dataVersamento;
        [DisplayName("DataVersamento")]
        public DateTime? DataVersamento
        {
            get { return _dataVersamento; }
            set { SetPropertyValue("DataVersamento", ref _dataVersamento, value); }
        }

        private DateTime? _dataValuta;
        [DisplayName("DataValuta")]
        public DateTime? DataValuta
        {
            get { return _dataValuta; }
            set { SetPropertyValue("DataValuta", ref _dataValuta, value); }
        }

        private bool _invioConfermato;
        [DisplayName("InvioConfermato")]
        public bool InvioConfermato
        {
            get { return _invioConfermato; }
            set { SetPropertyValue("InvioConfermato", ref _invioConfermato, value); }
        }

        private SepaPaymentMode _sepaPaymentMode;
        public SepaPaymentMode SepaPaymentMode
        {
            get { return _sepaPaymentMode; }
            set { SetPropertyValue("SepaPaymentMode", ref _sepaPaymentMode, value); }
        }

        /// <summary>
        /// DataValuta takes precedence: when it has a value, that value is returned; otherwise
        /// DataVersamento is returned, and null when both are null.
        /// </summary>
        public DateTime? DataBonifico => DataValuta ?? DataVersamento;

        /// <summary>
        /// Aggregated makes the entries part of this object, so deleting it deletes them too, and
        /// DeleteOnRemove deletes an entry that is removed from this collection instead of only
        /// unlinking it.
        /// </summary>
        [Association("CHABonifico-CHADistintaBonifico"), Aggregated, DeleteOnRemove]
        public XPCollection<CHADistintaBonifico> Distinte => GetCollection<CHADistintaBonifico>("Distinte");

        /// <summary>
        /// Enumerates the whole collection on each read, loading it if needed; an empty collection
        /// gives 0, and entries of 100.00 and 250.50 give 350.50.
        /// </summary>
        public decimal TotaleDistinte => Distinte.Sum(x => x.ImportoDistinta);

        public CHABonifico()
        { }
        public CHABonifico(Session session)
            : base(session)
        { }
    }
}
