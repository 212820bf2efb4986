/*
 * Supplies a deduction year and its condominium for merge templates; the model constructor reaches
 * the condominium through the item's Pratica, while the index constructor defaults the year to the
 * current one.
 */
using System;

namespace TormeRa.Reporting.ModelloDataSources.DetrazioniFiscali
{
	public class AnnoDetrazione : BaseModelloDataSource, IModelloDataSource
	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			new MergeFieldDefinition(parent, "Anno", "Anno");
			Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
		}

		public AnnoDetrazione(int index)
		{
			Condominio = new Condominio(index);
			Anno=DateTime.Today.Year;
		}

		public AnnoDetrazione(TormeRa.Model.DetrazioniFiscali.AnnoDetrazione item)
		{
			Condominio = new Condominio(item.Pratica.Condominio);
			Anno = item.Anno;
		}

		public Condominio Condominio { get; set; }

		public int Anno { get; set; }
	}
}
