/*
 * Builds the cascading Studio → Condominio → Gestione filter shown in the ribbon of a list form.
 * SetupStudi loads the studios, picks the one saved in SuiteApp.FiltriGlobali (or the first), then
 * calls SetupCondomini, which calls SetupGestione; each level fills its editor and chooses a
 * selection. The saved ids are read only when reloadUserSettings is true, which happens at
 * construction and whenever SuiteApp.FiltriGlobaliAggiornati fires. A user change or a Delete
 * click sets that level's property and re-runs the setup below it with reloadUserSettings false,
 * so every lower level ends up null.
 */
using TormeRa.Authorization;
using TormeRa.Core;
using TormeRa.Model;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Studi;
using DevExpress.Data;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace TormeRa.Forms
{
    public partial class BaseFiltroGestioneForm : BaseListForm
    {
        #region Campi
        /// <summary>
        /// Created once in the constructor; the studio query and every GetObjectByKey lookup go
        /// through this same unit of work.
        /// </summary>
        private readonly DevExpress.Xpo.UnitOfWork _unitOfWork;
        private TormeRa.Model.Condomini.Condominio _condominio;
        private bool _filtroCondominioAbilitato;
        private Gestione _filtroGestione;
        private bool _filtroGestioneAbilitato;
        private StudioAmministratori _filtroStudio;
        private bool _filtroStudioAbilitato;
        #endregion

        /// <summary>
        /// InitializeComponent must run first, because the editors it creates are configured and
        /// subscribed to below.
        /// </summary>
        protected BaseFiltroGestioneForm()
        {
            InitializeComponent();

            _unitOfWork = new DevExpress.Xpo.UnitOfWork();

            this.icbGestione.SmallImages = ImageLists16.StatoGestione;

            this.icbGestione.EditValueChanged += icbGestione_EditValueChanged;
            this.leStudio.EditValueChanged += leStudio_EditValueChanged;
            this.leCondominio.EditValueChanged += leCondominio_EditValueChanged;

            // Wraps the static global-filter event in an observable so that the subscription can
            // be passed to AddDisposable.
            var ev = Observable.FromEventPattern<AppFiltriGlobali>(
                    h => SuiteApp.FiltriGlobaliAggiornati += h,
                    h => SuiteApp.FiltriGlobaliAggiornati -= h);

            AddDisposable(ev.Subscribe(evt =>
            {
                SetupStudi(reloadUserSettings: true);
            }));

            // Initial load: the same full reload as on a global-filter update, using the saved
            // ids.
            SetupStudi(reloadUserSettings: true);
        }

        /// <summary>
        /// Each Filtro* setter stores the value through SetProperty and then copies it into the
        /// matching bar editor, so code that assigns the property also updates what the ribbon
        /// shows.
        /// </summary>
        public StudioAmministratori FiltroStudio
        {
            get { return _filtroStudio; }
            set
            {
                SetProperty(ref _filtroStudio, value, nameof(FiltroStudio));
                this.beStudio.EditValue = FiltroStudio;
            }
        }

        public TormeRa.Model.Condomini.Condominio FiltroCondominio
        {
            get { return _condominio; }
            set
            {
                SetProperty(ref _condominio, value, nameof(FiltroCondominio));
                this.beCondominio.EditValue = FiltroCondominio;
            }
        }

        public Gestione FiltroGestione
        {
            get { return _filtroGestione; }
            set
            {
                SetProperty(ref _filtroGestione, value, nameof(FiltroGestione));
                this.beGestione.EditValue = FiltroGestione;
            }
        }

        /// <summary>
        /// The Abilitato setters enable or disable both the bar item and its repository editor and
        /// hide the item when false; the current selection is left unchanged.
        /// </summary>
        public bool FiltroStudioAbilitato
        {
            get => _filtroStudioAbilitato;
            set
            {
                _filtroStudioAbilitato = value;
                this.beStudio.Enabled = value;
                this.leStudio.Enabled = value;
                this.beStudio.Visibility = value ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
            }
        }

        public bool FiltroCondominioAbilitato
        {
            get => _filtroCondominioAbilitato;
            set
            {
                _filtroCondominioAbilitato = value;
                this.beCondominio.Enabled = value;
                this.leCondominio.Enabled = value;
                this.beCondominio.Visibility = value ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
            }
        }

        public bool FiltroGestioneAbilitato
        {
            get => _filtroGestioneAbilitato;
            set
            {
                _filtroGestioneAbilitato = value;
                this.beGestione.Enabled = value;
                this.icbGestione.Enabled = value;
                this.beGestione.Visibility = value ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
            }
        }

        private void SetupStudi(bool reloadUserSettings)
        {
            // Without a current user nothing is loaded, and the editors keep their previous data
            // source.
            if (SuiteApp.CurrentUtente == null) return;

            StudioAmministratori scelta = null;

            var studi = SuiteApp.GetQueryStudi(_unitOfWork).ToList();
            if (reloadUserSettings)
            {
                // The saved studio is looked up by key; if this yields null, the fallback below is
                // used.
                scelta = _unitOfWork.GetObjectByKey<StudioAmministratori>(SuiteApp.FiltriGlobali.IdStudio);
            }

            if (scelta == null)
            {
                // Runs the studio query a second time and takes its first element, or null when
                // the query is empty.
                scelta = SuiteApp.GetQueryStudi(_unitOfWork).FirstOrDefault();
            }

            this.leStudio.DataSource = studi;

            FiltroStudio = scelta;

            this.beStudio.EditValue = FiltroStudio;

            // Cascades the chosen studio down to the condominio and gestione levels.
            SetupCondomini(FiltroStudio, reloadUserSettings);
        }

        private void SetupCondomini(StudioAmministratori studio, bool reloadUserSettings)
        {
            TormeRa.Model.Condomini.Condominio scelta = null;

            if (studio == null)
            {
                this.leCondominio.DataSource = null;
                FiltroCondominio = null;
            }
            else
            {
                List<TormeRa.Model.Condomini.Condominio> source = new List<TormeRa.Model.Condomini.Condominio>();
                // When the setting is on, deactivated condomini are removed. Otherwise they are
                // kept but sorted last, because false orders before true: with A (active) and B
                // (deactivated), the list is A, B even when B's Descrizione sorts first.
                if (Properties.Settings.Default.NascondiCondominiDisattivati)
                {
                    source = studio.Condomini.Where(x => x.Disattivato == false).OrderBy(x => x.Descrizione).ToList();
                }
                else
                {
                    source = studio.Condomini.OrderBy(x => x.Disattivato).ThenBy(x => x.Descrizione).ToList();
                }

                if (reloadUserSettings)
                {
                    scelta = _unitOfWork.GetObjectByKey<TormeRa.Model.Condomini.Condominio>(SuiteApp.FiltriGlobali.IdCondominio);
                }

                this.leCondominio.DataSource = source;

                FiltroCondominio = scelta;

                // A saved condominio that is not in the list just built, for example one from
                // another studio or a deactivated one that is hidden, is dropped rather than
                // shown.
                if (FiltroCondominio != null && source.All(x => x.Id != FiltroCondominio.Id))
                {
                    FiltroCondominio = null;
                }
            }

            this.beCondominio.EditValue = FiltroCondominio;

            SetupGestione(FiltroCondominio, reloadUserSettings);
        }

        /// <summary>
        /// The Select*ById helpers pass reloadUserSettings false, so the levels below the selected
        /// one are reset to null instead of restored from the saved filters.
        /// </summary>
        protected void SelectStudioById(Guid id)
        {
            FiltroStudio = _unitOfWork.GetObjectByKey<StudioAmministratori>(id);

            SetupCondomini(FiltroStudio, false);
        }

        protected void SelectCondominioById(Guid id)
        {
            FiltroCondominio = _unitOfWork.GetObjectByKey<TormeRa.Model.Condomini.Condominio>(id);

            SetupGestione(FiltroCondominio, false);
        }

        protected void SelectGestioneById(Guid id)
        {
            FiltroGestione = _unitOfWork.GetObjectByKey<Gestione>(id);
        }

        private void SetupGestione(TormeRa.Model.Condomini.Condominio condominio, bool reloadUserSettings)
        {
            Gestione scelta = null;
            // Items are cleared before the condominio is checked, so a null condominio also leaves
            // the combo empty rather than showing the previous condominio's gestioni.
            this.icbGestione.Items.Clear();

            if (condominio == null)
            {
                FiltroGestione = null;
            }
            else
            {
                // Newest first by start date; gestioni starting on 2020-01-01 come before those
                // starting on 2019-01-01, and ties are broken by Fine, Tipo, Stato and then
                // DescrizioneLookup.
                foreach (var gestione in condominio.Gestioni.OrderByDescending(g => g.Inizio).ThenBy(g => g.Fine).ThenBy(g => g.Tipo).ThenBy(g => g.Stato).ThenBy(g => g.DescrizioneLookup))
                {
                    // The Stato value becomes the image index into ImageLists16.StatoGestione,
                    // which was assigned in the constructor.
                    this.icbGestione.Items.Add(new ImageComboBoxItem(gestione.DescrizioneLookup, gestione, (int)gestione.Stato));
                }

                if (reloadUserSettings)
                {
                    scelta = _unitOfWork.GetObjectByKey<Gestione>(SuiteApp.FiltriGlobali.IdGestione);
                }

                FiltroGestione = scelta;

                // The saved gestione is discarded when it belongs to a condominio other than the
                // one being set up.
                if (FiltroGestione != null && FiltroCondominio != null && FiltroGestione.Condominio.Id != FiltroCondominio.Id)
                {
                    FiltroGestione = null;
                }
            }

            this.beGestione.EditValue = FiltroGestione;
        }

        #region Event handlers

        /// <summary>
        /// Only the Delete button acts here: it clears the studio, and the cascade then empties the
        /// condominio and gestione lists.
        /// </summary>
        private void leStudio_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                this.beStudio.EditValue = null;
                FiltroStudio = null;

                SetupCondomini(FiltroStudio, reloadUserSettings: false);
            }
        }

        /// <summary>
        /// Delete clears the condominio and, through SetupGestione, empties and resets the gestione
        /// combo.
        /// </summary>
        private void leCondominio_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                this.beCondominio.EditValue = null;
                FiltroCondominio = null;

                SetupGestione(FiltroCondominio, reloadUserSettings: false);
            }
        }

        private void icbGestione_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                this.beGestione.EditValue = null;
                FiltroGestione = null;
            }
        }

        private void leStudio_EditValueChanged(object sender, EventArgs e)
        {
            // The type pattern skips senders that are not a LookUpEdit; a non-studio value becomes
            // null through the as cast.
            if (sender is DevExpress.XtraEditors.LookUpEdit edit)
            {
                FiltroStudio = edit.EditValue as StudioAmministratori;

                SetupCondomini(FiltroStudio, reloadUserSettings: false);
            }
        }

        private void leCondominio_EditValueChanged(object sender, EventArgs e)
        {
            if (sender is DevExpress.XtraEditors.LookUpEdit edit)
            {
                FiltroCondominio = edit.EditValue as TormeRa.Model.Condomini.Condominio;

                SetupGestione(FiltroCondominio, reloadUserSettings: false);
            }
        }

        /// <summary>
        /// Gestione is the last level, so no further setup follows the change.
        /// </summary>
        private void icbGestione_EditValueChanged(object sender, EventArgs e)
        {
            if (sender is DevExpress.XtraEditors.ImageComboBoxEdit edit)
            {
                FiltroGestione = edit.EditValue as Gestione;
            }
        }

        #endregion
    }
}
