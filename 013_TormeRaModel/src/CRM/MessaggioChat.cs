/*
 * Persists one chat message as an XPO entity. It holds the inserting CRM user and the chat as Guid
 * ids, an optional MasterId, an insertion timestamp and text of unlimited length. It owns the
 * VisualizzazioneChatOperatore rows that point at it and deletes them along with itself.
 */
using TormeRa.Common;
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
	internal class MessaggioChatValidator : AbstractValidator<MessaggioChat>
	{
	}

	[Validator(typeof(MessaggioChatValidator))]
	public class MessaggioChat : ConvertedEntity<Guid>
	{
		public MessaggioChat() : base() { }

		public MessaggioChat(Session session) : base(session) { }

		private Guid _CRMUserInsertId;
		[DisplayName(@"CRMUserInsertId")]
		public Guid CRMUserInsertId
		{
			get { return _CRMUserInsertId; }
			set { SetPropertyValue(nameof(CRMUserInsertId), ref _CRMUserInsertId, value); }
		}

		/// <summary>
		/// The chat is held only as a Guid, so no XPO association links this message to Chat, and
		/// deleting a Chat does not cascade here.
		/// </summary>
		private Guid _ChatId;
		[DisplayName(@"ChatId")]
		public Guid ChatId
		{
			get { return _ChatId; }
			set { SetPropertyValue(nameof(ChatId), ref _ChatId, value); }
		}

		private Guid? _MasterId;
		[DisplayName(@"MasterId")]
		public Guid? MasterId
		{
			get { return _MasterId; }
			set { SetPropertyValue(nameof(MasterId), ref _MasterId, value); }
		}

		/// <summary>
		/// A non-nullable DateTime, so an unset value is DateTime.MinValue.
		/// </summary>
		private DateTime _DataInserimento;
		[DisplayName(@"DataInserimento")]
		public DateTime DataInserimento
		{
			get { return _DataInserimento; }
			set { SetPropertyValue(nameof(DataInserimento), ref _DataInserimento, value); }
		}

		private string _Testo;
		[DisplayName(@"Testo")]
		[Size(SizeAttribute.Unlimited)]
		public string Testo
		{
			get { return _Testo; }
			set { SetPropertyValue(nameof(Testo), ref _Testo, value); }
		}

		/// <summary>
		/// Aggregated with DeleteOnRemove: deleting the message, or removing a view from this
		/// collection, deletes those view rows.
		/// </summary>
		[Aggregated]
		[Association(@"VisualizzazioneChatOperatore-MessaggioChat")]
		[DeleteOnRemove]
		public XPCollection<VisualizzazioneChatOperatore> VisualizzazioniChatOperatori
		{
			get { return GetCollection<VisualizzazioneChatOperatore>(nameof(VisualizzazioniChatOperatori)); }
		}
	}
}
