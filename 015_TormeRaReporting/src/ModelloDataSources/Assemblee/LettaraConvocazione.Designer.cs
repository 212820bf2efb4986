using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Condomini;
using ModelAssemblea = TormeRa.Model.Assemblee;

namespace TormeRa.Reporting.ModelloDataSources.Assemblee
{
	public class LettaraConvocazione : CambiaDestinatarioDataSource, IModelloDataSource

	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			new MergeFieldDefinition(parent, nameof(TipoAssemblea), "Tipo Assemblea");
			new MergeFieldDefinition(parent, nameof(DataPreparazione), "Data Preparazione");
			new MergeFieldDefinition(parent, nameof(Codice), "Codice Convocazione (per barcode)");
			new MergeFieldDefinition(parent, nameof(Note));

			TormeRa.Reporting.ModelloDataSources.Condominio.FillMergeFields(new MergeFieldDefinition(parent, nameof(Condominio), "Condominio", MergeFieldType.Complex));
			GiornataConvocazione.FillMergeFields(new MergeFieldDefinition(parent, nameof(PrimaConvocazione), "Prima Convocazione", MergeFieldType.Complex));
			GiornataConvocazione.FillMergeFields(new MergeFieldDefinition(parent, nameof(SecondaConvocazione), "Seconda Convocazione", MergeFieldType.Complex));
			RigaOrdineDelGiorno.FillMergeFields(new MergeFieldDefinition(parent, nameof(OrdineDelGiorno), "Ordine del Giorno", MergeFieldType.Collection));
			DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, nameof(Soggetto), "Soggetto", MergeFieldType.Complex));
			DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, nameof(DestinatarioOriginale), "Destinatario Originale", MergeFieldType.Complex));
			DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, nameof(Convocato), "Convocato", MergeFieldType.Complex));
		}

		public LettaraConvocazione(int index)
		{
			TipoAssemblea = TestData("TIPO ASSEMBLEA", index);
			DataPreparazione = DateTime.Today;
			OggettoConvocazione = TestData("OGGETTO CONVOCAZIONE", index);
			Millesimi = 100M;
			Condominio = new Condominio(index);
			PrimaConvocazione = new GiornataConvocazione(DateTime.Today, "LUOGO PRIMA CONVOCAZIONE", "LUOGO VIRTUALE", "LINK ASSEMBLEA VIRTUALE PRIMA CONVOCAZIONE", "PASSWORD ASSEMBLEA VIRTUALE PRIMA CONVOCAZIONE");
			SecondaConvocazione = new GiornataConvocazione(DateTime.Today.AddDays(1), "LUOGO SECONDA CONVOCAZIONE", "LUOGO VIRTUALE", "LINK ASSEMBLEA VIRTUALE SECONDA CONVOCAZIONE", "PASSWORD ASSEMBLEA VIRTUALE SECONDA CONVOCAZIONE");

			var ordinedelgiorno = new List<RigaOrdineDelGiorno>();
			for (int x = 1; x <= 10; ++x)
			{
				ordinedelgiorno.Add(new RigaOrdineDelGiorno(x, TestData("RIGA ORDINE DEL GIORNO", x)));
			}
			OrdineDelGiorno = ordinedelgiorno.ToArray();

			Codice = "*12345*";
			Note = TestData("NOTE", index);

			Convocato = new DestinatarioComunicazione(index);
			Soggetto = new DestinatarioComunicazione(index);
		}

		public LettaraConvocazione(ConvocazioneSoggetto convocazione)
		{
			TipoAssemblea = convocazione.Assemblea.Tipo == ModelAssemblea.TipoAssemblea.Ordinaria ? "ordinaria" : "straordinaria";
			DataPreparazione = convocazione.Assemblea.DataPreparazione;
			OggettoConvocazione = convocazione.Assemblea.OggettoConvocazione;
			Millesimi = convocazione.Millesimi;
			Codice = $"*{convocazione.CodiceConvocazione}*";

			Condominio = new Condominio(convocazione.Assemblea.Gestione.Condominio);
			PrimaConvocazione = new GiornataConvocazione(
				convocazione.Assemblea.PrimaConvocazioneData,
				convocazione.Assemblea.PrimaConvocazioneSede,
				convocazione.Assemblea.LuogoVirtualePrimaConvocazione,
				convocazione.Assemblea.LinkVirtualePrimaConvocazione,
				convocazione.Assemblea.PasswordAssembleaVirtualePrimaConvocazione
			);
			SecondaConvocazione = new GiornataConvocazione(
				convocazione.Assemblea.SecondaConvocazioneData,
				convocazione.Assemblea.SecondaConvocazioneSede,
				convocazione.Assemblea.LuogoVirtualeSecondaConvocazione,
				convocazione.Assemblea.LinkVirtualeSecondaConvocazione,
				convocazione.Assemblea.PasswordAssembleaVirtualeSecondaConvocazione
			);

			OrdineDelGiorno = RigaOrdineDelGiorno.GetRighe(convocazione.Assemblea.RigheOrdineDelGiorno.ToList());

			Soggetto = new DestinatarioComunicazione(convocazione.Soggetto);
			Convocato = new DestinatarioComunicazione(convocazione.Soggetto);
			Note = convocazione.Assemblea.Note;
		}
		public DateTime DataPreparazione { get; set; }
		public string TipoAssemblea { get; set; }
		public string OggettoConvocazione { get; set; }
		public string Codice { get; set; }
		public decimal Millesimi { get; set; }
		public Condominio Condominio { get; set; }
		public DestinatarioComunicazione Convocato { get; set; }
		public GiornataConvocazione PrimaConvocazione { get; set; }
		public GiornataConvocazione SecondaConvocazione { get; set; }

		public RigaOrdineDelGiorno[] OrdineDelGiorno { get; set; }
		public string Note { get; set; }
	}
}
