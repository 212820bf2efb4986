/*
 * Models a common part of a condominium, identified by a short code, a description and an optional
 * serial number, to which interventions can be attached. The lookup label combines these fields.
 * Deletion is refused while any intervention still references the part.
 */
using System;

using DevExpress.Xpo;
using DevExpress.Data.Filtering;

using FluentValidation;
using FluentValidation.Attributes;

using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;

using TormeRa.Model.Scadenzario.Interventi;

namespace TormeRa.Model.Condomini {
	public class ParteComuneValidator : AbstractValidator<ParteComune> {
		public ParteComuneValidator(){
			// The upper bound matches the Size(400) column length, and one-character descriptions
			// fail.
			this.RuleFor(x => x.Descrizione)
			    .NotEmpty()
			    .Length(2, 400);
		}
	}

	[Validator(typeof(ParteComuneValidator))]
	public class ParteComune : ConvertedEntity<Guid>, ILookupItem {
		private Condominio _condominio;
		private TipoParteComune _tipo;
		private string _codice;
		private string _descrizione;
		private string _matricola;

		public ParteComune() : base() { }

		public ParteComune(Session session) : base(session) { }

		[Association("Condominio-ParteComune"), DisplayName("Condominio")]
		public Condominio Condominio {
			get {
				return this._condominio;
			}
			set {
				SetPropertyValue<Condominio>("Condominio", ref this._condominio, value);
			}
		}

		[System.ComponentModel.DisplayName("Tipo")]
		public TipoParteComune Tipo {
			get {
				return this._tipo;
			}
			set {
				SetPropertyValue<TipoParteComune>("Tipo", ref this._tipo, value);
			}
		}

		[Size(15), System.ComponentModel.DisplayName("Codice")]
		public string Codice {
			get {
				return this._codice;
			}
			set {
				SetPropertyValue<string>("Codice", ref this._codice, value);
			}
		}

		[Size(400), System.ComponentModel.DisplayName("Descrizione")]
		public string Descrizione {
			get {
				return this._descrizione;
			}
			set {
				SetPropertyValue<string>("Descrizione", ref this._descrizione, value);
			}
		}

		[Size(50), System.ComponentModel.DisplayName("Matricola")]
		public string Matricola {
			get {
				return this._matricola;
			}
			set {
				SetPropertyValue<string>("Matricola", ref this._matricola, value);
			}
		}

		[Association("ParteComune-Intervento")]
		public XPCollection<Intervento> Interventi {
			get {
				return GetCollection<Intervento>("Interventi");
			}
		}

		/// <summary>
		/// With a non-blank Matricola the label is "[C1] Caldaia (m. X9)"; otherwise it is "[C1]
		/// Caldaia". Trim applies only to the second branch, so a null Descrizione there gives
		/// "[C1]" without the trailing space.
		/// </summary>
		public string DescrizioneLookup {
			get {
				return !string.IsNullOrWhiteSpace(Matricola) ? $"[{Codice}] {Descrizione} (m. {Matricola})" : $"[{Codice}] {Descrizione}".Trim();
			}
		}

		/// <summary>
		/// The check runs after base.OnDeleting. Because Interventi is not aggregated, the thrown
		/// ModelException stops the deletion of a part that any intervention still references.
		/// </summary>
		protected override void OnDeleting() {
			base.OnDeleting();

			if (this.Interventi.Count > 0)
				throw new ModelException(this, $"Parte comune con interventi collegati");
		}
	}
}
