/*
 * Wraps an IntestatarioUnitaImmobiliare so print models can expose it as one Complex merge node
 * named Intestatario, which is declared without child fields.
 */
using TormeRa.Model.Gestioni.Intestatari;

namespace TormeRa.Reporting.ModelloDataSources.Intestatari
{
	/// <summary>
	/// Classe che ridefinisce le variabili dell'intestatario della stampa
	/// </summary>
	public class IntestatarioUnitaImmobiliareStampa
	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			new MergeFieldDefinition(parent, "Intestatario", "Campi intestatario", MergeFieldType.Complex);
		}

		public IntestatarioUnitaImmobiliareStampa(IntestatarioUnitaImmobiliare intestatario)
		{
			Intestatario = intestatario;
		}

		public IntestatarioUnitaImmobiliare Intestatario { get; set; }
	}
}
