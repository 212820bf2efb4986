/*
 * Persists a link from two Guid ids to the CasellaEmail used for them; the ids are bare columns,
 * and only the mailbox is an XPO association.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Validators;
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.CRM
{
	public class InterventoEmail : ConvertedEntity<Guid>
	{
		public InterventoEmail() : base() { }

		public InterventoEmail(Session session) : base(session) { }

		/// <summary>
		/// Nested inside InterventoEmail, so outside code names it
		/// InterventoEmail.InterventoEmailValidator.
		/// </summary>
		public class InterventoEmailValidator : AbstractValidator<InterventoEmail>
		{
		}

		private Guid _InterventoId;
		[DisplayName(@"InterventoId")]
		public Guid InterventoId
		{
			get { return _InterventoId; }
			set { SetPropertyValue(nameof(InterventoId), ref _InterventoId, value); }
		}

		private Guid _ComunicazioneInterventoId;
		[DisplayName(@"ComunicazioneInterventoId")]
		public Guid ComunicazioneInterventoId
		{
			get { return _ComunicazioneInterventoId; }
			set { SetPropertyValue(nameof(ComunicazioneInterventoId), ref _ComunicazioneInterventoId, value); }
		}

		/// <summary>
		/// Uses the association name "CasellaEmailStudio-InterventoEmail"; XPO pairs this reference
		/// with the collection on the CasellaEmail side declared under that exact name.
		/// </summary>
		private CasellaEmail _CasellaEmail;
		[Association(@"CasellaEmailStudio-InterventoEmail")]
		[DevExpress.Xpo.DisplayName(@"CasellaEmail")]
		public CasellaEmail CasellaEmail
		{
			get { return _CasellaEmail; }
			set { SetPropertyValue(nameof(CasellaEmail), ref _CasellaEmail, value); }
		}
	}
}
