/*
 * Holds the two signature names, Presidente and Segretario, as merge fields. They are filled
 * either with sample values for an index or from an Assemblea.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Assemblee;
using ModelAssemblea = TormeRa.Model.Assemblee;

namespace TormeRa.Reporting.ModelloDataSources.Assemblee
{
	public class FirmaVerbale : BaseModelloDataSource, IModelloDataSource
	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			// Both fields are registered without a display label argument.
			new MergeFieldDefinition(parent, nameof(Presidente));
			new MergeFieldDefinition(parent, nameof(Segretario));
		}

		public FirmaVerbale(int index)
		{
			Presidente = TestData("PRESIDENTE", index);
			Segretario = TestData("SEGRETARIO", index);
		}

		public FirmaVerbale(Assemblea assemblea)
		{
			Presidente = assemblea.Presidente;
			Segretario = assemblea.Segretario;
		}
		public string Presidente { get; set; }
		public string Segretario { get; set; }
	}
}
