/*
 * Persists a chat as an XPO entity. It records its creator as a Guid, optional studio and
 * condominium ids, a context type with an optional context entity id, free-length description
 * text, a TipoChat value and a Deleted flag. Through the "CasellaEmail-Chat" association it
 * belongs to one CasellaEmail. It also owns its VisualizzazioneChatOperatore and PartecipanteChat
 * rows, which are deleted together with it.
 */
using TormeRa.Common;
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
	public class ChatValidator : AbstractValidator<Chat>
	{
	}

	[Validator(typeof(ChatValidator))]
	public class Chat : ConvertedEntity<Guid>
	{
		public Chat() : base() { }

		public Chat(Session session) : base(session) { }

		private Guid _CRMCreatorUserId;
		[DisplayName(@"CRMCreatorUserId")]
		public Guid CRMCreatorUserId
		{
			get { return _CRMCreatorUserId; }
			set { SetPropertyValue(nameof(CRMCreatorUserId), ref _CRMCreatorUserId, value); }
		}

		/// <summary>
		/// Studio and Condominio hold bare Guid? ids rather than associations, so XPO neither loads
		/// nor cascades to the referenced objects; null means no reference.
		/// </summary>
		private Guid? _Studio;
		[DisplayName(@"Studio")]
		public Guid? Studio
		{
			get { return _Studio; }
			set { SetPropertyValue(nameof(Studio), ref _Studio, value); }
		}

		private Guid? _Condominio;
		[DisplayName(@"Condominio")]
		public Guid? Condominio
		{
			get { return _Condominio; }
			set { SetPropertyValue(nameof(Condominio), ref _Condominio, value); }
		}

		/// <summary>
		/// TipoContesto and IdContestoEntity are separate columns; nothing here ties the int type
		/// to the nullable id.
		/// </summary>
		private int _TipoContesto;
		[DisplayName(@"TipoContesto")]
		public int TipoContesto
		{
			get { return _TipoContesto; }
			set { SetPropertyValue(nameof(TipoContesto), ref _TipoContesto, value); }
		}

		private Guid? _IdContestoEntity;
		[DisplayName(@"IdContestoEntity")]
		[Nullable(true)]
		public Guid? IdContestoEntity
		{
			get { return _IdContestoEntity; }
			set { SetPropertyValue(nameof(IdContestoEntity), ref _IdContestoEntity, value); }
		}

		private string _chatDescription;
		[DisplayName(@"ChatDescription")]
		[Size(SizeAttribute.Unlimited)]
		public string ChatDescription
		{
			get { return _chatDescription; }
			set { SetPropertyValue(nameof(ChatDescription), ref _chatDescription, value); }
		}

		/// <summary>
		/// This is the other end of CasellaEmail.Chats; setting it moves the chat into that
		/// mailbox's collection.
		/// </summary>
		private CasellaEmail _CasellaEmail;
		[Association(@"CasellaEmail-Chat")]
		[DevExpress.Xpo.DisplayName(@"CasellaEmail")]
		public CasellaEmail CasellaEmail
		{
			get { return _CasellaEmail; }
			set { SetPropertyValue(nameof(CasellaEmail), ref _CasellaEmail, value); }
		}

		/// <summary>
		/// Both collections are aggregated with DeleteOnRemove, so deleting the chat, or removing a
		/// child from either collection, deletes the child rows.
		/// </summary>
		[Aggregated]
		[Association(@"VisualizzazioneChatOperatore-Chat")]
		[DeleteOnRemove]
		public XPCollection<VisualizzazioneChatOperatore> VisualizzazioniChatOperatori
		{
			get { return GetCollection<VisualizzazioneChatOperatore>(nameof(VisualizzazioniChatOperatori)); }
		}

		[Aggregated]
		[Association(@"PartecipanteChat-Chat")]
		[DeleteOnRemove]
		public XPCollection<PartecipanteChat> PartecipantiChat
		{
			get { return GetCollection<PartecipanteChat>(nameof(PartecipantiChat)); }
		}

		/// <summary>
		/// Only a column: setting Deleted to true does not delete the chat or its aggregated
		/// children in XPO.
		/// </summary>
		private bool _deleted;
		[DevExpress.Xpo.DisplayName(@"Deleted")]
		[Nullable(false)]
		public bool Deleted
		{
			get { return _deleted; }
			set { SetPropertyValue(nameof(Deleted), ref _deleted, value); }
		}

		private TipoChat _tipoChat;
		[DevExpress.Xpo.DisplayName(@"TipoChat")]
		public TipoChat TipoChat
		{
			get { return _tipoChat; }
			set { SetPropertyValue(nameof(TipoChat), ref _tipoChat, value); }
		}
	}
}
