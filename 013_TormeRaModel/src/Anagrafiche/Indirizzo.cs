/*
 * Persistent XPO entity for a postal address, audited through its base class, that stores the
 * address parts as size-limited string columns and builds display text from them. Most formatting
 * members build a template of {Property} placeholders from the non-empty parts and pass it with
 * this instance to FormatWith. CompletoSingolaLinea, the InLinea and MultiLinea variants,
 * StampeDescrizione, Descrizione and ToString all go through GetIndirizzoCompleto with different
 * separators, so a change to that template changes them all. IsCompleto and DiversoDa read the
 * same fields directly, without formatting.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.ComponentModel.DataAnnotations;

using TormeRa.Common.Extensions;
using TormeRa.Model.Audit;
using FluentValidation.Attributes;
using FluentValidation;

namespace TormeRa.Model.Anagrafiche {
	/// <summary>
	/// Rappresentazione di un indirizzo, valido sia per posta, sia per spedizione, ecc, ecc.
	/// </summary>
	[ValidatorAttribute(typeof(IndirizzoValidator))]
	public class Indirizzo : AuditedEntity<Guid> {
		/// <summary>
		/// Column lengths read by the Size attributes on the properties below; for example, the Via
		/// column holds at most 200 characters.
		/// </summary>
		public sealed class FieldSizes {
			public const int Cap = 10;
			public const int Civico = 20;
			public const int Interno = 20;
			public const int Localita = 200;
			public const int Comune = 200;
			public const int Nazione = 30;
			public const int SiglaProvincia = 2;
			public const int Via = 200;
		}
		#region Fields...
		string _cap;
		string _civico;
		string _comune;
		string _localita;
		string _siglaProvincia;
		string _via;
		string _interno;
		string _nazione;
		#endregion

		/// <summary>
		/// A check for whether the address has its required parts; the required set depends on
		/// whether the address is Italian.
		/// </summary>
		public bool IsCompleto {
			get {
				// A blank Nazione is treated like ITALIA; a non-blank one is compared only after
				// the SafeUpper and SafeTrim helpers.
				if(String.IsNullOrWhiteSpace(Nazione) || StringExtensions.SafeTrim(StringExtensions.SafeUpper(Nazione)) == "ITALIA") {
					// Italian addresses need a non-empty Via, Cap and SiglaProvincia; Comune is
					// only tested for null, so an empty Comune still passes.
					if((String.IsNullOrEmpty(Via) ||
						String.IsNullOrEmpty(Cap) ||
						String.IsNullOrEmpty(SiglaProvincia) ||
						Comune == null))
						return false;
                    return true;
                }
                else {
					// Addresses outside Italy drop the Cap requirement, and the other checks stay
					// the same.
					if((String.IsNullOrEmpty(Via) ||
						String.IsNullOrEmpty(SiglaProvincia) ||
						Comune == null))
						return false;
                    return true;
                }
            }
		}

		/// <summary>
		/// Restituisce la stringa contenente l'indirizzo completo di tutti i campi su una sola riga, separati da virgola.
		/// </summary>
		public string CompletoSingolaLinea {
			get {
				return GetIndirizzoCompleto(", ");
			}
		}

		public string ComuneConLocalita {
			get {
				// With no Comune the result is Localita as is, which may be null.
				if(string.IsNullOrWhiteSpace(Comune)) return Localita;
				
				// Localita is shown in brackets only when it differs case-insensitively: Comune
				// "Roma" with Localita "Ostia" gives "Roma (Ostia)", while Localita "roma" gives
				// just "Roma".
				if(!string.IsNullOrEmpty(Localita) && String.Compare(Localita, Comune, StringComparison.InvariantCultureIgnoreCase) != 0) {
					return string.Format("{0} ({1})", Comune, Localita);
				} else {
					return Comune;
				}
			}
		}

		public string GetIndirizzoCompletoInLinea() {
			return GetIndirizzoCompleto(" - ");
		}

		public string GetIndirizzoCompletoMultiLinea() {
			return GetIndirizzoCompleto("\n");
		}

		/// <summary>
		/// Restituisce l'indirizzo completo con i separatori specificati
		/// </summary>
		public string GetIndirizzoCompleto(string separatore) {
			// Example with separator ", ": Via "Via Po", Civico "3", no Interno, Localita equal to
			// Comune, Cap "10100", Comune "Torino", SiglaProvincia "TO", no Nazione gives "Via Po,
			// 3 , 10100 Torino (TO)".
			var buffer = "{Via}";
			if(!string.IsNullOrWhiteSpace(Civico)) buffer += ", {Civico} ";
			if(!string.IsNullOrWhiteSpace(Interno)) buffer += " (int. {Interno}) ";
			buffer += separatore;
			// A null Comune compares as different from a non-empty Localita, so Localita is then
			// written on its own segment.
			if(!string.IsNullOrEmpty(Localita) && String.Compare(Localita, Comune, StringComparison.InvariantCultureIgnoreCase) != 0) {
				buffer += "{Localita}" + separatore;
			}
			// Cap, Comune and SiglaProvincia are always emitted, even when empty, unlike the
			// optional parts above.
			buffer += "{Cap} {Comune} ({SiglaProvincia})";
			if(!string.IsNullOrEmpty(Nazione)) buffer += separatore + "{Nazione}";

			// The template is passed to FormatWith together with this instance, and its
			// placeholders use the property names of this class.
			return buffer.FormatWith(this);
		}

		public string StampeDescrizione {
			get {
				return GetIndirizzoCompleto(Environment.NewLine);
			}
		}

		/// <summary>
		/// Via and civic number for printouts: the civic number is joined with a comma, as in "Via
		/// Po, 3 (int. 2)".
		/// </summary>
		public string StampeViaCivico {
			get {
				var buffer = "{Via}";
				if(!string.IsNullOrWhiteSpace(Civico)) buffer += ", {Civico}";
				if(!string.IsNullOrWhiteSpace(Interno)) buffer += " (int. {Interno})";
				return buffer.FormatWith(this);
			}
		}

		/// <summary>
		/// Same as StampeViaCivico, but the civic number is joined with a space, as in "Via Po 3".
		/// </summary>
		public string TracciatiViaCivico {
			get {
				var buffer = "{Via}";
				if(!string.IsNullOrWhiteSpace(Civico)) buffer += " {Civico}";
				if(!string.IsNullOrWhiteSpace(Interno)) buffer += " (int. {Interno})";
				return buffer.FormatWith(this);
			}
		}

		/// <summary>
		/// Localita takes the place of Comune when it differs case-insensitively: Cap "00121",
		/// Comune "Roma", Localita "Ostia", SiglaProvincia "RM" gives "00121 Ostia (RM)".
		/// </summary>
		public string StampeCapLocalitaProvincia {
			get {
				var buffer = "{Cap}";
				if(!string.IsNullOrEmpty(Localita) && String.Compare(Localita, Comune, StringComparison.InvariantCultureIgnoreCase) != 0) {
					buffer += " {Localita}";
				} else {
					buffer += " {Comune}";
				}

				buffer += " ({SiglaProvincia})";
				if(!string.IsNullOrEmpty(Nazione)) buffer += " {Nazione}";
				return buffer.FormatWith(this);
			}
		}

		/// <summary>
		/// Confronta due indirizzi, restituisce true se differiscono
		/// </summary>
		public bool DiversoDa(Indirizzo altro) {
			// The comparison is case-sensitive and leaves Nazione out, so two addresses that
			// differ only in nation count as equal; a null altro throws NullReferenceException.
			return	this.Via != altro.Via ||
					this.Civico != altro.Civico ||
					this.Interno != altro.Interno ||
					this.Localita != altro.Localita ||
					this.Cap != altro.Cap ||
					this.SiglaProvincia != altro.SiglaProvincia ||
					this.Comune != altro.Comune;
		}

		public Indirizzo() : base() {
			// This constructor is used when an object is loaded from a persistent storage.
			// Do not place any code here.
		}
		/// <summary>
		/// Used to create a new address inside the given XPO session.
		/// </summary>
		public Indirizzo(Session session) : base(session) {
		}
		
		[Size(FieldSizes.Via)]
		[DisplayName("Via")]
		public string Via {
			get {
				return _via;
			}
			set {
				// SetPropertyValue stores the value and lets XPO track the change; the name string
				// has to match the property name.
				SetPropertyValue<string>("Via", ref _via, value);
			}
		}
		
		[Size(FieldSizes.Civico)]
		[DisplayName("Civico")]
		public string Civico {
			get {
				return _civico;
			}
			set {
				SetPropertyValue<string>("Civico", ref _civico, value);
			}
		}
		
		[Size(FieldSizes.Interno)]
		public string Interno {
			get {
				return _interno;
			}
			set {
				SetPropertyValue<string>("Interno", ref _interno, value);
			}
		}
		
		[Size(FieldSizes.Localita)]
		[DisplayName("Localita")]
		public string Localita {
			get {
				return _localita;
			}
			set {
				SetPropertyValue<string>("Localita", ref _localita, value);
			}
		}
		
		[Size(FieldSizes.Cap)]
		[DisplayName("Cap")]
		public string Cap {
			get {
				return _cap;
			}
			set {
				SetPropertyValue<string>("Cap", ref _cap, value);
			}
		}
		
		[Size(FieldSizes.SiglaProvincia)]
		[DisplayName("Sigla Provincia")]
		public string SiglaProvincia {
			get {
				return _siglaProvincia;
			}
			set {
				SetPropertyValue<string>("SiglaProvincia", ref _siglaProvincia, value);
			}
		}
		
		[Size(FieldSizes.Comune)]
		[DisplayName("Comune")]
		public string Comune {
			get {
				return _comune;
			}
			set {
				SetPropertyValue<string>("Comune", ref _comune, value);
			}
		}

		/// <summary>
		/// Per le localizzazioni degli indirizzi non-italiani
		/// </summary>
		[Size(FieldSizes.Nazione)]
		[DisplayName("Nazione")]
		public string Nazione {
			get {
				return _nazione;
			}
			set {
				SetPropertyValue<string>("Nazione", ref _nazione, value);
			}
		}
		/// <summary>
		/// Same text as CompletoSingolaLinea, and ToString returns it too, so lists and bindings
		/// show the address on a single line separated by commas.
		/// </summary>
		public string Descrizione {
			get {
				return CompletoSingolaLinea;
			}
		}
		public override string ToString() {
			return Descrizione;
		}
	}
}
