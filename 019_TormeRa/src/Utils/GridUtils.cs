using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using OfficeOpenXml;

namespace TormeRa.Utils
{
    /// <summary>
    /// Grid helpers: the host's row colours, row handle checks, context-menu items, the export of
    /// a grid's visible rows and columns to Excel and its printing.
    /// </summary>
    public static class GridUtils
    {
        /// <summary>Colours given by the host through Configure; null leaves the grids' own.</summary>
        public static IGridColorProvider ColorProvider { get; private set; }

        public static void Configure(IGridColorProvider colorProvider)
        {
            ColorProvider = colorProvider;
        }

        /// <summary>Data rows have handles from 0; negative handles are invalid, group or new-item rows.</summary>
        public static bool ValidRowHandle(int rowHandle) => rowHandle >= 0;

        /// <summary>Adds an item to the view's context menu, every time the menu is shown.</summary>
        public static void AddContextMenuItem(GridView view, string caption, EventHandler click, Image image = null, string tag = null)
        {
            if (view == null) return;
            view.PopupMenuShowing += (sender, e) =>
            {
                if (e.Menu == null) return;
                e.Menu.Items.Add(new DXMenuItem(caption, click, image) { Tag = tag });
            };
        }

        public static void AddExcelExportMenu(this GridView view)
        {
            AddContextMenuItem(view, "Esporta in Excel", (s, e) => ExportToExcel(view.GridControl), Icons16.Excel);
        }

        /// <summary>
        /// Writes the visible columns and rows of the grid's main view, as displayed, to an xlsx
        /// file; without a file name the user chooses it. Returns the file written, or null.
        /// </summary>
        public static string ExportToExcel(GridControl grid, string fileName = null)
        {
            var view = grid?.MainView as ColumnView;
            if (view == null) return null;
            if (string.IsNullOrEmpty(fileName))
            {
                using (var dlg = new SaveFileDialog { Filter = "Excel (*.xlsx)|*.xlsx", DefaultExt = "xlsx" })
                {
                    if (dlg.ShowDialog() != DialogResult.OK) return null;
                    fileName = dlg.FileName;
                }
            }

            var columns = view.VisibleColumns.ToList();
            using (var package = new ExcelPackage())
            {
                var sheet = package.Workbook.Worksheets.Add("Foglio1");
                for (int c = 0; c < columns.Count; c++)
                {
                    sheet.Cells[1, c + 1].Value = columns[c].Caption;
                    sheet.Cells[1, c + 1].Style.Font.Bold = true;
                }
                for (int r = 0; r < view.RowCount; r++)
                {
                    var handle = view.GetVisibleRowHandle(r);
                    for (int c = 0; c < columns.Count; c++)
                        sheet.Cells[r + 2, c + 1].Value = view.GetRowCellDisplayText(handle, columns[c]);
                }
                FileUtils.PreparaPosizioneFile(fileName);
                package.SaveAs(new FileInfo(fileName));
            }
            return fileName;
        }

        /// <summary>Prints the control as it is shown on screen, through the print preview when asked.</summary>
        public static void PrintComponent(Control component, bool anteprima)
        {
            using (var bmp = new Bitmap(Math.Max(1, component.Width), Math.Max(1, component.Height)))
            using (var doc = new PrintDocument())
            {
                component.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                doc.PrintPage += (s, e) =>
                {
                    var area = e.MarginBounds;
                    var scale = Math.Min(1f, Math.Min((float)area.Width / bmp.Width, (float)area.Height / bmp.Height));
                    e.Graphics.DrawImage(bmp, area.Left, area.Top, bmp.Width * scale, bmp.Height * scale);
                };
                if (anteprima)
                {
                    using (var preview = new PrintPreviewDialog { Document = doc })
                        preview.ShowDialog();
                }
                else
                {
                    doc.Print();
                }
            }
        }
    }
}
