/*
 * Persists one record of an Operatore viewing chat content at DataOraVisualizzazione. It
 * references Chat, MessaggioChat and Operatore through three named associations. The first two
 * ends sit in aggregated, delete-on-remove collections on Chat and MessaggioChat, so deleting
 * either owner deletes this row.
 */
using TormeRa.Common;
using TormeRa.Model.Scadenzario;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using FluentValidation.Validators;
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.CRM
{
	public class VisualizzazioneChatOperatoreValidator : AbstractValidator<VisualizzazioneChatOperatore>
	{
	}

	[Validator(typeof(VisualizzazioneChatOperatoreValidator))]
	public class VisualizzazioneChatOperatore : ConvertedEntity<Guid>
	{
		public VisualizzazioneChatOperatore() : base() { }

		public VisualizzazioneChatOperatore(Session session) : base(session) { }

		private DateTime _DataOraVisualizzazione;
		[DisplayName(@"DataOraVisualizzazione")]
		public DateTime DataOraVisualizzazione
		{
			get { return _DataOraVisualizzazione; }
			set { SetPropertyValue(nameof(DataOraVisualizzazione), ref _DataOraVisualizzazione, value); }
		}

		private Chat _Chat;
		[Association(@"VisualizzazioneChatOperatore-Chat")]
		[DevExpress.Xpo.DisplayName(@"Chat")]
		public Chat Chat
		{
			get { return _Chat; }
			set { SetPropertyValue(nameof(Chat), ref _Chat, value); }
		}

		/// <summary>
		/// A row can point at both a Chat and a MessaggioChat; either owner's deletion removes it,
		/// whichever happens first.
		/// </summary>
		private MessaggioChat _MessaggioChat;
		[Association(@"VisualizzazioneChatOperatore-MessaggioChat")]
		[DevExpress.Xpo.DisplayName(@"MessaggioChat")]
		public MessaggioChat MessaggioChat
		{
			get { return _MessaggioChat; }
			set { SetPropertyValue(nameof(MessaggioChat), ref _MessaggioChat, value); }
		}

		private Operatore _Operatore;
		[Association(@"VisualizzazioneChatOperatore-Operatore")]
		[DevExpress.Xpo.DisplayName(@"Operatore")]
		public Operatore Operatore
		{
			get { return _Operatore; }
			set { SetPropertyValue(nameof(Operatore), ref _Operatore, value); }
		}
	}
}
