/*
 * Checklist dialog for choosing several members of an enum type T. The constructor fills the list
 * from the enum's values minus any exclusions, ValoriSelezionati reads or presets the checks, and
 * the buttons check all items, clear all items or close the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TormeRa.Common.Extensions;
using System.ComponentModel.Design;

namespace TormeRa.Forms.Input
{
    public partial class EnumMultiPickerDialog<T> : ObservableForm
        where T : struct, IComparable
    {
        /// <summary>
        /// The generic constraint cannot require an enum, so this runtime check rejects other
        /// structs before any control is built.
        /// </summary>
        public EnumMultiPickerDialog(string titolo, params T[] excludeValues)
        {
            if (typeof(T).IsEnum == false)
            {
                throw new Exception("Utilizzabile solo con enum");
            }
            
            InitializeComponent();
            Text = titolo;

            // Each item stores the value itself and shows its GetDescrizione text; excluded values
            // are never added, so they cannot be selected or preset.
            foreach (T valore in Enum.GetValues(typeof(T)))
            {
                if (excludeValues.Contains(valore) == false)
                    cListBox.Items.Add(valore, ((Enum)(object)valore).GetDescrizione());
            }
        }
        
        public IEnumerable<T> ValoriSelezionati
        {
            get
            {
                // Builds a new list on each read, in list order, holding only checked items whose
                // value is a T.
                List<T> lret = new List<T>();

                foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in cListBox.CheckedItems)
                {
                    if (item.Value is T)
                    {
                        lret.Add((T)item.Value);
                    }
                }

                return lret;
            }
            set
            {
                if (value == null)
                {
                    foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in cListBox.Items)
                    {
                        item.CheckState = CheckState.Unchecked;
                    }
                }
                else
                {
                    // Only checks matching items and never unchecks others, so items that are
                    // already checked stay checked; assigning null clears them all.
                    foreach (T valoreSelezionato in value)
                    {
                        foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in cListBox.Items)
                        {
                            if (item.Value is T && valoreSelezionato.Equals((T)item.Value))
                            {
                                item.CheckState = CheckState.Checked;
                            }
                        }
                    }
                }
            }
        }


        #region Event Handlers
        private void bbAnnulla_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The designer sets this button's DialogResult to OK, so closing here returns OK.
        /// </summary>
        private void bbOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void bbTutti_Click(object sender, EventArgs e)
        {
            cListBox.CheckAll();
        }

        private void bbNessuno_Click(object sender, EventArgs e)
        {
            cListBox.UnCheckAll();
        }
        #endregion
    }
}
