/*
 * Persistent XPO entity for one supplier site, linked to its Fornitore, an optional
 * ContoCorrenteFornitore and the Fattura records raised on it. The association names pair each
 * reference with the matching collection on the other side. Deletion is refused while invoices are
 * still linked, and the validator it names adds no rules.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.ComponentModel.DataAnnotations;

using AssociationAttribute = DevExpress.Xpo.AssociationAttribute;
using TormeRa.Common;
using TormeRa.Model.Fatture;
using FluentValidation.Attributes;
using FluentValidation;

namespace TormeRa.Model.Anagrafiche {
	[ValidatorAttribute(typeof(SedeFornitoreValidator))]
	public class SedeFornitore : TrackedEntity<Guid> {
		Fornitore _fornitore;
		[Association("Fornitore-SedeFornitore")]
		[DisplayName("Fornitore")]
		public Fornitore Fornitore {
			get {
				return _fornitore;
			}
			set {
				SetPropertyValue<Fornitore>("Fornitore", ref _fornitore, value);
			}
		}
		string _descrizione;
		/// <summary>
		/// Descrizione is limited to 50 characters in storage.
		/// </summary>
		[Size(50)]
		[DisplayName("Descrizione")]
		public string Descrizione {
			get {
				return _descrizione;
			}
			set {
				SetPropertyValue<string>("Descrizione", ref _descrizione, value);
			}
		}

		protected override void OnDeleting() {
			// The check comes before base.OnDeleting, so the exception stops the delete while any
			// Fattura still points at this site.
			if(this.Fatture.Count > 0) throw new ModelException(this, "Sede con fatture collegate");
			base.OnDeleting();
		}

		ContoCorrenteFornitore _contoCorrente;
		[Association("ContoCorrenteFornitore-SedeFornitore")]
		[DisplayName("ContoCorrente")]
		public ContoCorrenteFornitore ContoCorrente {
			get {
				return _contoCorrente;
			}
			set {
				SetPropertyValue<ContoCorrenteFornitore>("ContoCorrente", ref _contoCorrente, value);
			}
		}

		/// <summary>
		/// Invoices linked through SedeFornitore-Fattura; GetCollection gets them from the session,
		/// and OnDeleting counts them.
		/// </summary>
		[Association("SedeFornitore-Fattura")]
		public XPCollection<Fattura> Fatture {
			get {
				return GetCollection<Fattura>("Fatture");
			}
		}

		public SedeFornitore() : base() {
			// This constructor is used when an object is loaded from a persistent storage.
			// Do not place any code here.
		}
		public SedeFornitore(Session session) : base(session) {
		}
	}

	/// <summary>
	/// Declares no rules, so validating a SedeFornitore always succeeds.
	/// </summary>
	public class SedeFornitoreValidator : AbstractValidator<SedeFornitore> {
		public SedeFornitoreValidator() : base() {
			
		}
	}
}
