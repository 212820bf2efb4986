/*
 * Shows a read-only banded grid of StoricoReminder records, laid out by the designer part, where
 * every column has editing switched off. The constructor builds the layout and then attaches an
 * Excel export menu to the view. Callers fill the grid through CaricaNuovo, which rebinds the
 * list, or clear it through CaricaElenco. EsportaGriglia and StampaGriglia pass the grid to
 * GridUtils for Excel export and printing. ShowPreview switches the preview line under each row,
 * which shows the record's Descrizione field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTreeList;
using Core = TormeRa.Core;
using Authorization = TormeRa.Authorization;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace TormeRa.Editors
{
    using TormeRa.Controls;
    using TormeRa.Core.Logging;
    using TormeRa.Model;
    using TormeRa.Utils;
    using ConfigModel;
    using DevExpress.Utils.Menu;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.DXErrorProvider;
    using DevExpress.XtraLayout;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraVerticalGrid;
    using DevExpress.XtraVerticalGrid.Rows;
    using Dto;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.Eventing.Reader;
    using System.Net;
    using TormeRa.Core;
    using TormeRa.Authorization;
    using YAXLib;
    using TormeRa.ConfigModel;
    using DevExpress.XtraGrid;

    [System.ComponentModel.ToolboxItem(true)]
    public partial class ListaAvvisi : ObservableControl
    {
        private static ILog Log = LogProvider.GetCurrentClassLogger();

        public ListaAvvisi()
        {
            // InitializeComponent must run first, because bgvDocumenti does not exist until then
            // and the export menu is attached to it.
            InitializeComponent();
            GridUtils.AddExcelExportMenu(bgvDocumenti);
        }

        public void EsportaGriglia()
        {
            GridUtils.ExportToExcel(gridDocumenti);
        }

        public void StampaGriglia()
        {
            GridUtils.PrintComponent(gridDocumenti, true);
        }

        public bool ShowPreview
        {
            get
            {
                return bgvDocumenti.OptionsView.ShowPreview;
            }
            set
            {
                // Shows or hides the per-row preview text taken from the Descrizione field, as set
                // by PreviewFieldName in the layout.
                bgvDocumenti.OptionsView.ShowPreview = value;
                // Makes the view recompute row layout, so the preview line appears or disappears
                // without waiting for another refresh.
                bgvDocumenti.LayoutChanged();
            }
        }

        public void CaricaNuovo(List<StoricoReminder> storicoReminder)
        {
            // Setting the source to null first drops the old binding, so passing the same list
            // instance again still makes the grid reload its rows.
            gridDocumenti.DataSource = null;
            gridDocumenti.DataSource = storicoReminder;
        }

        protected void CaricaElenco()
        {
            gridDocumenti.DataSource = null;
        }

        private void CaricaCategoriaSelezionata(TreeListNode node)
        {

        }

        private void tlCategorie_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            CaricaCategoriaSelezionata(e.Node);
        }

        private void tlCategorie_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
        }

        private void gridDocumenti_Click(object sender, EventArgs e)
        {

        }
    }
}
