/*
 * Presents an accounting period to templates as a description plus start and end dates, taken from
 * sample data or from a model period.
 */
using System;

namespace TormeRa.Reporting.ModelloDataSources
{
    /// <summary>An accounting period (gestione) as templates see it.</summary>
    public class Gestione : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, nameof(Descrizione));
            CreateDateMergeField(parent, nameof(DataInizio), "Data Inizio");
            CreateDateMergeField(parent, nameof(DataFine), "Data Fine");
        }

        public Gestione(int index)
        {
            Descrizione = TestData("GESTIONE", index);
            // Sample periods always span the current calendar year, from 1 January to 31 December.
            DataInizio = new DateTime(DateTime.Today.Year, 1, 1);
            DataFine = new DateTime(DateTime.Today.Year, 12, 31);
        }

        public Gestione(Model.Gestioni.Gestione item)
        {
            // With a null model, both dates stay at DateTime.MinValue and Descrizione stays null.
            if (item == null) return;
            Descrizione = item.Descrizione;
            DataInizio = item.Inizio;
            DataFine = item.Fine;
        }

        public string Descrizione { get; set; }
        public DateTime DataInizio { get; set; }
        public DateTime DataFine { get; set; }
    }
}
