/*
 * Draws one icon for each flag set in a ModalitaComunicazioni cell value, skipping the flags
 * listed in ValoriDaEscludere. Each icon is taken from the shared image list by the flag's
 * position among the enum's values, so that list needs one image per enum value, in the same
 * order. The base class calls GetIconsToDraw while painting a cell and disposes the list it
 * returns.
 */
using System;

using TormeRa.Common.Enums;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms;


namespace TormeRa.IconDrawers
{
    public class ModalitaComunicazioneDrawer : MultiIconDrawHelper
    {
        public ModalitaComunicazioneDrawer(GridView view, GridColumn column, ImageList images, bool useFieldName) : base(view, column, images, useFieldName)
        {
            // Null means no flag is excluded.
            ValoriDaEscludere = null;
        }

        public ModalitaComunicazioni? ValoriDaEscludere { get; set; }

        protected override ImageList GetIconsToDraw(Object cellValue)
        {
            ImageList valoriDaSelezionare = new ImageList();
            // An empty list makes the base class draw nothing for this cell.
            if (cellValue == null) { return valoriDaSelezionare; }
            ModalitaComunicazioni valori;
            try
            {
                // A value that cannot be unboxed to the enum ends up in the catch below and draws
                // nothing.
                valori = (ModalitaComunicazioni)cellValue;
            }
            catch
            {
                return valoriDaSelezionare;
            }
            var modalita = Enum.GetValues(typeof(ModalitaComunicazioni));
            int i = 0;
            foreach (Enum modalitaEnum in modalita)
            {
                if (valori.HasFlag(modalitaEnum))
                {
                    if (ValoriDaEscludere != null)
                    {
                        if (ValoriDaEscludere.Value.HasFlag(modalitaEnum))
                        {
                            // The index still advances for an excluded flag so later flags keep
                            // their own image; e.g. flags 1, 2, 4 with value 5 and exclusion 1 add
                            // only image 2.
                            i++;
                            continue;
                        }
                    }
                    valoriDaSelezionare.Images.Add(_Images.Images[i]);
                }
                i++;
            }
            return valoriDaSelezionare;
        }
    }
}
