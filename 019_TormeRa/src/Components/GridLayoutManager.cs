/*
 * Layout manager bound to a single grid. InitGridProperties, called once GridControl is set,
 * forces the grid to initialize and registers it under its full type name. If the main view is a
 * GridView, it adds a named reset item that resets the grid and then raises EventResetLayout.
 * SaveLayoutInfo and GetLayoutInfo store and read a string layout through SuiteApp.
 */
using System;
using System.ComponentModel;
using TormeRa.Common.Extensions;
using TormeRa.Core.Logging;
using TormeRa.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace TormeRa.Components
{
    /// <summary>
    /// Class used to handle grid layouts
    /// </summary>
    public class GridLayoutManager : GenericLayoutManager
    {
        public GridControl GridControl { get; set; }

        public GridLayoutManager()
        {
        }

        public GridLayoutManager(IContainer parent) : base(parent)
        {
        }


        public void InitGridProperties()
        {
            if (GridControl == null)
            {
                return;
            }

            GridControl.ForceInitialize();

            var props = EnsurePropertiesExists(GridControl);
            props.LayoutKey = GridControl.GetType().FullName;

            if (GridControl.MainView is GridView)
            {
                GridUtils.AddContextMenuItem(GridControl.MainView as GridView, "Ripristina Layout", (sender, args) =>
                {
                    ResetLayout(GridControl);

                    // Raised with a null sender and null arguments after the grid's default layout
                    // is reloaded.
                    EventResetLayout?.Invoke(null, null);
                }, Icons16.reset_layout, "btnResetLayout");
            }
        }

        public event EventHandler<EventArgs> EventResetLayout;

        public void SaveLayoutInfo(string containerName, string layoutKey, string info)
        {
            // A blank container name or key stores nothing; GetLayoutInfo likewise returns an
            // empty string for them.
            if (string.IsNullOrWhiteSpace(containerName) || string.IsNullOrWhiteSpace(layoutKey))
            {
                return;
            }
            
            // The string is converted with ToBytes before storage, and GetLayoutInfo reads it back
            // with DecodeUTF8.
            SuiteApp.StoreLayout(containerName, layoutKey, info.ToBytes());
        }

        public string GetLayoutInfo(string containerName, string layoutKey)
        {
            if (string.IsNullOrWhiteSpace(containerName) || string.IsNullOrWhiteSpace(layoutKey))
            {
                return "";
            }

            return SuiteApp.GetLayout(containerName, layoutKey).DecodeUTF8();
        }
    }
}
