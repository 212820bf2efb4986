/*
 * Helpers that attach behaviour to DevExpress editors by subscribing lambdas: a delete button that
 * clears the value, and suppression of spin steps. Each helper has one overload for a standalone
 * editor and one for a repository item used in grids.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace TormeRa.Utils {
    public class TextEditUtils {
        /// <summary>
        /// Every call adds another button and another handler, so calling it twice on one editor
        /// shows two delete buttons.
        /// </summary>
        public static void AddSetNullButton(ButtonEdit item) {
            item.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Delete));
            item.ButtonClick += (s, e) => {
                if (e.Button.Kind == ButtonPredefines.Delete && s is ButtonEdit textEdit) {
                    textEdit.EditValue = null;
                }
            };
        }
        public static void AddSetNullButton(RepositoryItemButtonEdit item) {
            item.Buttons.Add(new EditorButton(ButtonPredefines.Delete));
            // For a repository item, the sender is the in-place editor created from it, hence the
            // ButtonEdit pattern check on s.
            item.ButtonClick += (s, e) => {
                if (e.Button.Kind == ButtonPredefines.Delete && s is ButtonEdit textEdit) {
                    textEdit.EditValue = null;
                }
            };
        }
        public static void DisableSpin(TextEdit textEdit) {
            // Setting Handled stops the editor from applying its own spin step to the value.
            textEdit.Spin += (s, e) => { e.Handled = true; };
        }
        public static void DisableSpin(RepositoryItemTextEdit textEdit) {
            textEdit.Spin += (s, e) => { e.Handled = true; };
        }
    }
}
