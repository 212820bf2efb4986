/*
 * Builds the merge data for an assembly document that reports one sitting next to the other.
 * FillMergeFields declares the fields, one per property, under a parent definition. Either
 * constructor then fills those properties: one with sample values for an index, the other from an
 * Assemblea for the chosen sitting, pairing each of its dates and places with the other sitting's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Assemblee;
using ModelAssemblea = TormeRa.Model.Assemblee;

namespace TormeRa.Reporting.ModelloDataSources.Assemblee
{
	public class AperturaChiusuraVerbale : BaseModelloDataSource, IModelloDataSource
	{
		/// <summary>
		/// Field names come from nameof, so renaming a property renames its merge field. Condominio
		/// and OrdineDelGiorno register their children through their own FillMergeFields, nested as
		/// a complex and a collection field.
		/// </summary>
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			CreateDateMergeField(parent, nameof(Data), "Data");
			CreateDateMergeField(parent, nameof(DataAltraConvocazione), "Data altra convocazione");
			new MergeFieldDefinition(parent, nameof(TipoSvolgimento), "Tipo Svolgimento");
			new MergeFieldDefinition(parent, nameof(TipoAssemblea), "Tipo Assemblea");
			new MergeFieldDefinition(parent, nameof(LuogoSvolgimento), "Luogo Svolgimento");
			new MergeFieldDefinition(parent, nameof(LuogoSvolgimentoAltraConvocazione), "Luogo Svolgimento Altra Convocazione");
			TormeRa.Reporting.ModelloDataSources.Condominio.FillMergeFields(new MergeFieldDefinition(parent, nameof(Condominio), "Condominio", MergeFieldType.Complex));
			RigaOrdineDelGiorno.FillMergeFields(new MergeFieldDefinition(parent, nameof(OrdineDelGiorno), "Ordine del Giorno", MergeFieldType.Collection));
			new MergeFieldDefinition(parent, nameof(LuogoVirtuale), "Luogo virtuale");
			new MergeFieldDefinition(parent, nameof(LinkAssembleaVirtuale), "Link assemblea virtuale");
		}

		/// <summary>
		/// In this sample instance, DataAltraConvocazione falls 15 days before Data and the agenda
		/// gets ten rows numbered 1 to 10. LuogoVirtuale and LinkAssembleaVirtuale stay null.
		/// </summary>
		public AperturaChiusuraVerbale(int index)
		{
			Data = DateTime.Today;
			DataAltraConvocazione = DateTime.Today.AddDays(-15);
			Condominio = new Condominio(index);
			TipoSvolgimento = TestData("TIPO SVOLGIMENTO", index);
			TipoAssemblea = TestData("ORDINARIA", index);
			LuogoSvolgimento = TestData("LUOGO SVOLGIMENTO", index);
			LuogoSvolgimentoAltraConvocazione = TestData("LUOGO SVOLGIMENTO ALTRA CONVOCAZIONE", index);

			var ordinedelgiorno = new List<RigaOrdineDelGiorno>();
			for (int x = 1; x <= 10; ++x)
			{
				ordinedelgiorno.Add(new RigaOrdineDelGiorno(x, TestData("RIGA ORDINE DEL GIORNO", x)));
			}
			OrdineDelGiorno = ordinedelgiorno.ToArray();
		}

		/// <summary>
		/// Values for the given sitting go to the plain properties, and those of the opposite
		/// sitting go to the AltraConvocazione ones. For SecondaConvocazione, Data is the second
		/// sitting's date and DataAltraConvocazione is the first's.
		/// </summary>
		public AperturaChiusuraVerbale(Assemblea assemblea, TipoSvolgimento tipoSvolgimento)
		{
			Data = assemblea.GetDataSvolgimento(tipoSvolgimento);
			// Any value other than PrimaConvocazione counts as the second sitting here, so the
			// other sitting is then always PrimaConvocazione.
			DataAltraConvocazione = assemblea.GetDataSvolgimento(tipoSvolgimento == ModelAssemblea.TipoSvolgimento.PrimaConvocazione ? ModelAssemblea.TipoSvolgimento.SecondaConvocazione : ModelAssemblea.TipoSvolgimento.PrimaConvocazione);
			LuogoSvolgimento = assemblea.GetLuogoSvolgimento(tipoSvolgimento);
			LuogoSvolgimentoAltraConvocazione = assemblea.GetLuogoSvolgimento(tipoSvolgimento == ModelAssemblea.TipoSvolgimento.PrimaConvocazione ? ModelAssemblea.TipoSvolgimento.SecondaConvocazione : ModelAssemblea.TipoSvolgimento.PrimaConvocazione);
			TipoSvolgimento = tipoSvolgimento == ModelAssemblea.TipoSvolgimento.PrimaConvocazione ? "prima convocazione" : "seconda convocazione";
			// Only Ordinaria maps to "ordinaria"; every other type becomes "straordinaria".
			TipoAssemblea = assemblea.Tipo == ModelAssemblea.TipoAssemblea.Ordinaria ? "ordinaria" : "straordinaria";

			Condominio = new Condominio(assemblea.Gestione.Condominio);
			OrdineDelGiorno = RigaOrdineDelGiorno.GetRighe(assemblea.RigheOrdineDelGiorno.ToList());

			LuogoVirtuale = tipoSvolgimento == ModelAssemblea.TipoSvolgimento.PrimaConvocazione ? assemblea.LuogoVirtualePrimaConvocazione: assemblea.LuogoVirtualeSecondaConvocazione;
			LinkAssembleaVirtuale = tipoSvolgimento == ModelAssemblea.TipoSvolgimento.PrimaConvocazione ? assemblea.LinkVirtualePrimaConvocazione : assemblea.LinkVirtualeSecondaConvocazione;
		}

		public DateTime Data { get; set; }
		public DateTime DataAltraConvocazione { get; set; }
		public string TipoSvolgimento { get; set; }
		public string TipoAssemblea { get; set; }
		public string LuogoSvolgimento { get; set; }
		public string LuogoSvolgimentoAltraConvocazione { get; set; }
		public Condominio Condominio { get; set; }
		public RigaOrdineDelGiorno[] OrdineDelGiorno { get; set; }
		public string LuogoVirtuale { get; set; }
		public string LinkAssembleaVirtuale { get; set; }
	}
}
