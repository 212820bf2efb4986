/*
 * Persists a pairing of an operator id with a mail address string, attached to one CasellaEmail
 * through the "CasellaEmail-UtentiAssociatiEmail" association.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using FluentValidation.Validators;
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.CRM
{
	internal class UtentiAssociatiEmailValidator : AbstractValidator<UtentiAssociatiEmail>
	{
	}

	[Validator(typeof(UtentiAssociatiEmailValidator))]
	public class UtentiAssociatiEmail : ConvertedEntity<Guid>
	{
		public UtentiAssociatiEmail() : base() { }

		public UtentiAssociatiEmail(Session session) : base(session) { }

		/// <summary>
		/// OperatoreId is a bare Guid, not an Operatore association, so XPO does not load or check
		/// the operator.
		/// </summary>
		private Guid _OperatoreId;
		[DisplayName(@"OperatoreId")]
		public Guid OperatoreId
		{
			get { return _OperatoreId; }
			set { SetPropertyValue(nameof(OperatoreId), ref _OperatoreId, value); }
		}

		private string _IndirizzoPosta;
		[DisplayName(@"IndirizzoPosta")]
		public string IndirizzoPosta
		{
			get { return _IndirizzoPosta; }
			set { SetPropertyValue(nameof(IndirizzoPosta), ref _IndirizzoPosta, value); }
		}

		private CasellaEmail _CasellaEmail;
		[Association(@"CasellaEmail-UtentiAssociatiEmail")]
		[DevExpress.Xpo.DisplayName(@"CasellaEmail")]
		public CasellaEmail CasellaEmail
		{
			get { return _CasellaEmail; }
			set { SetPropertyValue(nameof(CasellaEmail), ref _CasellaEmail, value); }
		}
	}
}
