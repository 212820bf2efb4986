/*
 * Turns a legal-case counterparty into two text merge fields, Tipo and Descrizione. The
 * constructors fill them from sample data keyed by an index or from one of two model types, and
 * FillMergeFields declares fields whose names match those properties.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Condomini.Pratiche;
using System;

namespace TormeRa.Reporting.ModelloDataSources.PraticheLegali
{
    public class InfoControparte : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Tipo");
            new MergeFieldDefinition(parent, "Descrizione");
        }

        public InfoControparte(int index)
        {
            Tipo = TestData("TIPO", index);
            Descrizione = TestData("DESCRIZIONE", index);
        }

        public InfoControparte(ContropartePratica item)
        {
            Tipo = item.TipoContropartePratica.GetDescrizione();
            Descrizione = item.Descrizione;
        }

        /// <summary>
        /// Censused counterparties keep their text in DescrizioneControparte rather than in
        /// Descrizione.
        /// </summary>
        public InfoControparte(ControparteCensitaPratica item)
        {
            Tipo = item.TipoContropartePratica.GetDescrizione();
            Descrizione = item.DescrizioneControparte;
        }

        public String Tipo { get; set; }

        public String Descrizione { get; set; }
    }
}
