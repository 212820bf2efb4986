/*
 * Joins a Fornitore to a Condominio and records whether the pairing is published on the web and
 * which business sectors apply to it. The two associations make each instance appear in the
 * matching collections of both the condominium and the supplier, while the sector entries are
 * owned by this record.
 */
using System;

using DevExpress.Xpo;
using DevExpress.Data.Filtering;

using FluentValidation;
using FluentValidation.Attributes;

using TormeRa.Common;
using TormeRa.Common.Attributes;

using TormeRa.Model.Anagrafiche;

namespace TormeRa.Model.Condomini {
	/// <summary>
	/// The validator defines no rules, so any instance passes validation.
	/// </summary>
	public class FornitoreCondominioValidator : AbstractValidator<FornitoreCondominio> {
		public FornitoreCondominioValidator(){
		}
	}

	[Validator(typeof(FornitoreCondominioValidator))]
	public class FornitoreCondominio : ConvertedEntity<Guid> {
		private Condominio _condominio;
		private Fornitore _fornitore;
		private bool _pubblicaSuWeb;

		public FornitoreCondominio() : base() { }

		public FornitoreCondominio(Session session) : base(session) { }

		[Association("Condominio-FornitoreCondominio"), DisplayName("Condominio")]
		public Condominio Condominio {
			get {
				return this._condominio;
			}
			set {
				SetPropertyValue<Condominio>("Condominio", ref this._condominio, value);
			}
		}

		[Association("Fornitore-FornitoreCondominio"), DisplayName("Fornitore")]
		public Fornitore Fornitore {
			get {
				return this._fornitore;
			}
			set {
				SetPropertyValue<Fornitore>("Fornitore", ref this._fornitore, value);
			}
		}

		[System.ComponentModel.DisplayName("PubblicaSuWeb")]
		public bool PubblicaSuWeb {
			get {
				return this._pubblicaSuWeb;
			}
			set {
				SetPropertyValue<bool>("PubblicaSuWeb", ref this._pubblicaSuWeb, value);
			}
		}

		/// <summary>
		/// Removing a sector entry from this collection deletes it, and all entries are deleted
		/// together with this record.
		/// </summary>
		[Association("FornitoreCondominio-SettoreAttivitaFornitoreCondominio"), Aggregated(), DeleteOnRemove()]
		public XPCollection<SettoreAttivitaFornitoreCondominio> SettoriAttivita {
			get {
				return GetCollection<SettoreAttivitaFornitoreCondominio>("SettoriAttivita");
			}
		}
	}
}
