/*
 * Holds a condominium and a template. On each GeneraDocumenti call it merges the template with the
 * supplied data source and shows the single result as a mergeable document. The document is
 * addressed through merging information built from the condominium. The same instance can be
 * reused with different data sources, and activateLandscape is passed through unchanged.
 */
using TormeRa.Model.Condomini;
using TormeRa.Reporting.MergeHandlers;
using TormeRa.Reporting.ModelloDataSources;
using TormeRa.Reporting.MODELLI;
using TormeRa.Reporting.ReportContainers;

namespace TormeRa.Reporting.DocGen
{
    /// <summary>
    /// Generatore generico di documenti merge su un condominio.
    /// </summary>
    public class GenericDocGen
    {
        private readonly Model.Condomini.Condominio _condominio;
        private readonly byte[]     _documentData;

        public GenericDocGen(Model.Condomini.Condominio condominio, byte[] documentData)
        {
            _condominio   = condominio;
            _documentData = documentData;
        }

        public void GeneraDocumenti(BaseModelloDataSource dataSource, bool activateLandscape = false)
        {
            var documentMerge = ModelliUtils.GeneraDocumento(_documentData, dataSource);
            var destinatario  = new SoggettoMergingInformation(_condominio);
            GenericReportManager.ShowMergableDocument(destinatario, documentMerge, activateLandscape);
        }
    }
}
