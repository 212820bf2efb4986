/*
 * Stores one mail account's settings as an XPO entity. These cover the address, username and
 * password, an SMTP endpoint with TLS, TLS12 and SSL flags, an IMAP endpoint, and tenant and
 * client identifiers used with AuthorizationType, plus the PerInterventi and Abilitato flags. Each
 * instance links to one StudioAmministratori and one Operatore through named associations. It owns
 * its Chat, IndirizzoEmail and CartellaEmail objects, which XPO deletes together with it. Every
 * setter routes through SetPropertyValue, and the class itself neither computes nor checks any
 * value.
 */
using TormeRa.Common;
using TormeRa.Model.Studi;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using FluentValidation.Validators;
using System;
using System.ComponentModel;
using TormeRa.Common.Attributes;
using TormeRa.Model.Scadenzario;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.CRM
{
	/// <summary>
	/// The Validator attribute binds this type to CasellaEmailValidator, so a FluentValidation
	/// factory that reads the attribute finds that validator for it.
	/// </summary>
	[Validator(typeof(CasellaEmailValidator))]
	public class CasellaEmail : ConvertedEntity<Guid>
	{
		public CasellaEmail() : base() { }

		/// <summary>
		/// Passes the XPO Session on to ConvertedEntity; XPO uses this constructor to build the
		/// object when loading it, and new objects created this way are saved by that session.
		/// </summary>
		public CasellaEmail(Session session) : base(session) { }

		private string _Indirizzo;
		[DisplayName(@"Indirizzo")]
		[Size(250)]
		public string Indirizzo
		{
			get { return _Indirizzo; }
			// SetPropertyValue compares the old and new value, writes the field through the ref
			// and raises the change notification XPO uses to mark the object modified; assigning
			// the field directly would skip that notification.
			set { SetPropertyValue(nameof(Indirizzo), ref _Indirizzo, value); }
		}

		private string _ServerSMTP;
		[DisplayName(@"ServerSMTP")]
		[Size(250)]
		public string ServerSMTP
		{
			get { return _ServerSMTP; }
			set { SetPropertyValue(nameof(ServerSMTP), ref _ServerSMTP, value); }
		}

		/// <summary>
		/// A plain int column, so an unset port is 0; no range check is made here.
		/// </summary>
		private int _PortaSMTP;
		[DisplayName(@"PortaSMTP")]
		[Nullable(false)]
		public int PortaSMTP
		{
			get { return _PortaSMTP; }
			set { SetPropertyValue(nameof(PortaSMTP), ref _PortaSMTP, value); }
		}

		/// <summary>
		/// TLS, TLS12 and SSL are three independent columns; nothing in this class keeps them
		/// mutually exclusive, so any combination can be stored.
		/// </summary>
		private bool _TLS;
		[DisplayName(@"TLS")]
		[Nullable(false)]
		public bool TLS
		{
			get { return _TLS; }
			set { SetPropertyValue(nameof(TLS), ref _TLS, value); }
		}

		private bool _TLS12;
		[DisplayName(@"TLS12")]
		[Nullable(false)]
		public bool TLS12
		{
			get { return _TLS12; }
			set { SetPropertyValue(nameof(TLS12), ref _TLS12, value); }
		}

		private bool _SSL;
		[DisplayName(@"SSL")]
		[Nullable(false)]
		public bool SSL
		{
			get { return _SSL; }
			set { SetPropertyValue(nameof(SSL), ref _SSL, value); }
		}

		/// <summary>
		/// Mapped to a 100-character column, while the SMTP server gets 250.
		/// </summary>
		private string _ServerIMAP;
		[DisplayName(@"ServerIMAP")]
		[Size(100)]
		public string ServerIMAP
		{
			get { return _ServerIMAP; }
			set { SetPropertyValue(nameof(ServerIMAP), ref _ServerIMAP, value); }
		}

		private int _PortaIMAP;
		[DisplayName(@"PortaIMAP")]
		[Nullable(false)]
		public int PortaIMAP
		{
			get { return _PortaIMAP; }
			set { SetPropertyValue(nameof(PortaIMAP), ref _PortaIMAP, value); }
		}

		private string _Username;
		[DisplayName(@"Username")]
		[Size(250)]
		public string Username
		{
			get { return _Username; }
			set { SetPropertyValue(nameof(Username), ref _Username, value); }
		}

		private string _Password;
		[DisplayName(@"Password")]
		[Size(250)]
		public string Password
		{
			get { return _Password; }
			set { SetPropertyValue(nameof(Password), ref _Password, value); }
		}

		private bool _PerInterventi;
		[DisplayName(@"PerInterventi")]
		[Nullable(false)]
		public bool PerInterventi
		{
			get { return _PerInterventi; }
			set { SetPropertyValue(nameof(PerInterventi), ref _PerInterventi, value); }
		}

		private StudioAmministratori _Studio;
		[Association(@"StudioAmministratori-CasellaEmail")]
		[DevExpress.Xpo.DisplayName(@"Studio")]
		public StudioAmministratori Studio
		{
			get { return _Studio; }
			set { SetPropertyValue(nameof(Studio), ref _Studio, value); }
		}

		private Operatore _Operatore;
		[Association(@"Operatore-CasellaEmail")]
		[DevExpress.Xpo.DisplayName(@"Operatore")]
		public Operatore Operatore
		{
			get { return _Operatore; }
			set { SetPropertyValue(nameof(Operatore), ref _Operatore, value); }
		}

		private bool _Abilitato;
		[DisplayName(@"Abilitato")]
		[Nullable(false)]
		public bool Abilitato
		{
			get { return _Abilitato; }
			set { SetPropertyValue(nameof(Abilitato), ref _Abilitato, value); }
		}

		/// <summary>
		/// TenantId, ClientId and ClientSecret carry no Size attribute, so XPO maps them with its
		/// default string length of 100 characters.
		/// </summary>
		private string _TenantId;
		[DisplayName(@"TenantId")]
		public string TenantId
		{
			get { return _TenantId; }
			set { SetPropertyValue(nameof(TenantId), ref _TenantId, value); }
		}

		private string _ClientId;
		[DisplayName(@"ClientId")]
		public string ClientId
		{
			get { return _ClientId; }
			set { SetPropertyValue(nameof(ClientId), ref _ClientId, value); }
		}

		private string _ClientSecret;
		[DisplayName(@"ClientSecret")]
		public string ClientSecret
		{
			get { return _ClientSecret; }
			set { SetPropertyValue(nameof(ClientSecret), ref _ClientSecret, value); }
		}

		/// <summary>
		/// An enum column; when it is never set, it holds the enum's zero value.
		/// </summary>
		private EmailAuthorizationType _AuthorizationType;
		[DisplayName(@"AuthorizationType")]
		[Nullable(false)]
		public EmailAuthorizationType AuthorizationType
		{
			get { return _AuthorizationType; }
			set { SetPropertyValue(nameof(AuthorizationType), ref _AuthorizationType, value); }
		}

		/// <summary>
		/// Aggregated makes XPO delete these chats along with the mailbox, and DeleteOnRemove
		/// deletes a chat removed from the collection instead of only clearing its link; the
		/// association name matches Chat.CasellaEmail.
		/// </summary>
		[Aggregated]
		[Association(@"CasellaEmail-Chat")]
		[DeleteOnRemove]
		public XPCollection<Chat> Chats => GetCollection<Chat>(nameof(Chats));

		[Aggregated]
		[Association(@"CasellaEmail-IndirizziEmail")]
		[DeleteOnRemove]
		public XPCollection<IndirizzoEmail> IndirizziEmail => GetCollection<IndirizzoEmail>(nameof(IndirizziEmail));

		[Aggregated]
		[Association(@"CasellaEmail-CartellaEmail")]
		[DeleteOnRemove]
		public XPCollection<CartellaEmail> CartellaEmail => GetCollection<CartellaEmail>(nameof(CartellaEmail));
	}
}
