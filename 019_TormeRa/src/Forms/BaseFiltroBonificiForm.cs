/*
 * Provides a ribbon filter bar for derived list forms: a cascading studio, condominio and gestione
 * selection, plus a sent-state filter and a from-date filter. The setup methods form a chain.
 * SetupStudi ends in SetupCondomini, which ends in SetupGestione, so choosing or clearing one
 * level rebuilds every level below it. The chain runs from the ids in SuiteApp.FiltriGlobali on
 * construction and again each time SuiteApp raises FiltriGlobaliAggiornati. All lookups share one
 * UnitOfWork owned by the form, and each Filtro property keeps its backing field and its ribbon
 * item in step.
 */
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Studi;
using TormeRa.Properties;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.ConfigModel;
using System.ComponentModel;
using System.Reactive.Linq;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;

namespace TormeRa.Forms
{
    public partial class BaseFiltroBonificiForm : BaseListForm
    {
        /// <summary>
        /// Values listed in the cbStato combo; FiltroStato maps INVIATI to true, NON_INVIATI to
        /// false and TUTTI to null.
        /// </summary>
        private enum BonificiStateCombobox
        {
            [Description("NON INVIATI")]
            NON_INVIATI,
            INVIATI,
            TUTTI
        }
        /// <summary>
        /// Handlers are attached after InitializeComponent, because the repository items they hang
        /// on only exist once it has run.
        /// </summary>
        protected BaseFiltroBonificiForm() : base()
        {
            this.InitializeComponent();
            _unitOfWork = new UnitOfWork();
            icbGestione.SmallImages = ImageLists16.StatoGestione;
            icbGestione.EditValueChanged += icbGestione_EditValueChanged;

            // AddEnum fills the combo with the enum values, so beStato.EditValue holds a
            // BonificiStateCombobox that the FiltroStato getter switches on.
            cbStato.Items.AddEnum<BonificiStateCombobox>();
            leStudio.EditValueChanged += leStudio_EditValueChanged;
            leCondominio.EditValueChanged += leCondominio_EditValueChanged;
            cbStato.SelectedValueChanged += cbStato_EditValueChanged;
            deDataDa.EditValueChanged += deDataDa_EditValueChanged;

            // Default state filter: false maps to NON_INVIATI.
            FiltroStato = false;
            // DateTime.Today has no time part, so the default lower bound is midnight six months
            // back; AddMonths clamps the day, e.g. a 31st becomes the last day of a shorter month.
            var firstDay = DateTime.Today.AddMonths(-6);
            FiltroDataDa = firstDay;
            // Utilizzo le reactive extensions di .Net per l'observer.
            // A mio avviso questo è più comodo e pulito da usare rispetto all'observer standard
            // principalmente usato per agganciarsi ai globalsettings.
            // In pratica si __osserva il cambiamento nell'evento__.
            var observable = Observable.FromEventPattern<AppFiltriGlobali>
              (h => SuiteApp.FiltriGlobaliAggiornati += h, h => SuiteApp.FiltriGlobaliAggiornati -= h);

            // Applico il subscribe e come azione eseguo il commando se avvenuto un cambiamento dell'oggetto studio.
            AddDisposable(observable.Subscribe(evt => { SetupStudi(true); }));

            // Do il via al caricamento del filtri Studio, Condominio e Gestione
            SetupStudi(true);
        }

        /// <summary>
        /// Setting a selection property also writes the ribbon item. It does not reload the levels
        /// below, which is why every caller follows it with SetupCondomini or SetupGestione where
        /// needed.
        /// </summary>
        public StudioAmministratori FiltroStudio
        {
            get => _filtroStudio;
            set
            {
                this.SetProperty(ref _filtroStudio, value);
                beStudio.EditValue = FiltroStudio;
            }
        }
        public Condominio FiltroCondominio
        {
            get => _condominio;
            set
            {
                this.SetProperty(ref _condominio, value);
                beCondominio.EditValue = FiltroCondominio;
            }
        }
        public Gestione FiltroGestione
        {
            get => _filtroGestione;
            set
            {
                this.SetProperty(ref _filtroGestione, value);
                beGestione.EditValue = FiltroGestione;
            }
        }
        /// <summary>
        /// Each Abilitato flag enables or disables both the bar item and its repository editor, and
        /// hides the bar item when false; the current filter value is left as it is.
        /// </summary>
        public bool FiltroStudioAbilitato
        {
            get => _filtroStudioAbilitato;
            set
            {
                _filtroStudioAbilitato = value;
                beStudio.Enabled = value;
                leStudio.Enabled = value;
                beStudio.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never;
            }
        }
        public bool FiltroCondominioAbilitato
        {
            get => _filtroCondominioAbilitato;
            set
            {
                _filtroCondominioAbilitato = value;
                beCondominio.Enabled = value;
                leCondominio.Enabled = value;
                beCondominio.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never;
            }
        }
        public bool FiltroGestioneAbilitato
        {
            get => _filtroGestioneAbilitato;
            set
            {
                _filtroGestioneAbilitato = value;
                beGestione.Enabled = value;
                icbGestione.Enabled = value;
                beGestione.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Read from the editor rather than the backing field, so the user's current pick is
        /// returned; a null or unrecognised EditValue reads as null, the same as TUTTI.
        /// </summary>
        public bool? FiltroStato
        {
            get
            {
                switch (beStato.EditValue)
                {
                    case BonificiStateCombobox.TUTTI:
                        return null;
                    case BonificiStateCombobox.INVIATI:
                        return true;
                    case BonificiStateCombobox.NON_INVIATI:
                        return false;
                    default:
                        return null;
                }
            }
            // Null is turned into TUTTI, so assigning null selects the TUTTI item instead of
            // leaving the combo blank.
            set
            {
                BonificiStateCombobox temp = BonificiStateCombobox.NON_INVIATI;
                if (value != null)
                {
                    if (value == true)
                        temp = BonificiStateCombobox.INVIATI;
                    else
                        temp = BonificiStateCombobox.NON_INVIATI;
                }
                else
                    temp = BonificiStateCombobox.TUTTI;

                this.SetProperty(ref _filtroStato, temp);
                beStato.EditValue = temp;
            }
        }
        public DateTime? FiltroDataDa
        {
            get => _filtroDataDa;
            set
            {
                this.SetProperty(ref _filtroDataDa, value);
                beDataDa.EditValue = FiltroDataDa;
            }
        }

        /// <summary>
        /// With loadUserSettings the studio comes from the global IdStudio. If that finds nothing,
        /// or loadUserSettings is false, the first studio of the query is taken. When the query is
        /// empty, FiltroStudio stays null and the lower levels are emptied by the cascade.
        /// </summary>
        private void SetupStudi(bool loadUserSettings)
        {
            if (SuiteApp.CurrentUtente == null) return; //Evitiamo l'errore WorkerAssociation su createCriteria di StudioAmministratori

            StudioAmministratori selected = null;
            var availableStudi = SuiteApp.GetQueryStudi(_unitOfWork).ToList();
            if (loadUserSettings)
                selected = _unitOfWork.GetObjectByKey<StudioAmministratori>(SuiteApp.FiltriGlobali.IdStudio);
            if (selected == null)
                selected = SuiteApp.GetQueryStudi(_unitOfWork).FirstOrDefault();

            leStudio.DataSource = availableStudi;
            FiltroStudio = selected;
            beStudio.EditValue = FiltroStudio;
            SetupCondomini(FiltroStudio, loadUserSettings);
        }
        /// <summary>
        /// A null studio empties the condominio list, and SetupGestione is still called so gestione
        /// is cleared too.
        /// </summary>
        private void SetupCondomini(StudioAmministratori studio, bool loadUserSettings)
        {
            Condominio selected = null;
            if (studio == null)
            {
                leCondominio.DataSource = null;
                FiltroCondominio = null;
            }
            else
            {
                var condomini = new List<Condominio>();

                if (Settings.Default.NascondiCondominiDisattivati)
                {
                    condomini = studio.Condomini.Where(x => !x.Disattivato).OrderBy(x => x.Descrizione).ToList();
                }
                else
                {
                    // Ordering by Disattivato puts active condomini first, since false sorts
                    // before true, then by description.
                    condomini = studio.Condomini.OrderBy(x => x.Disattivato).ThenBy(x => x.Descrizione).ToList();
                }

                // Without loadUserSettings, selected stays null, so every user-driven change of
                // studio restarts the condominio selection empty.
                if (loadUserSettings)
                    selected = _unitOfWork.GetObjectByKey<Condominio>(SuiteApp.FiltriGlobali.IdCondominio);

                // The stored id may point to a condominio of another studio or to a hidden
                // disattivato one; the Id check below drops it in those cases.
                leCondominio.DataSource = condomini;
                FiltroCondominio = selected;

                //Nascondiamo il nullification filter.
                if (FiltroCondominio != null && condomini.All(x => x.Id != FiltroCondominio.Id))
                    FiltroCondominio = null;
            }
            beCondominio.EditValue = FiltroCondominio;
            SetupGestione(FiltroCondominio, loadUserSettings);
        }

        /// <summary>
        /// Entry points for derived forms to select a level by key. Each cascades with
        /// loadUserSettings false, so the levels below are cleared rather than restored from the
        /// global ids.
        /// </summary>
        protected void SelectStudioById(Guid id)
        {
            FiltroStudio = _unitOfWork.GetObjectByKey<StudioAmministratori>(id);
            SetupCondomini(FiltroStudio, false);
        }

        protected void SelectCondominioById(Guid id)
        {
            FiltroCondominio = _unitOfWork.GetObjectByKey<Condominio>(id);
            SetupGestione(FiltroCondominio, false);
        }
        protected void SelectGestioneById(Guid id)
        {
            FiltroGestione = _unitOfWork.GetObjectByKey<Gestione>(id);
        }

        /// <summary>
        /// Items are rebuilt from scratch each time, so gestioni of the previous condominio never
        /// linger.
        /// </summary>
        private void SetupGestione(Condominio condominio, bool loadUserSettings)
        {
            Gestione selected = null;
            icbGestione.Items.Clear();
            if (condominio == null)
            {
                FiltroGestione = null;
            }
            else
            {
                // Newest first by Inizio, with the other keys only breaking ties. Each item's
                // value is the Gestione itself, and its image index is its Stato cast to int into
                // the StatoGestione list set in the constructor.
                foreach (var v in condominio.Gestioni.OrderByDescending(g => g.Inizio).ThenBy(g => g.Fine).ThenBy(g => g.Tipo).ThenBy(g => g.Stato).ThenBy(g => g.DescrizioneLookup))
                    icbGestione.Items.Add(new ImageComboBoxItem(v.DescrizioneLookup, v, (int)v.Stato));
                if (loadUserSettings)
                    selected = _unitOfWork.GetObjectByKey<Gestione>(SuiteApp.FiltriGlobali.IdGestione);

                // A stored gestione belonging to a different condominio than FiltroCondominio is
                // dropped just below.
                FiltroGestione = selected;

                //Nascondiamo il nullification filter.
                if (FiltroGestione != null && FiltroCondominio != null && FiltroGestione.Condominio.Id != FiltroCondominio.Id)
                    FiltroGestione = null;
            }
            beGestione.EditValue = FiltroGestione;
        }

        /// <summary>
        /// The Delete button clears a level and cascades downward: clearing the studio empties
        /// condomini and gestioni through SetupCondomini(null).
        /// </summary>
        private void leStudio_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                beStudio.EditValue = null;
                FiltroStudio = null;
                SetupCondomini(FiltroStudio, false);
            }
        }
        /// <summary>
        /// Clearing the condominio empties the gestione list via SetupGestione(null).
        /// </summary>
        private void leCondominio_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                beCondominio.EditValue = null;
                FiltroCondominio = null;
                SetupGestione(FiltroCondominio, false);
            }
        }
        private void icbGestione_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                beGestione.EditValue = null;
                FiltroGestione = null;
            }
        }
        /// <summary>
        /// Because FiltroStato turns null into TUTTI, the combo ends up showing TUTTI after Delete
        /// rather than blank.
        /// </summary>
        private void cbStato_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                beStato.EditValue = null;
                FiltroStato = null;
            }
        }
        private void deDataDa_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                beDataDa.EditValue = null;
                FiltroDataDa = null;
            }
        }

        /// <summary>
        /// A lookup change reloads condomini without the global ids, so condominio and gestione
        /// restart empty.
        /// </summary>
        private void leStudio_EditValueChanged(object sender, EventArgs e)
        {
            if (sender is LookUpEdit edit)
            {
                FiltroStudio = edit.EditValue as StudioAmministratori;
                SetupCondomini(FiltroStudio, false);
            }
        }
        private void leCondominio_EditValueChanged(object sender, EventArgs e)
        {
            if (sender is LookUpEdit edit)
            {
                FiltroCondominio = edit.EditValue as Condominio;
                SetupGestione(FiltroCondominio, false);
            }
        }
        /// <summary>
        /// Gestione is the lowest level, so a change here touches nothing else.
        /// </summary>
        private void icbGestione_EditValueChanged(object sender, EventArgs e)
        {
            if (sender is ImageComboBoxEdit edit)
            {
                FiltroGestione = edit.EditValue as Gestione;
            }
        }
        private void cbStato_EditValueChanged(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// A cleared date editor gives null through the as-cast, which removes the lower date
        /// bound.
        /// </summary>
        private void deDataDa_EditValueChanged(object sender, EventArgs e)
        {
            var edit = sender as DateEdit;
            FiltroDataDa = edit.EditValue as DateTime?;
        }


        /// <summary>
        /// Single session for every GetObjectByKey and query, so studio, condominio and gestione
        /// objects all come from the same UnitOfWork; condomini and gestioni are still matched by
        /// Id in the checks above.
        /// </summary>
        private readonly UnitOfWork _unitOfWork;
        private Condominio _condominio;
        private bool _filtroCondominioAbilitato;
        private Gestione _filtroGestione;
        private bool _filtroGestioneAbilitato;
        private DateTime? _filtroDataDa;
        private BonificiStateCombobox? _filtroStato;
        private StudioAmministratori _filtroStudio;
        private bool _filtroStudioAbilitato;

    }
}
