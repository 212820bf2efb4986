/*
 * Persists one SignalR connection id for a CRM user as an XPO entity. Each row holds the user
 * Guid, the connection id in an unlimited-length column and an optional SignalRHub value. The
 * entity and its validator are internal to this assembly.
 */
using TormeRa.Common;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using FluentValidation.Validators;
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.CRM
{
	internal class UserSignalRConnectionValidator : AbstractValidator<UserSignalRConnection>
	{
	}

	[Validator(typeof(UserSignalRConnectionValidator))]
	internal class UserSignalRConnection : ConvertedEntity<Guid>
	{
		public UserSignalRConnection() : base() { }

		public UserSignalRConnection(Session session) : base(session) { }

		private Guid _CRMUserInsertId;
		[DisplayName(@"CRMUserInsertId")]
		public Guid CRMUserInsertId
		{
			get { return _CRMUserInsertId; }
			set { SetPropertyValue(nameof(CRMUserInsertId), ref _CRMUserInsertId, value); }
		}

		/// <summary>
		/// Unlimited size, so connection ids of any length are stored whole.
		/// </summary>
		private string _SignalRConnectionId;
		[DisplayName(@"SignalRConnectionId")]
		[Size(SizeAttribute.Unlimited)]
		public string SignalRConnectionId
		{
			get { return _SignalRConnectionId; }
			set { SetPropertyValue(nameof(SignalRConnectionId), ref _SignalRConnectionId, value); }
		}

		/// <summary>
		/// Nullable enum: null stores no hub, unlike a plain enum that would default to its zero
		/// value.
		/// </summary>
		private SignalRHub? _Hub;
		[DisplayName(@"Hub")]
		public SignalRHub? Hub
		{
			get { return _Hub; }
			set { SetPropertyValue(nameof(Hub), ref _Hub, value); }
		}
	}
}
