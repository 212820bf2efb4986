/*
 * Exposes an insurance policy to templates. It provides the insurer and the agency as recipient
 * groups, the policy's number, description, expiry, premium, notice months and status, and a
 * collection of coverage limits. The model type has the same name as this class, so the mapping
 * constructor writes it with its full namespace. MassimalePolizza supplies both the field list and
 * the rows for Massimali.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using System;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.Polizze
{
	public class PolizzaAssicurativa : BaseModelloDataSource, IModelloDataSource
	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Compagnia", "Compagnia",
				MergeFieldType.Complex));
			DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Agenzia", "Agenzia",
				MergeFieldType.Complex));
			new MergeFieldDefinition(parent, "NumeroPolizza", "Nr. Polizza");
			new MergeFieldDefinition(parent, "Descrizione", "Descrizione");
			CreateDateMergeField(parent, "Scadenza", "Scadenza");
			var f = new MergeFieldDefinition(parent, "Premio", "Premio");
			// Three-section format. Positive amounts get a euro sign and two decimals, and the
			// third section renders zero as a dash. The middle section is empty, so negatives fall
			// back to the first section's pattern.
			f.FormatExpression = "€ #,##0.00;;-";
			new MergeFieldDefinition(parent, "MesiDisdetta", "Mesi Disdetta");
			new MergeFieldDefinition(parent, "Stato", "Stato");

			MassimalePolizza.FillMergeFields(new MergeFieldDefinition(parent, "Massimali", "Massimali",
				MergeFieldType.Collection));
		}

		/// <summary>
		/// Sample policy: the premium is 1000 plus 200 per index and the notice months are the
		/// index plus 3, so i = 2 gives 1400 and 5.
		/// </summary>
		public PolizzaAssicurativa(Int32 i)
		{
			Compagnia = new DestinatarioComunicazione(i);
			Agenzia = new DestinatarioComunicazione(i);
			NumeroPolizza = TestData("NrPolizza", i);
			Descrizione = TestData("Descrizione", i);
			Scadenza = DateTime.Today;
			Premio = 1000 + i * 200;
			MesiDisdetta = i + 3;
			Stato = StatoPolizzaAssicurativa.InCorso.ToString();
			Massimali = GetTestData<MassimalePolizza>();
		}

		public PolizzaAssicurativa(Model.Condomini.PolizzaAssicurativa item)
		{
			// With no policy, only the two recipient groups are created, both from null. Every
			// other property keeps its default, so Massimali stays null, Premio is 0 and Scadenza
			// is DateTime.MinValue.
			if (item == null)
			{
				Compagnia = new DestinatarioComunicazione(null);
				Agenzia = new DestinatarioComunicazione(null);
				return;
			}
			Compagnia = new DestinatarioComunicazione(item.CompagniaAssicurativa);
			Agenzia = new DestinatarioComunicazione(item.Agenzia);
			NumeroPolizza = item.NumeroPolizza;
			Descrizione = item.Descrizione;
			Scadenza = item.Scadenza;
			Premio = item.Premio;
			MesiDisdetta = item.MesiDisdetta;
			// Stato uses the enum's name via ToString, such as InCorso, not a description text.
			Stato = item.StatoPolizzaAssicurativa.ToString();
			// Limits keep the order of the source collection; no sorting is applied.
			Massimali = item.Massimali.Select(x => new MassimalePolizza(x)).ToList();
		}

		public DestinatarioComunicazione Compagnia { get; set; }
		public DestinatarioComunicazione Agenzia { get; set; }
		public String NumeroPolizza { get; set; }
		public String Descrizione { get; set; }
		public DateTime Scadenza { get; set; }
		public Decimal Premio { get; set; }
		public Int32 MesiDisdetta { get; set; }
		public String Stato { get; set; }
		public System.Collections.Generic.List<MassimalePolizza> Massimali { get; set; }
	}

	public class MassimalePolizza : BaseModelloDataSource
	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			new MergeFieldDefinition(parent, "Tipologia");
			var val = new MergeFieldDefinition(parent, "Valore");
			// Value and deductible use the same three-section format as Premio, so a zero limit or
			// deductible prints as a dash.
			val.FormatExpression = "€ #,##0.00;;-";
			var fra = new MergeFieldDefinition(parent, "Franchigia");
			fra.FormatExpression = "€ #,##0.00;;-";
		}
		public MassimalePolizza(Int32 index)
		{
			Tipologia = TestData("Tipologia", index);
			Valore = 2500;
			Franchigia = 500;
		}
		public MassimalePolizza(MassimalePolizzaAssicurativa item)
		{
			Tipologia = item.Tipologia;
			Valore = item.Valore;
			Franchigia = item.Franchigia;
		}
		public String Tipologia { get; set; }
		public Decimal Valore { get; set; }
		public Decimal Franchigia { get; set; }
	}
}
