/*
 * Persists one participant of a chat. The Operatore and the Chat are held as XPO associations, and
 * the Chat end matches Chat.PartecipantiChat. The operator name, CRM user name and chat name are
 * stored as strings beside them, with the CRM user as a Guid. Deleted and DeletedOn record removal
 * without deleting the row.
 */
using TormeRa.Common;
using TormeRa.Model.Scadenzario;
using DevExpress.Data.Filtering;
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
	internal class PartecipanteChatValidator : AbstractValidator<PartecipanteChat>
	{
	}

	[Validator(typeof(PartecipanteChatValidator))]
	public class PartecipanteChat : ConvertedEntity<Guid>
	{
		public PartecipanteChat() : base() { }

		public PartecipanteChat(Session session) : base(session) { }

		/// <summary>
		/// Despite the Id suffix, both OperatorId and ChatId hold entity references through
		/// associations; ChatId's end is aggregated in Chat, so deleting the chat deletes this
		/// participant.
		/// </summary>
		private Operatore _OperatorId;
		[Association(@"PartecipanteChat-Operatore")]
		[DisplayName(@"OperatorId")]
		public Operatore OperatorId
		{
			get { return _OperatorId; }
			set { SetPropertyValue(nameof(OperatorId), ref _OperatorId, value); }
		}

		/// <summary>
		/// OperatorName and CRMUserName have no Size attribute and map to XPO's default 100
		/// characters, while ChatName is sized at 250.
		/// </summary>
		private string _OperatorName;
		[DisplayName(@"OperatorName")]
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
		public string CRMUserName
		{
			get { return _CRMUserName; }
			set { SetPropertyValue(nameof(CRMUserName), ref _CRMUserName, value); }
		}

		private Chat _ChatId;
		[Association(@"PartecipanteChat-Chat")]
		[DisplayName(@"ChatId")]
		public Chat ChatId
		{
			get { return _ChatId; }
			set { SetPropertyValue(nameof(ChatId), ref _ChatId, value); }
		}

		private string _ChatName;
		[DisplayName(@"ChatName")]
		[Size(250)]
		public string ChatName
		{
			get { return _ChatName; }
			set { SetPropertyValue(nameof(ChatName), ref _ChatName, value); }
		}

		/// <summary>
		/// DeletedOn is not filled automatically when Deleted is set, so callers must assign both.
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
