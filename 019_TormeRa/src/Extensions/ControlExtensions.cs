/*
 * Fills DevExpress combo box editors and their repository items with entries built from enum
 * members, plain strings or print-config list items, and reads the checked enum values back from a
 * checked combo box. Enum overloads get each member's text from the GetDescrizione or
 * GetDescrizioneBreve extensions and, for image combo boxes, store the enum value itself as the
 * item value. Optional flags skip members marked [Obsolete], add a blank entry first, or reuse the
 * numeric enum value as the image index. All of these append to the existing items except
 * AddEnumWithShortDescription for an ImageComboBoxEdit with an explicit array, which clears the
 * list first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TormeRa.Common.Extensions;
using TormeRa.Core;
using TormeRa.Model;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace TormeRa.Extensions
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Collects the values of checked items only, in list order, so an editor filled by
        /// AddEnumExtension(CheckedComboBoxEdit) gives back its enum values when T is that enum;
        /// with nothing checked the result is an empty list, not null.
        /// </summary>
        public static List<T> GetEnumSelected<T>(this CheckedComboBoxEdit control)
        {
            var result = new List<T>();
            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in control.Properties.Items)
            {
                if (item.CheckState == CheckState.Checked)
                {
                    // Going through object lets the code compile for any T; the cast then unboxes
                    // at run time and throws InvalidCastException if an item's Value is not a T.
                    result.Add((T) (object) item.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Enum.GetValues throws ArgumentException when enumType is not an enum, and yields members
        /// ordered by value, so the items appear in that order rather than declaration order.
        /// </summary>
        public static void AddEnumExtension(this CheckedComboBoxEdit control, Type enumType)
        {
            foreach (var value in Enum.GetValues(enumType))
            {
                control.Properties.Items.Add(value, ((Enum)value).GetDescrizione());
            }
        }

        /// <summary>
        /// With valueAsImageIndex a member whose value is 3 uses image 3 of the editor's image
        /// list; otherwise every item gets -1 and shows no image.
        /// </summary>
        public static void AddEnumExtension(this ImageComboBoxEdit control, Type enumType, bool valueAsImageIndex = false, bool excludeObsolete = false)
        {
            foreach (var value in Enum.GetValues(enumType))
            {
                var tempValue = (Enum) value;

                // Members carrying [Obsolete] are left out only when excludeObsolete is true, so
                // an old value can still be shown if the caller wants it.
                if (excludeObsolete && tempValue.GetAttribute<ObsoleteAttribute>() != null)
                {
                    continue;
                }

                // The (int) cast unboxes the enum, which needs an int-based enum; it is only
                // evaluated when valueAsImageIndex is true.
                control.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(tempValue.GetDescrizione(), value, valueAsImageIndex ? (int)value : -1));
            }
        }

        /// <summary>
        /// Each string becomes one item with image index -1; a null array throws when the loop
        /// starts.
        /// </summary>
        public static void AddStrings(this ImageComboBoxEdit control, string[] objectList)
        {
            foreach (object descr in objectList)
            {
                control.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(descr, -1));
            }
        }

        /// <summary>
        /// Same as the Type overload but takes a ready array, so a caller can pass a subset of
        /// members or a custom order.
        /// </summary>
        public static void AddEnumExtension(this ImageComboBoxEdit control, Array enumValues, bool valueAsImageIndex, bool excludeObsolete = false)
        {
            foreach (var value in enumValues)
            {
                var tempValue = (Enum)value;

                if (excludeObsolete && tempValue.GetAttribute<ObsoleteAttribute>() != null)
                {
                    continue;
                }

                control.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(tempValue.GetDescrizione(), value, valueAsImageIndex ? (int)value : -1));
            }
        }

        public static void AddEnumWithShortDescription(this ImageComboBoxEdit control, Type enumType, bool valueAsImageIndex)
        {
            foreach (var value in Enum.GetValues(enumType))
            {
                control.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(((Enum)value).GetDescrizioneBreve(), value, valueAsImageIndex ? (int)value : -1));
            }
        }

        public static void AddEnumWithShortDescription(this ImageComboBoxEdit control, Array enumValues, bool valueAsImageIndex)
        {
            // Clearing first means repeated calls replace the list, whereas the other overloads
            // append and would duplicate entries if called twice.
            control.Properties.Items.Clear();

            foreach (var value in enumValues)
            {
                control.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(((Enum)value).GetDescrizioneBreve(), value, valueAsImageIndex ? (int)value : -1));
            }
        }

        /// <summary>
        /// Used for in-grid editors, so it fills Items on the repository item directly rather than
        /// through Properties.
        /// </summary>
        public static void AddEnumExtension(this DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox control, Type enumType, bool valueAsImageIndex = false, bool excludeObsolete = false, bool addblank = false)
        {
            // The blank entry carries a null value, letting the editor show an empty cell for null
            // data; it is added even if every member is later skipped.
            if (addblank)
                control.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", null, -1));
            foreach (var value in Enum.GetValues(enumType))
            {
                var tempValue = (Enum)value;

                if (excludeObsolete && tempValue.GetAttribute<ObsoleteAttribute>() != null)
                {
                    continue;
                } 
                
                control.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(tempValue.GetDescrizione(), value, valueAsImageIndex ? (int)value : -1));
            }
        }

        public static void AddEnumWithShortDescription(this DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox control, Type enumType, bool valueAsImageIndex)
        {
            foreach (var value in Enum.GetValues(enumType))
            {
                control.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(((Enum)value).GetDescrizioneBreve(), value, valueAsImageIndex ? (int)value : -1));
            }
        }
        /// <summary>
        /// Unlike the ImageComboBoxEdit array overload, this one has no excludeObsolete parameter
        /// and adds every value given.
        /// </summary>
        public static void AddEnumExtension(this DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox control, Array enumValues, bool valueAsImageIndex)
        {
            foreach (var value in enumValues)
            {
                control.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(((Enum)value).GetDescrizione(), value, valueAsImageIndex ? (int)value : -1));
            }
        }

        public static void AddEnumWithShortDescription(this DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox control, Array enumValues, bool valueAsImageIndex)
        {
            foreach (var value in enumValues)
            {
                control.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(((Enum)value).GetDescrizioneBreve(), value, valueAsImageIndex ? (int)value : -1));
            }
        }

        public static void AddEnumExtension(this DevExpress.XtraEditors.Repository.RepositoryItemComboBox control, Type enumType)
        {
            foreach (var value in Enum.GetValues(enumType))
            {

                // Plain combo box items hold only the text, so the enum value itself is not stored
                // and the edit value will be that text.
                control.Items.Add(new DevExpress.XtraEditors.Controls.ComboBoxItem(((Enum)value).GetDescrizione()));

            }
        }

        /// <summary>
        /// Items show Descrizione and store Id as their value, so the edit value is the Id; image
        /// index -1 leaves them without images.
        /// </summary>
        public static void AddListPrintConfigItems(this DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox control, List<Common.Interfaces.IListItemPrintConfig> values)
        {
            foreach (var value in values)
            {

                control.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(value.Descrizione, value.Id, -1));

            }
        }

    }
}
