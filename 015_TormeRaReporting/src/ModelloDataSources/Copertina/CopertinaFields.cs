/*
 * Supplies cover-page merge data: a title and notes, both starting empty, plus a nested Condominio
 * built either from an index or from a model condominium, while FillMergeFields declares the
 * matching field tree.
 */
namespace TormeRa.Reporting.ModelloDataSources.Copertina
{
	public class CopertinaFields : BaseModelloDataSource, IModelloDataSource
	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			new MergeFieldDefinition(parent, "Titolo", "Titolo copertina");
			new MergeFieldDefinition(parent, "Note", "Note copertina");
			// Marked Complex so the condominium's own fields nest under this node.
			Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
		}

		public CopertinaFields(int index)
		{
			Condominio = new Condominio(index);
			Titolo = string.Empty;
			Note = string.Empty;
		}

		public CopertinaFields(TormeRa.Model.Condomini.Condominio condominio)
		{
			Condominio = new Condominio(condominio);
			Titolo = string.Empty;
			Note = string.Empty;
		}

		public Condominio Condominio { get; set; }
		public string Titolo { get; set; }
		public string Note { get; set;}
	}
}
