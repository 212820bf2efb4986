/*
 * Persists a sharing record that ties an Operatore to a CRM user. The Operatore is held as an
 * association; the creator name, operator name and CRM user name are kept as strings beside it,
 * and the CRM user itself as a Guid. Deleted and DeletedOn form a flag and its timestamp.
 */
using TormeRa.Common;
using TormeRa.Model.Scadenzario;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using FluentValidation.Validators;
using System;
using System.ComponentModel;
using TormeRa.Common.Attributes;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.CRM
{
	internal class CondivisioneEmailOperatoreValidator : AbstractValidator<CondivisioneEmailOperatore>
	{
	}

	[Validator(typeof(CondivisioneEmailOperatoreValidator))]
	public class CondivisioneEmailOperatore : ConvertedEntity<Guid>
	{
		public CondivisioneEmailOperatore() : base() { }

		public CondivisioneEmailOperatore(Session session) : base(session) { }

		private string _CreatedByName;
		[DisplayName(@"CreatedByName")]
		[Size(250)]
		public string CreatedByName
		{
			get { return _CreatedByName; }
			set { SetPropertyValue(nameof(CreatedByName), ref _CreatedByName, value); }
		}

		/// <summary>
		/// Despite its name, it holds the Operatore object through the
		/// "CondivisioneEmailOperatore-Operatore" association, not a raw id.
		/// </summary>
		private Operatore _OperatorId;
		[Association(@"CondivisioneEmailOperatore-Operatore")]
		[DisplayName(@"OperatorId")]
		public Operatore OperatorId
		{
			get { return _OperatorId; }
			set { SetPropertyValue(nameof(OperatorId), ref _OperatorId, value); }
		}

		/// <summary>
		/// OperatorName is stored independently, and nothing here keeps it in step with the linked
		/// Operatore.
		/// </summary>
		private string _OperatorName;
		[DisplayName(@"OperatorName")]
		[Size(250)]
		public string OperatorName
		{
			get { return _OperatorName; }
			set { SetPropertyValue(nameof(OperatorName), ref _OperatorName, value); }
		}

		private Guid _CRMUserId;
		[DisplayName(@"CRMUserId")]
		public Guid CRMUserId
		{
			get { return _CRMUserId; }
			set { SetPropertyValue(nameof(CRMUserId), ref _CRMUserId, value); }
		}

		private string _CRMUserName;
		[DisplayName(@"CRMUserName")]
		[Size(250)]
		public string CRMUserName
		{
			get { return _CRMUserName; }
			set { SetPropertyValue(nameof(CRMUserName), ref _CRMUserName, value); }
		}

		/// <summary>
		/// Deleted and DeletedOn are set independently; setting the flag leaves DeletedOn null
		/// unless the caller also assigns it.
		/// </summary>
		private bool _deleted;
		[DevExpress.Xpo.DisplayName(@"Deleted")]
		[Nullable(false)]
		public bool Deleted
		{
			get { return _deleted; }
			set { SetPropertyValue(nameof(Deleted), ref _deleted, value); }
		}

		private DateTime? _deletedOn;
		[DevExpress.Xpo.DisplayName(@"DeletedOn")]
		public DateTime? DeletedOn
		{
			get { return _deletedOn; }
			set { SetPropertyValue(nameof(DeletedOn), ref _deletedOn, value); }
		}
	}
}
