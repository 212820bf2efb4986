/*
 * Persistent XPO link entity that joins a FornitoreCondominio to a SettoreAttivita and ranks the
 * link with an integer priority. Each reference uses its own named association, so both sides can
 * list the links. New objects start with priority 1 through AfterConstruction, while loaded
 * objects keep their stored value, and the validator it names declares no rules.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;

using TormeRa.Common;
using FluentValidation.Attributes;
using FluentValidation;

namespace TormeRa.Model.Anagrafiche {
	/// <summary>
	/// Declares no rules, so every instance passes validation.
	/// </summary>
	public class SettoreAttivitaFornitoreCondominioValidator : AbstractValidator<SettoreAttivitaFornitoreCondominio> {
		public SettoreAttivitaFornitoreCondominioValidator() : base() {

		}
	}

	[ValidatorAttribute(typeof(SettoreAttivitaFornitoreCondominioValidator))]
	public class SettoreAttivitaFornitoreCondominio : ConvertedEntity<Guid> {
		TormeRa.Model.Condomini.FornitoreCondominio _fornitoreCondominio;
		[Association("FornitoreCondominio-SettoreAttivitaFornitoreCondominio")]
		[DisplayName("FornitoreCondominio")]
		public TormeRa.Model.Condomini.FornitoreCondominio FornitoreCondominio {
			get {
				return _fornitoreCondominio;
			}
			set {
				SetPropertyValue<TormeRa.Model.Condomini.FornitoreCondominio>("FornitoreCondominio", ref _fornitoreCondominio, value);
			}
		}
		SettoreAttivita _settoreAttivita;
		[Association("SettoreAttivita-SettoreAttivitaFornitoreCondominio")]
		[DisplayName("SettoreAttivita")]
		public SettoreAttivita SettoreAttivita {
			get {
				return _settoreAttivita;
			}
			set {
				SetPropertyValue<SettoreAttivita>("SettoreAttivita", ref _settoreAttivita, value);
			}
		}
		/// <summary>
		/// Priorita ranks this sector among the supplier's links; it is set to 1 on new objects and
		/// is not range-checked here.
		/// </summary>
		int _priorita;
		[System.ComponentModel.DisplayName("Priorita")]
		public int Priorita {
			get {
				return _priorita;
			}
			set {
				SetPropertyValue<int>("Priorita", ref _priorita, value);
			}
		}

		public SettoreAttivitaFornitoreCondominio() : base() {
			// This constructor is used when an object is loaded from a persistent storage.
			// Do not place any code here.
		}
		public SettoreAttivitaFornitoreCondominio(Session session) : base(session) {
		}

		/// <summary>
		/// XPO calls AfterConstruction for newly created objects and not for loaded ones, so only
		/// new links get the default priority of 1; base.AfterConstruction runs first so the base
		/// class is set up before the property is assigned.
		/// </summary>
		public override void AfterConstruction() {
			base.AfterConstruction();
			Priorita = 1;
		}
	}
}
