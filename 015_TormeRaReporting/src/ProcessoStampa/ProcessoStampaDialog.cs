/*
 * Shows a window that gathers the per-recipient report containers of a GenericReportBundle, lists
 * them in a check-mark grid, and prints documents, address labels and recipient lists from the
 * ticked rows. The constructor loads the owning Condominio or StudioAmministratori into one
 * UnitOfWork and moves every container's recipient into that same unit. It then sorts the
 * containers into print order and binds the bundle's own list to the grid. AddBundle and
 * AddBundles later merge more bundles into that bound list by recipient Id, then refresh the grid,
 * reload the focused recipient and tick every row. The window title is computed from the start
 * time, owner name, print title and container count, so Text is set again whenever any of these
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TormeRa.Authorization;
using TormeRa.Common.Enums;
using TormeRa.Components;
using TormeRa.ConfigModel;
using TormeRa.Controls;
using TormeRa.DocumentStorageModel;
using TormeRa.Extensions;
using TormeRa.Forms;
using TormeRa.Forms.Input;
using TormeRa.Model;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Studi;
using TormeRa.PdfGenerators;
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.MODELLI;
using TormeRa.Reporting.ModelloDataSources.DistintaAnagrafica;
using TormeRa.Reporting.ModelloDataSources;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Reporting.Stampe.Etichette;
using TormeRa.Services;
using TormeRa.Utils;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Windows.Forms.VisualStyles;
using DevExpress.Data;
using MoreLinq;
using TormeRa.Common;
using Condominio = TormeRa.Model.Condomini.Condominio;
using StudioAmministratori = TormeRa.Model.Studi.StudioAmministratori;
using UnitaImmobiliare = TormeRa.Model.Condomini.UnitaImmobiliare;

namespace TormeRa.Reporting.ProcessoStampa
{
    public partial class ProcessoStampaDialog : Forms.ObservableForm
    {
        private DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo downHitInfo = null;

        /// <summary>
        /// The single unit of work that owns the owner object, every recipient and every reloaded
        /// unit; the constructor creates one when the caller passes none.
        /// </summary>
        DevExpress.Xpo.UnitOfWork _uow;
        /// <summary>
        /// Gives each dialog its own identity, so two open dialogs build two different temporary
        /// PDF paths from it.
        /// </summary>
        Guid _myGuid = Guid.NewGuid();
        string _myTempFile = string.Empty;
        private GridCheckMarksSelection _selection;
        /// <summary>
        /// One-shot flag, set at the end of the constructor and cleared by the first caption change
        /// of the recipients panel.
        /// </summary>
        private bool loadDesignerDpDestinatari = false;

        #region Proprietà

        public DateTime InizioStampa { get; set; }
        public bool AggiungiNumerazioneEsportazione { get; set; }
        public string SottocartellaEsportazione { get; set; }

        private string _titoloStampa = string.Empty;
        public string TitoloStampa
        {
            get => _titoloStampa;
            set => SetProperty(ref _titoloStampa, value);
        }

        /// <summary>
        /// Computed on every read and not stored, so the count part follows containers added later.
        /// For example, a 9:05 start, print title "Estratto conto" and 12 containers give "9:05
        /// &lt;owner name&gt; \ Estratto conto (12)". "H:mm" writes no leading zero on the hour.
        /// </summary>
        public string TitoloProcessoStampa
        {
            get
            {
                switch (_bundle.BundleType)
                {
                    case GenericReportBundleType.Condominio:
                        return $"{InizioStampa:H:mm} {_boCondominio.Denominazione} \\ {TitoloStampa} ({_bundle.ReportContainers.Count})";

                    case GenericReportBundleType.Studio:
                        return $"{InizioStampa:H:mm} {_boStudio.Denominazione} \\ {TitoloStampa} ({_bundle.ReportContainers.Count})";

                    // Any bundle type other than Condominio or Studio gets this fixed placeholder
                    // title.
                    default:
                        return "NESSUN TITOLO";
                }
            }
        }
        #endregion

        /// <summary>
        /// Exposes the bundle's identity, so other code can tell which owner and which kind of
        /// bundle this dialog serves.
        /// </summary>
        public GenericReportBundleType BundleType { get { return _bundle.BundleType; } }
        public Guid BundleObjectId { get { return _bundle.BundleObjectId; } }

        /// <summary>
        /// The bundle's ReportContainers list is the grid's data source itself, so code that
        /// changes it must call RefreshDataSource before the grid shows the change.
        /// </summary>
        readonly GenericReportBundle _bundle;
        /// <summary>
        /// For Studio bundles this stays null; for Condominio bundles both this and _boStudio are
        /// set.
        /// </summary>
        Condominio _boCondominio;
        StudioAmministratori _boStudio;
        private GenericReportContainer _currentReportContainer;
        private PdfReportInstance _currentReportInstance;

        #region Controlli

        private DevExpress.XtraBars.Docking.DockManager dm;
        private DevExpress.XtraBars.Ribbon.RibbonControl rc;
        private DevExpress.XtraBars.BarButtonItem bbChiudi;
        private DevExpress.XtraBars.BarButtonItem bbImpostaTitolo;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpgMain;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rgFile;
        private DevExpress.XtraBars.BarButtonItem bbSelTutti;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem bbSelPosta;
        private DevExpress.XtraBars.BarButtonItem bbSelEmail;
        private DevExpress.XtraBars.BarButtonItem bbSelManuale;
        private DevExpress.XtraBars.BarButtonItem bbStampa;
        private DevExpress.XtraBars.BarButtonItem bbInviaEmail;
        private DevExpress.XtraBars.BarButtonItem bbPostalizzazione;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rgSelezione;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rgOperazioni;
        private DevExpress.XtraBars.BarSubItem bbEsporta;
        private DevExpress.XtraBars.BarButtonItem bbEsportaSingolo;
        private DevExpress.XtraBars.BarButtonItem bbEsportaMultiplo;
        private DevExpress.XtraBars.BarEditItem beSottocartellaEsportazione;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.BarCheckItem bbAggiungiNumerazioneFileEsportazione;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit3;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private DevExpress.XtraBars.BarButtonItem bbStampaEtichette;
        private DevExpress.XtraBars.BarButtonItem bbStampaDistinta;
        private DevExpress.XtraBars.BarSubItem bbUtilita;
        private DevExpress.XtraBars.BarButtonItem bbRimuoviDestinatari;
        private DevExpress.XtraBars.Docking.DockPanel dpDestinatari;
        private DevExpress.XtraBars.Docking.ControlContainer controlContainer1;
        private DevExpress.XtraBars.Docking.DockPanel docReports;
        private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
        private DevExpress.XtraGrid.GridControl gridDocumenti;
        private DevExpress.XtraGrid.Views.Grid.GridView gvDocumenti;
        private DevExpress.XtraGrid.Columns.GridColumn colDocumentiSort;
        private DevExpress.XtraGrid.Columns.GridColumn colDocumentiTitolo;
        private DevExpress.XtraBars.Alerter.AlertControl alert;
        private CommonPdfViewer viewer;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgPostalizzazione;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraBars.BarButtonItem bbPostalizzazioneGenerica;
        private DevExpress.XtraBars.BarButtonItem bbPostalizzazioneDocumentiPostali;
        private DevExpress.XtraBars.BarButtonItem bbRimuoivStampe;
        private DevExpress.XtraBars.BarButtonItem bbAggiungiDocumento;
        private DevExpress.XtraBars.BarSubItem bbComunicazioni;
        private DevExpress.XtraBars.BarButtonItem bbComunicazionePersonale;
        private DevExpress.XtraBars.BarButtonItem bbComunicazioneGenerica;
        private DevExpress.XtraGrid.GridControl gridReportContainers;
        private DevExpress.XtraGrid.Views.Grid.GridView gvReportContainers;
        private DevExpress.XtraGrid.Columns.GridColumn colSoggetto;
        private DevExpress.XtraGrid.Columns.GridColumn colPosta;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkInvio;
        private DevExpress.XtraGrid.Columns.GridColumn colEmail;
        private DevExpress.XtraGrid.Columns.GridColumn colManuale;
        private DevExpress.XtraGrid.Columns.GridColumn colNessuna;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkDestinatarioAggiuntivo;
        private DevExpress.XtraBars.BarButtonItem bbSchedaSoggetto;
        private DevExpress.XtraGrid.Columns.GridColumn colStatoEmail;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox icbeStatoEmail;
        private DevExpress.XtraBars.BarButtonItem bbSelConPec;
        private DevExpress.XtraBars.BarSubItem bbSelezioniRapide;
        private DevExpress.XtraBars.BarButtonItem bbSelSenzaMail;
        private DevExpress.XtraBars.BarButtonItem bbSelConEmail;
        private DevExpress.XtraBars.BarButtonItem bbSelSenzaPec;
        private DevExpress.XtraBars.BarButtonItem bbRiordinaStampe;
        private DevExpress.XtraBars.BarSubItem bbAggiungiDocumentoMenu;
        private DevExpress.XtraBars.BarButtonItem bbAggiungiDaArchivioDocumenti;
        private DevExpress.XtraBars.BarButtonItem bbArchiviaDocumenti;
        private DevExpress.XtraBars.BarSubItem bbGestioneProcesso;
        private DevExpress.XtraBars.BarButtonItem bbMemorizzaProcesso;
        private DevExpress.XtraBars.BarButtonItem bbRipristinaProcessoStampa;
        private DevExpress.XtraBars.BarButtonItem bbSelConEmailQualunque;
        private GenericLayoutManager layoutManager;
        private DevExpress.XtraBars.BarButtonItem bbSelResidenti;
        private DevExpress.XtraBars.BarButtonItem bbSelNonResidenti;
        private DevExpress.XtraGrid.Columns.GridColumn colResidente;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkResidente;
        private DevExpress.XtraBars.BarSubItem bbCorpiERaggruppamenti;
        private DevExpress.XtraBars.BarButtonItem bbResetLayout;
        private DevExpress.XtraBars.BarButtonItem bbPrintMerge;
        private DevExpress.XtraGrid.Columns.GridColumn colUnitaImmobiliare;
        private DevExpress.XtraGrid.Columns.GridColumn colSubalterno;
        private DevExpress.XtraGrid.Columns.GridColumn colInterno;
        private DevExpress.XtraBars.BarSubItem bsiAggiungiFile;
        private DevExpress.XtraBars.BarButtonItem bbiAggiungiFileDaFile;

        #endregion

        /// <summary>
        /// Makes the dialog's string form match its window title.
        /// </summary>
        public override string ToString()
        {
            return TitoloProcessoStampa;
        }

        /// <summary>
        /// Order matters: the controls must exist before the columns, editors and selection are set
        /// up, and the owner objects must be loaded before the first title is computed, because
        /// TitoloProcessoStampa reads them.
        /// </summary>
        internal ProcessoStampaDialog(GenericReportBundle bundle, DevExpress.Xpo.UnitOfWork uow = null, ConfigurazioneProcessoStampa configurazione = ConfigurazioneProcessoStampa.Nessuna)
        {
            InitializeComponent();

            _bundle = bundle;

            #region Uow, BO CondData/Studio

            _uow = uow ?? new DevExpress.Xpo.UnitOfWork();

            switch (_bundle.BundleType)
            {
                case GenericReportBundleType.Condominio:
                    // For a Condominio bundle the studio is taken from the loaded condominium
                    // rather than looked up on its own. For any other bundle type both owner
                    // fields stay null.
                    _boCondominio = _uow.GetObjectByKey<Condominio>(bundle.BundleObjectId);
                    _boStudio = _boCondominio.Studio;
                    break;

                case GenericReportBundleType.Studio:
                    _boCondominio = null;
                    _boStudio = _uow.GetObjectByKey<StudioAmministratori>(bundle.BundleObjectId);
                    break;
            }

            #endregion

            _myTempFile = FileUtils.GetFullPathTempFile($"{_myGuid}.pdf");
            _bundle.ReportContainers.ForEach(x =>
            {
                // Moves each recipient into this dialog's unit of work, so all objects later used
                // together belong to one session.
                x.DestinatarioReport.MoveToUow(_uow);

                // A unit is reloaded by Id only when it has a non-empty Id; a unit with an empty
                // Id is kept as it is.
                if (x.UnitaImmobiliare != null && x.UnitaImmobiliare.Id != Guid.Empty)
                    x.UnitaImmobiliare = _uow.GetObjectByKey<UnitaImmobiliare>(x.UnitaImmobiliare.Id);
            });

            // Containers with no unit, or no print order on the unit, sort last through
            // int.MaxValue, and ties sort by unit code. Orders 2, none and 1 end up as 1, 2, none.
            var listaOrdinata = bundle.ReportContainers?
                .OrderBy(rc => rc.UnitaImmobiliare?.OrdinamentoCorpoStampa ?? int.MaxValue)
                .ThenBy(rc => rc.UnitaImmobiliare?.Codice)
                .ToList();

            if (bundle.ReportContainers != null && bundle.ReportContainers.Count > 0)
            {
                // ToList has already copied the sorted order, so clearing the list does not empty
                // listaOrdinata. Refilling the same list object keeps the bundle and the grid
                // pointing at it while taking the new order.
                bundle.ReportContainers.RemoveRange(0, bundle.ReportContainers.Count());
                bundle.ReportContainers.AddRange(listaOrdinata);
            }

            InizioStampa = DateTime.Now;
            // Shows each StatoEmail value in the email-status column as the image at that value's
            // index.
            icbeStatoEmail.SmallImages = ImageLists16.StatoEmailSoggetto;
            icbeStatoEmail.AddEnumExtension(typeof(TormeRa.Model.Anagrafiche.StatoEmail), valueAsImageIndex: true);

            // Export defaults: file numbering on and no subfolder.
            AggiungiNumerazioneEsportazione = true;
            SottocartellaEsportazione = string.Empty;

            // The stored title "Estrattoconto" is shown with a space; every other title is used
            // unchanged.
            if (bundle.Titolo == "Estrattoconto")
                TitoloStampa = "Estratto conto";
            else
                TitoloStampa = bundle.Titolo;

            Text = TitoloProcessoStampa;
            // Only StampaUnitaImmobiliare shows the unit, subalterno and interno columns; every
            // other configuration, Nessuna included, hides them.
            if (configurazione != ConfigurazioneProcessoStampa.Nessuna)
            {
                if (configurazione == ConfigurazioneProcessoStampa.StampaUnitaImmobiliare)
                {
                    colUnitaImmobiliare.Visible = true;
                    colSubalterno.Visible = true;
                    colInterno.Visible = true;
                }
                else
                {
                    colUnitaImmobiliare.Visible = false;
                    colSubalterno.Visible = false;
                    colInterno.Visible = false;
                }
            }
            else
            {
                colUnitaImmobiliare.Visible = false;
                colSubalterno.Visible = false;
                colInterno.Visible = false;
            }

            gridReportContainers.DataSource = bundle.ReportContainers;

            _selection = new GridCheckMarksSelection(gvReportContainers);
            // Every change of ticked rows rewrites the recipients panel caption with the new
            // count.
            _selection.SelectionChanged += (s, e) =>
            {
                AggiornaEtichettaDestinatari();
            };

            // This permission result must be set before AbilitaFunzionalita, which ANDs it with
            // the bundle conditions. Swapping the two calls would let the permission check
            // overwrite the bundle rule.
            bbArchiviaDocumenti.Enabled = SuiteApp.Auth.Check(SuiteClaim.Documenti, ClaimLevel.Amministrazione);

            AbilitaFunzionalita();

            AggiungiMenucorpiERaggruppamenti();

            // Both events run Attiva, so the title is refreshed and the window comes forward when
            // it first appears and each time it gets focus.
            Activated += (s, e) => Attiva();
            Shown += (s, e) => Attiva();

            loadDesignerDpDestinatari = true;

        }

        /// <summary>
        /// Builds the quick-selection submenu for the condominium's buildings. It adds one item per
        /// distinct non-blank group, in sorted order, followed by one item per building, sorted by
        /// code. The submenu is hidden for studio bundles and for condominiums without buildings.
        /// </summary>
        private void AggiungiMenucorpiERaggruppamenti()
        {
            if (_boCondominio == null || _boCondominio.Corpi.Count == 0)
            {
                bbCorpiERaggruppamenti.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                return;
            }

            bool almenoUna = false;

            // Distinct comes before ordering, so a group shared by several buildings yields one
            // menu item; null or blank groups are skipped below.
            foreach (var gruppo in _boCondominio.Corpi.Select(x => x.Gruppo).Distinct().ToList().OrderBy(x => x))
            {
                if (!string.IsNullOrWhiteSpace(gruppo))
                {
                    var barButton = new DevExpress.XtraBars.BarButtonItem
                    {
                        Caption = "GRUPPO: " + gruppo
                    };
                    barButton.ItemClick += (s, e) =>
                    {
                        // Each loop pass captures its own gruppo, so every button ticks the
                        // recipients of its own group only.
                        _selection.SelectBy<GenericReportContainer>(x => x.DestinatarioReport.InRaggruppamentoCorpo(gruppo));
                    };
                    bbCorpiERaggruppamenti.AddItem(barButton);

                    almenoUna = true;
                }
            }

            foreach (var corpo in _boCondominio.Corpi.OrderBy(x => x.Codice))
            {
                var barButton = new DevExpress.XtraBars.BarButtonItem
                {
                    Caption = "CORPO: " + corpo.Codice
                };
                barButton.ItemClick += (s, e) =>
                {
                    // Ticks the rows whose recipient belongs to this building's code, captured per
                    // iteration like the group buttons above.
                    _selection.SelectBy<GenericReportContainer>(x => x.DestinatarioReport.InCorpo(corpo.Codice));
                };
                bbCorpiERaggruppamenti.AddItem(barButton);

                almenoUna = true;
            }

            if (!almenoUna)
            {
                bbCorpiERaggruppamenti.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// The archive button keeps its permission result only when the bundle belongs to a
        /// condominium or at least one container has a Condominio. Resident filters and adding from
        /// the document archive are enabled only for condominium bundles.
        /// </summary>
        private void AbilitaFunzionalita()
        {
            var isCondominio = _bundle.BundleType == GenericReportBundleType.Condominio;
            bbArchiviaDocumenti.Enabled = bbArchiviaDocumenti.Enabled && (isCondominio || _bundle.ReportContainers.Any(x => x.Condominio != null));
            bbSelResidenti.Enabled = isCondominio;
            bbSelNonResidenti.Enabled = isCondominio;
            bbAggiungiDaArchivioDocumenti.Enabled = isCondominio;

        }

        private void AggiornaEtichettaDestinatari()
        {
            // With three ticked rows the panel caption reads "Destinatari [3 sel.]".
            dpDestinatari.Text = string.Format("Destinatari [{0} sel.]", _selection.SelectedCount);
        }

        #region Eventi Page

        /// <summary>
        /// Setting the caption here raises TextChanged again. The flag is cleared before the call,
        /// so that second event does nothing and no loop occurs.
        /// </summary>
        private void DpDestinatari_TextChanged(object sender, EventArgs e)
        {
            if (loadDesignerDpDestinatari)
            {
                loadDesignerDpDestinatari = false;
                AggiornaEtichettaDestinatari();
            }

        }

        /// <summary>
        /// Switching TopMost on and then off lifts the window above other windows without keeping
        /// it pinned on top, before it takes focus.
        /// </summary>
        public void Attiva()
        {
            Text = TitoloProcessoStampa;

            TopMost = true;
            TopMost = false;
            BringToFront();
            Focus();
        }

        #endregion

        #region Gestione Allegati

        /// <summary>
        /// A recipient is found by DestinatarioReport.Id. An unknown recipient is moved into this
        /// unit of work and added at the end, without the constructor's sort. A known recipient
        /// gets the new reports added to its existing container unless stampaMAV is set, in which
        /// case the incoming container is dropped.
        /// </summary>
        internal void AddBundle(GenericReportBundle bundle, bool attiva = true, bool stampaMAV= false)
        {
            //Permetto di aggiungere i contenitori che non sono ancora presenti e di riempire le stampe nel mio processo di stampa nel caso in cui stampo il MAV durante la stampa del riparto
            foreach (var reportContainer in bundle.ReportContainers)
            {
                var reportContainerLoaded = _bundle.ReportContainers.FirstOrDefault(x => x.DestinatarioReport.Id == reportContainer.DestinatarioReport.Id);

                if (reportContainerLoaded == null)
                {
                    reportContainer.DestinatarioReport.MoveToUow(_uow);
                    _bundle.ReportContainers.Add(reportContainer);
                }
                else if (!stampaMAV)
                {
                    reportContainer.GetReports().ForEach(reportContainerLoaded.AddReport);
                }
            }

            // After merging, the grid is refreshed, the focused recipient is reloaded and every
            // row is ticked, which replaces any earlier manual selection.
            gridReportContainers.RefreshDataSource();
            ShowCurrentDestinatario();
            _selection.SelectAll();

            if (attiva)
                this.Attiva();
        }

        /// <summary>
        /// Works like AddBundle over several bundles, but always merges reports into known
        /// recipients. If the same recipient appears in two incoming bundles, the first copy is
        /// added and the second copy's reports are merged into it.
        /// </summary>
        internal void AddBundles(List<GenericReportBundle> bundles, bool attiva = true)
        {
            foreach (var bundle in bundles)
            { 
                foreach (var reportContainer in bundle.ReportContainers)
                {
                    var reportContainerLoaded = _bundle.ReportContainers.FirstOrDefault(x => x.DestinatarioReport.Id == reportContainer.DestinatarioReport.Id);

                    if (reportContainerLoaded == null)
                    {
                        reportContainer.DestinatarioReport.MoveToUow(_uow);
                        _bundle.ReportContainers.Add(reportContainer);
                    }
                    else
                    {
                        reportContainer.GetReports().ForEach(reportContainerLoaded.AddReport);
                    }
                }
            }
                    
            gridReportContainers.RefreshDataSource();
            ShowCurrentDestinatario();
            _selection.SelectAll();

            if (attiva)
                this.Attiva();
        }
        #endregion

        #region Evento
        /// <summary>
        /// Cancelling the input dialog leaves the title unchanged. On OK, Text is set again because
        /// the window title is computed and not bound.
        /// </summary>
        void ImpostaTitoloStampa()
        {
            var descrInput = new DescrizioneInputDialog("Titolo stampa", "Indicare il titolo della stampa", TitoloStampa);

            if (descrInput.ShowDialog(this) == DialogResult.OK)
            {
                TitoloStampa = descrInput.GetInputValue();
                Text = TitoloProcessoStampa;
            }
        }

        private void bbImpostaTitoloStampa_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ImpostaTitoloStampa();
        }

        private void beSottocartellaEsportazione_EditValueChanged(object sender, EventArgs e)
        {
            // A null edit value stores null here rather than an empty string.
            this.SottocartellaEsportazione = this.beSottocartellaEsportazione.EditValue?.ToString();
        }

        private void bbAggiungiNumerazioneFileEsportazione_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.AggiungiNumerazioneEsportazione = this.bbAggiungiNumerazioneFileEsportazione.Checked;
        }

        private void bbChiudi_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (Msg.Confirm("Chiudere il processo di stampa ?"))
                Close();
        }

        /// <summary>
        /// Builds one combined file for the ticked recipients and sends it to the printer; a null
        /// path from CreateFullReport stops the print.
        /// </summary>
        private void bbStampa_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

            if (GetReportContainersSelezionati().Count == 0)
            {
                Msg.Information("Selezionare i destinatari");
                return;
            }

            // The answer is passed to CreateFullReport, which decides whether blank pages are
            // added for double-sided printing.
            bool paginebianche = Msg.Confirm("Aggiungere pagine bianche (se necessario) per impaginazione fronte/retro ?");

            string tempFile = CreateFullReport(paginebianche);
            if (tempFile == null)
                return;

            viewer.LoadFile(tempFile);
            viewer.Print();

            // The viewer held the combined file for printing, so the current recipient's report is
            // shown again afterwards.
            this.ShowCurrentReport();
        }

        private void bbStampaEtichette_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var soggetti = GetSoggettiSelezionati();

            if (soggetti.Count == 0)
            {
                Msg.Information("Selezionare i destinatari");
                return;
            }

            // Every DestinatarioComunicazione must implement IIndirizzoEtichetta, or the cast
            // throws when ToList runs; the labels follow the order of the ticked subjects.
            List<IIndirizzoEtichetta> indirizzi = soggetti
                .Select(x => x.DestinatarioComunicazione)
                .Cast<IIndirizzoEtichetta>()
                .ToList();

            EtichettePrintUtils.StampaEtichetteIndirizzo(indirizzi);
        }
        #endregion


        /// <summary>
        /// Builds a recipient list document from the ticked rows, with the condominium or the
        /// studio as owner depending on the bundle type.
        /// </summary>
        private void bbStampaDistinta_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var lstSelez = GetReportContainersSelezionati();
            if (lstSelez == null || lstSelez.Count == 0)
            {
                Msg.Information("Selezionare i destiantari per stampare la distinta");
                return;
            }
            var destinatari = lstSelez.Select(i => i.DestinatarioReport.DestinatarioComunicazione).ToList();
            BaseModelloDataSource ds;
            if (BundleType == GenericReportBundleType.Condominio)
                ds = new DistintaDestinatari(_boCondominio, destinatari);
            else
                ds = new DistintaDestinatari(_boStudio, destinatari);

            // The model is always chosen through the studio, which is also set for condominium
            // bundles. When no model comes back, no document is generated.
            var modello = ModelliUtils.SelezionaModello(_boStudio, DefinizioneModello.DistintaAnagrafica.DESTINATARI, false);
            if (modello != null)
            {
                var tempFile = ModelliUtils.GeneraDocumento(modello, ds);
                GenericReportManager.ShowMergableDocument(null, tempFile, false);
            }
        }

        private void ShowCurrentDestinatario()
        {
            // GetRow does not return a GenericReportContainer when no valid row is focused, so the
            // cast gives null and LoadDestinatario receives that null.
            var container = gvReportContainers.GetRow(gvReportContainers.FocusedRowHandle) as GenericReportContainer;
            LoadDestinatario(container);
        }

        /// <summary>
        /// Each focus change in the recipients grid reloads the recipient shown beside it.
        /// </summary>
        private void gvReportContainers_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            this.ShowCurrentDestinatario();
        }
    }
}
