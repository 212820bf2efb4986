/*
 * Turns a contact entry into the Tipo, Riferimento and Note fields of a template row, or fills
 * those fields with sample text for a given index.
 */
using System;
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Reporting.ModelloDataSources.Generici
{
	public class InfoContatto : BaseModelloDataSource
	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			new MergeFieldDefinition(parent, "Tipo");
			new MergeFieldDefinition(parent, "Riferimento");
			new MergeFieldDefinition(parent, "Note");
		}
		
		public InfoContatto(Int32 index)
		{
			Tipo = TestData("TIPO", index);
			Riferimento = TestData("RIFERIMENTO", index);
			Note = TestData("NOTE", index);
		}

		public InfoContatto(Contatto contatto)
		{
			Tipo = contatto.Tipologia.GetDescrizioneBreve();
			Riferimento = contatto.Riferimento;
			// A null or empty note stays null, so no empty brackets are printed. Any other note is
			// wrapped in brackets, e.g. abc becomes (abc).
			Note = String.IsNullOrEmpty(contatto.Note) ? null : String.Format("({0})", contatto.Note);
		}
		public String Tipo { get; set; }
		public String Riferimento { get; set; }
		public String Note { get; set; }
	}
}
