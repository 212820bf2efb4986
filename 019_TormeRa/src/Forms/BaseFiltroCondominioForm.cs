/*
 * A base list form that adds two linked lookup filters to the ribbon: a studio, and a condominium
 * of that studio. The constructor fills the studio list right away, and again each time SuiteApp
 * raises FiltriGlobaliAggiornati, preferring the studio and condominium ids saved in
 * SuiteApp.FiltriGlobali. Choosing or clearing a studio rebuilds the condominium list from that
 * studio's Condomini. The Filtro properties keep the backing fields and the ribbon editors in
 * step, and the Abilitato flags show or hide each filter.
 */
using TormeRa.Authorization;
using TormeRa.Common;
using TormeRa.Model.Condomini;
using TormeRa.Model.Studi;
using TormeRa.Properties;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using TormeRa.Core;

namespace TormeRa.Forms
{
	public partial class BaseFiltroCondominioForm : BaseListForm
	{

		/// <summary>
		/// The studio query and both GetObjectByKey lookups use this one unit of work, so the list
		/// items and the saved selections come from the same session.
		/// </summary>
		private readonly UnitOfWork _unitOfWork;

        private Condominio _condominio;
        private bool _filtroCondominioAbilitato = false;

        private StudioAmministratori _filtroStudio;
        private bool _filtroStudioAbilitato = false;

        protected BaseFiltroCondominioForm()
        {
            InitializeComponent();

            _unitOfWork = new UnitOfWork();

            // These handlers are attached after InitializeComponent and before SetupStudi, so the
            // first values SetupStudi assigns go through the same path as a user's choice.
            leStudio.EditValueChanged += leStudio_EditValueChanged;
            leCondominio.EditValueChanged += leCondominio_EditValueChanged;


            SetupStudi(true);

            // The subscription is passed to AddDisposable, and each global filter update reloads
            // the studios and reapplies the saved ids.
            AddDisposable(System.Reactive.Linq.Observable
                .FromEventPattern<AppFiltriGlobali>(h => SuiteApp.FiltriGlobaliAggiornati += h,
                    h => SuiteApp.FiltriGlobaliAggiornati -= h)
                .Subscribe(evt =>
                {
                    SetupStudi(true);
                }));
        }

		public StudioAmministratori FiltroStudio
		{
            get => _filtroStudio;
            set
			{
                // SetProperty updates the field, then the ribbon editor is set too, so a value
                // assigned from code also shows in the ribbon.
                SetProperty(ref _filtroStudio, value, nameof(FiltroStudio));
                beStudio.EditValue = FiltroStudio;
            }
		}

		public Condominio FiltroCondominio
		{
            get => _condominio;
            set
            {
				SetProperty(ref _condominio, value, nameof(FiltroCondominio));
                beCondominio.EditValue = FiltroCondominio;
            }
		}

		/// <summary>
		/// Turning a filter off also hides its ribbon item; turning it on shows it again.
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

		private void SetupStudi(bool loadUserSettings)
		{
            // Nothing is loaded until there is a current user.
            if (SuiteApp.CurrentUtente == null)
                return;

            StudioAmministratori studio = null;

            // The query is materialized with ToList before sorting, so the order by Descrizione is
            // applied in memory.
            var studi = SuiteApp.GetQueryStudi(_unitOfWork)
                .ToList()
                .OrderBy(x => x.Descrizione)
                .ToList();


            if (loadUserSettings)
            {
                studio = _unitOfWork.GetObjectByKey<StudioAmministratori>(SuiteApp.FiltriGlobali.IdStudio);
            }

            // If the saved IdStudio matches no studio, or settings are not loaded, the first
            // studio by Descrizione is used. With no studios, this stays null and the condominium
            // list is cleared.
            if (studio == null)
            {
                studio = studi.FirstOrDefault();
            }

            leStudio.DataSource = studi;
            FiltroStudio = studio;
            beStudio.EditValue = FiltroStudio;


            SetupCondomini(FiltroStudio, loadUserSettings);
        }

        private void SetupCondomini(StudioAmministratori studio, bool loadUserSettings)
		{
            Condominio condominio = null;

            if (studio == null)
            {
                leCondominio.DataSource = null;
                FiltroCondominio = null;
            }
            else
            {
                var condomini = new List<Condominio>();
                // With NascondiCondominiDisattivati set, deactivated condominiums are dropped.
                // Otherwise they are kept but placed after the active ones, since false sorts
                // before true.
                if (Settings.Default.NascondiCondominiDisattivati)
                {
                    condomini = studio.Condomini
                    .Where(x => x.Disattivato == false)
                    .OrderBy(x => x.Descrizione)
                    .ToList();
                }
                else
                {
                    condomini = studio.Condomini
                    .OrderBy(x => x.Disattivato)
                    .ThenBy(x => x.Descrizione)
                    .ToList();
                }

                if (loadUserSettings)
                {
                    condominio = _unitOfWork.GetObjectByKey<Condominio>(SuiteApp.FiltriGlobali.IdCondominio);
                }

                leCondominio.DataSource = condomini;
                FiltroCondominio = condominio;

                // A saved condominium that is not in this studio's list is cleared. For example,
                // its id may belong to another studio, or the condominium may be deactivated and
                // hidden.
                if (FiltroCondominio != null && condomini.All(x => x.Id != FiltroCondominio.Id))
                    FiltroCondominio = null;
            }

            beCondominio.EditValue = FiltroCondominio;
        }

        /// <summary>
        /// The Delete button clears the studio and then empties the condominium list.
        /// </summary>
        private void leStudio_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
            {
                beStudio.EditValue = null;
                FiltroStudio = null;
                SetupCondomini(FiltroStudio, false);
            }
        }

		private void leCondominio_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
            {
                beCondominio.EditValue = null;
                FiltroCondominio = null;
            }
        }

		/// <summary>
		/// loadUserSettings is false here, so choosing a studio always resets the condominium to
		/// none.
		/// </summary>
		private void leStudio_EditValueChanged(object sender, EventArgs e)
		{
            if (sender is LookUpEdit le)
            {
                FiltroStudio = le.EditValue as StudioAmministratori;
                SetupCondomini(FiltroStudio, false);
            }
        }

        private void leCondominio_EditValueChanged(object sender, EventArgs e)
        {
            if (sender is LookUpEdit le)
            {
                FiltroCondominio = le.EditValue as Condominio;
            }
        }

        private void bbLoadElenco_ItemClick(object sender, ItemClickEventArgs e)
		{
		}
    }
}
