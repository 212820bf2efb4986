/*
 * Persists a per-user settings entry as an XPO entity. It is keyed by a CRM user Guid, an int
 * SettingType and an Entity string, and the settings text is kept in an unlimited-length column.
 * The class does no parsing or lookup of its own.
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
	public class UserSettingsValidator : AbstractValidator<UserSettings>
	{
	}

	[Validator(typeof(UserSettingsValidator))]
	public class UserSettings : ConvertedEntity<Guid>
	{
		public UserSettings() : base() { }

		public UserSettings(Session session) : base(session) { }

		private Guid _CRMUserId;
		[DisplayName(@"CRMUserId")]
		public Guid CRMUserId
		{
			get { return _CRMUserId; }
			set { SetPropertyValue(nameof(CRMUserId), ref _CRMUserId, value); }
		}

		private int _SettingType;
		[DisplayName(@"SettingType")]
		public int SettingType
		{
			get { return _SettingType; }
			set { SetPropertyValue(nameof(SettingType), ref _SettingType, value); }
		}

		/// <summary>
		/// No Size attribute, so XPO limits Entity to its default 100-character column.
		/// </summary>
		private string _Entity;
		[DisplayName(@"Entity")]
		public string Entity
		{
			get { return _Entity; }
			set { SetPropertyValue(nameof(Entity), ref _Entity, value); }
		}

		/// <summary>
		/// Mapped as unlimited text, so settings longer than the default string size fit.
		/// </summary>
		private string _Settings;
		[DisplayName(@"Settings")]
		[Size(SizeAttribute.Unlimited)]
		public string Settings
		{
			get { return _Settings; }
			set { SetPropertyValue(nameof(Settings), ref _Settings, value); }
		}
	}
}
