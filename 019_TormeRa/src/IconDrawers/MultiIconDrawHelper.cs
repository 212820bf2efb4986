/*
 * Takes over a GridView's CustomDrawCell to paint a row of icons in one column instead of its
 * text. Subclasses turn a cell value into a list of images through GetIconsToDraw. The handler
 * places them left to right with a one-pixel gap and stops at the first image that would overflow
 * the cell. It disposes each image and the list, then marks the event handled so the grid skips
 * its default painting. The constructor also makes the column read-only.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using TormeRa.Utils;

namespace TormeRa.IconDrawers
{
    public abstract class MultiIconDrawHelper
    {
        protected readonly ImageList _Images;
        private readonly bool _useFieldName;
        private readonly GridColumn _Column;

        protected abstract ImageList GetIconsToDraw(object cellValue);

        public MultiIconDrawHelper(GridView view, GridColumn column, ImageList images, bool useFieldName)
        {
            _Column = column;
            _Images = images;
            _useFieldName = useFieldName;
            column.OptionsColumn.AllowEdit = false;
            view.CustomDrawCell += view_CustomDrawCell;
        }

        private void view_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (!GridUtils.ValidRowHandle(e.RowHandle)) return;
            // Without field-name matching, only this exact column instance is painted; with it,
            // any column bound to the same field is painted.
            if (!_useFieldName && e.Column != _Column) return;
            if (_useFieldName && e.Column.FieldName != _Column.FieldName) return;

            ImageList imagesToDraw = GetIconsToDraw(e.CellValue);

            var bounds = e.Bounds;
            
            // Example: a 40 px wide cell at X=0 with 16 px images places them at 0 and 17; the
            // third would start at 34 and end at 50, past 40, so the loop stops.
            for (int i = 0; i < imagesToDraw.Images.Count; i++)
            {
                Image image = imagesToDraw.Images[i];
                bounds.Width = image.Width;
                if ((bounds.X + bounds.Width) > e.Bounds.X + e.Bounds.Width)
                {
                    image.Dispose();
                    break;
                }
                DrawImage(e, bounds, image);
                image.Dispose();
                bounds.X = bounds.Right + 1;
                var widthRestoToTolerance = bounds.Right - e.Bounds.Right;
                
                if (widthRestoToTolerance > 0)
                {
                    bounds.Width -= widthRestoToTolerance;
                }
            }
            imagesToDraw.Dispose();
            e.Handled = true;
        }

        private void DrawImage(RowCellCustomDrawEventArgs e, Rectangle bounds, Image image)
        {
            // An image shorter than the cell keeps its height and sits at the top; a taller one is
            // scaled into the cell height.
            if (bounds.Height > image.Height)
            {
                bounds.Height = image.Height;
            }
            e.Graphics.DrawImage(image, bounds);
        }        
    }
}
