/*
 * Builds report data for a censused counterparty by pairing its type text with a nested
 * DestinatarioComunicazione. FillMergeFields hands the Controparte sub-fields to that class, and
 * each constructor fills the matching properties from sample data or from a
 * ControparteCensitaPratica.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Condomini.Pratiche;
using System;

namespace TormeRa.Reporting.ModelloDataSources.PraticheLegali
{
    public class InfoControparteCensita : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Tipo");
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Controparte"));
        }

        public InfoControparteCensita(int index)
        {
            Tipo = TestData("TIPO", index);
            Controparte = new DestinatarioComunicazione(index);
        }

        public InfoControparteCensita(ControparteCensitaPratica item)
        {
            Tipo = item.TipoContropartePratica.GetDescrizione();
            // Only the Soggetto type reads item.Soggetto; every other type reads item.Fornitore.
            if (item.TipoContropartePratica == TipoContropartePratica.Soggetto)
                Controparte = new DestinatarioComunicazione(item.Soggetto);
            else
                Controparte = new DestinatarioComunicazione(item.Fornitore);
        }

        public String Tipo { get; set; }

        public DestinatarioComunicazione Controparte { get; set; }
    }
}
