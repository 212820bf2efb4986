/*
 * Holds the PDFs meant for one recipient, together with optional unit, condominium, reminder and
 * configuration context. Reports keep their insertion order through an increasing Sort value and
 * are read back ordered by it. Page and document totals are computed from the list, and the
 * delivery flags and data are read from DestinatarioReport.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Reporting.Destinatari;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Reporting.ProcessoStampa;

namespace TormeRa.Reporting.ReportContainers
{
    public class GenericReportContainer
    {
        /// <summary>
        /// Kept in insertion order; callers should use GetReports to get the reports in Sort order.
        /// </summary>
        protected List<PdfReportInstance> _reports;

        public IDestinatarioReport DestinatarioReport { get; protected set; }
        public UnitaImmobiliare UnitaImmobiliare { get; set; }
        public Condominio Condominio { get; set; }
        public Sollecito Sollecito { get; set; }

        public List<IConfigurazioneReport> Configurazioni { get; set; }

        public GenericReportContainer(IDestinatarioReport item)
        {
            DestinatarioReport = item;
            _reports = new List<PdfReportInstance>();
        }

        public GenericReportContainer(IDestinatarioReport item, UnitaImmobiliare unitaImmobiliare = null, Condominio condominio = null, Sollecito sollecito = null)
        {
            _reports = new List<PdfReportInstance>();

            UnitaImmobiliare = unitaImmobiliare;
            Condominio = condominio;
            Sollecito = sollecito;

            DestinatarioReport = item;
        }

        private void ReportsOnCollectionChanged(object s, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (PdfReportInstance item in e.NewItems)
                {
                    item.Sort = GetNewReportSort();
                }
            }
        }

        protected int GetNewReportSort()
        {
            return _reports.MaxOrDefault(x => x.Sort) + 1;
        }

        public void RemoveReport(Guid id)
        {
            // ToList takes a copy of the matches, so removing items does not change the sequence
            // being enumerated. Every instance with this ReportId is removed, which covers all the
            // files a bundle added from a source file, since they share the bundle's ReportId.
            _reports.Where(x => x.ReportId == id).ToList().ForEach(x => { _reports.Remove(x); });
        }

        public void RemoveReportInstance(Guid id)
        {
            // Wrappers of one SharedPdfReportInstance all carry its InstanceId, so this removes
            // every copy of that shared file held in this container.
            _reports.Where(x => x.InstanceId == id).ToList().ForEach(x => { _reports.Remove(x); });
        }

        public void AddReport(PdfReportInstance report)
        {
            lock (_reports)
            {
                _reports.Add(report);
                // The value is computed after the Add, so the new report's own Sort counts toward
                // the maximum. With existing sorts 1 and 2 and a new report at 0, it gets 3; a
                // lone first report at 0 gets 1.
                report.Sort = GetNewReportSort();
            }
        }

        public List<PdfReportInstance> GetReports()
        {
            return _reports.OrderBy(x => x.Sort).ToList();
        }

        /// <summary>
        /// Sums the page counts read when each instance was built; placeholder reports count as 0.
        /// </summary>
        public int GetNumeroPagine() => _reports.Sum(x => x.PageCount);

        public int GetNumeroDocumenti() => _reports.Count;

        public List<string> GetPdfFileNames()
        {
            return GetReports().Select(x => x.FileName).ToList();
        }

        public string Denominazione => DestinatarioReport.Denominazione;

        public bool HasEmail => DestinatarioReport.HasEmail;
        public bool Posta => DestinatarioReport.Posta;
        public bool Email => DestinatarioReport.Email;
        public bool Manuale => DestinatarioReport.Manuale;
        public bool NessunaCorrispondenza => DestinatarioReport.NessunaCorrispondenza;

        public StatoEmail StatoEmail => DestinatarioReport.StatoEmail;

        public string CodiceFiscale => DestinatarioReport.GetFiscalCode();

        public void AggiornaDocumenti(List<OrdinamentoDocumento> nuoveInformazioni)
        {
            foreach (var doc in _reports)
            {
                // Takes Sort and Titolo from the first entry with a matching ReportId. Reports
                // that share a ReportId all receive the same values, and reports with no match
                // keep theirs.
                var newData = nuoveInformazioni.FirstOrDefault(x => x.ReportId == doc.ReportId);

                if(newData != null)
                {
                    doc.Sort = newData.Sort;
                    doc.Titolo = newData.Titolo;
                }

            }
        }
    }
}
