/*
 * Helpers for DevExpress grids and tree lists: typed access to the focused or a given row,
 * focused-row and alternate-row colouring, a hit test for clicks on rows, and bulk expand,
 * collapse or refresh of master-detail rows. Colouring reads GridUtils.ColorProvider when it is
 * set and otherwise falls back to fixed colours, so the same call works before or after a provider
 * is installed. The detail helpers wrap their loops in BeginUpdate/EndUpdate so the view repaints
 * once at the end.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms;
using TormeRa.Utils;
using DevExpress.XtraTreeList;

namespace TormeRa.Extensions
{
    public static class GridExtensions
    {
        /// <summary>
        /// Returns null when the focused row is not a T or GetRow yields nothing, so callers must
        /// check for null before use.
        /// </summary>
        public static T GetItem<T>(this GridView input) where T : class
        {

            return input.GetRow(input.FocusedRowHandle) as T;
        }

        public static T GetItem<T>(this GridView input, int rowHandle) where T : class
        {
            return input.GetRow(rowHandle) as T;
        }

        /// <summary>
        /// Both Enable flags must be on, or the OddRow and EvenRow appearances set below have no
        /// effect on the view.
        /// </summary>
        public static void DefaultAlternateStyle(this GridView input)
        {
            input.OptionsView.EnableAppearanceEvenRow = true;
            input.OptionsView.EnableAppearanceOddRow = true;
            if (GridUtils.ColorProvider != null)
            {
                input.Appearance.OddRow.BackColor = GridUtils.ColorProvider.Color_Odd_Bg;
                input.Appearance.OddRow.ForeColor = GridUtils.ColorProvider.Color_Odd_Fg;
                input.Appearance.EvenRow.BackColor = GridUtils.ColorProvider.Color_Even_Bg;
                input.Appearance.EvenRow.ForeColor = GridUtils.ColorProvider.Color_Even_Fg;
            }
            else
            {
                input.Appearance.OddRow.BackColor = Color.GreenYellow;
                input.Appearance.OddRow.ForeColor = Color.Black;
                input.Appearance.EvenRow.BackColor = Color.White;
                input.Appearance.EvenRow.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// FocusedRow styles the row while the control has focus; HideSelectionRow styles it after
        /// focus moves away, so setting both keeps the selection visible either way.
        /// </summary>
        public static void HighlightSelection(this TreeList input)
        {
            if (GridUtils.ColorProvider != null)
            {
                input.Appearance.FocusedRow.BackColor = GridUtils.ColorProvider.FocusedRow_Bg;
                input.Appearance.FocusedRow.ForeColor = GridUtils.ColorProvider.FocusedRow_Fg;
                if (GridUtils.ColorProvider.FocusedRow_Bold)
                {
                    // Builds a new Font from the current one with only the style changed, keeping
                    // family and size.
                    input.Appearance.FocusedRow.Font = new Font(input.Appearance.FocusedRow.Font, FontStyle.Bold);
                }

                input.Appearance.HideSelectionRow.BackColor = GridUtils.ColorProvider.FocusedRow_Bg;
                input.Appearance.HideSelectionRow.ForeColor = GridUtils.ColorProvider.FocusedRow_Fg;
                if (GridUtils.ColorProvider.FocusedRow_Bold)
                {
                    // Derived from FocusedRow.Font, so it takes on whatever font the focused row
                    // has at this point.
                    input.Appearance.HideSelectionRow.Font = new Font(input.Appearance.FocusedRow.Font, FontStyle.Bold);
                }
            }
            else
            {
                input.Appearance.FocusedRow.BackColor = Color.Gray;
                input.Appearance.FocusedRow.ForeColor = Color.Yellow;
                // Without a provider the focused row is always bold, unlike the provider branch
                // where bold depends on FocusedRow_Bold.
                input.Appearance.FocusedRow.Font = new Font(input.Appearance.FocusedRow.Font, FontStyle.Bold);

                input.Appearance.HideSelectionRow.BackColor = Color.Gray;
                input.Appearance.HideSelectionRow.ForeColor = Color.Yellow;
                input.Appearance.HideSelectionRow.Font = new Font(input.Appearance.FocusedRow.Font, FontStyle.Bold);
            }
        }

        public static void HighlightSelection(this GridView input)
        {
            if (GridUtils.ColorProvider != null)
            {
                input.Appearance.FocusedRow.BackColor = GridUtils.ColorProvider.FocusedRow_Bg;
                input.Appearance.FocusedRow.ForeColor = GridUtils.ColorProvider.FocusedRow_Fg;
                if (GridUtils.ColorProvider.FocusedRow_Bold)
                {
                    input.Appearance.FocusedRow.Font = new Font(input.Appearance.FocusedRow.Font, FontStyle.Bold);
                }

                input.Appearance.HideSelectionRow.BackColor = GridUtils.ColorProvider.FocusedRow_Bg;
                input.Appearance.HideSelectionRow.ForeColor = GridUtils.ColorProvider.FocusedRow_Fg;
                if (GridUtils.ColorProvider.FocusedRow_Bold)
                {
                    input.Appearance.HideSelectionRow.Font = new Font(input.Appearance.FocusedRow.Font, FontStyle.Bold);
                }
            }
            else
            {
                input.Appearance.FocusedRow.BackColor = Color.Gray;
                input.Appearance.FocusedRow.ForeColor = Color.Yellow;
                input.Appearance.FocusedRow.Font = new Font(input.Appearance.FocusedRow.Font, FontStyle.Bold);

                input.Appearance.HideSelectionRow.BackColor = Color.Gray;
                input.Appearance.HideSelectionRow.ForeColor = Color.Yellow;
                input.Appearance.HideSelectionRow.Font = new Font(input.Appearance.FocusedRow.Font, FontStyle.Bold);
            }
        }
        /// <summary>
        /// mousePosition is in screen coordinates and is turned into grid client coordinates before
        /// the hit test. The result is true only when the point lies on a row and the view has a
        /// focused row; it does not check that the hit row is the focused one.
        /// </summary>
        public static bool ClickOnValidRow(this GridView input, GridControl grid, Point mousePosition)
        {
            var info = input.CalcHitInfo(grid.PointToClient(mousePosition));

            if (!(info.InRow))
                return false;

            if (input.FocusedRowHandle == GridControl.InvalidRowHandle)
                return false;

            return true;
        }

        public static void ExpandAllDetails(this GridView input)
        {
            // Batching the changes avoids a repaint per row; the finally block ensures EndUpdate
            // runs even if expanding a row throws, otherwise the view would stay locked.
            input.BeginUpdate();

            try
            {
                var rowCount = input.DataRowCount;

                // i is used as a row handle: data row handles run from 0 to DataRowCount - 1, so
                // group rows, which have negative handles, are not touched.
                for (var i = 0; i < rowCount; i++)
                {
                    input.SetMasterRowExpanded(i, true);
                }
            }
            finally
            {
                input.EndUpdate();
            }
        }

        public static void CollapseAllDetails(this GridView input)
        {
            input.BeginUpdate();

            try
            {
                var rowCount = input.DataRowCount;

                for (var i = 0; i < rowCount; i++)
                {
                    input.SetMasterRowExpanded(i, false);
                }
            }
            finally
            {
                input.EndUpdate();
            }
        }

        /// <summary>
        /// Only rows already expanded are collapsed and re-expanded, which rebuilds their detail
        /// views; collapsed rows stay collapsed. With three rows where only row 1 is open, just row
        /// 1 is toggled.
        /// </summary>
        public static void RefreshDetails(this GridView input)
        {
            input.BeginUpdate();

            try
            {
                var rowCount = input.DataRowCount;

                for (var i = 0; i < rowCount; i++)
                {
                    if (input.GetMasterRowExpanded(i))
                    {
                        input.SetMasterRowExpanded(i, false);
                        input.SetMasterRowExpanded(i, true);
                    }
                }
            }
            finally
            {
                input.EndUpdate();
            }
        }
    }

}
