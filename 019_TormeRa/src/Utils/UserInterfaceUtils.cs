/*
 * Two UI helpers. The first sets or clears the Win32 disabled style bit of a form's window
 * directly through user32. The second finds the innermost focused DevExpress editor and forces
 * validation, so its pending value is committed.
 */
using System;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace TormeRa.Utils
{
    public static class UserInterfaceUtils
    {
        [DllImport("user32.dll")]
		private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
		private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        const int GWL_STYLE = -16;

        const int WS_DISABLED = (int)0x8000000;			//how disable is represented

        ///<summary>enables or disables a form regardless of whether it has focus or not</summary>
        public static void SetNativeEnabled(Form form, bool enabled)
        {
            if (form == null)
                return;

            // The value is masked with ~WS_DISABLED and then ORed with WS_DISABLED only when
            // disabling, so every other style bit is kept. Reading form.Handle creates the window
            // if it does not exist yet.
            SetWindowLong(form.Handle, GWL_STYLE, GetWindowLong(form.Handle, GWL_STYLE) & ~WS_DISABLED | (enabled ? 0 : WS_DISABLED));
        }

        public static void PostEditValue(Control activeControl)
        {
            // Descends through nested containers to the innermost active control. The loop ends on
            // a null ActiveControl, because null is not a ContainerControl.
            while (activeControl is ContainerControl)
            {
                activeControl = (activeControl as ContainerControl).ActiveControl;
            }

            // The mask box is the inner text box of a masked editor. Its parent is the BaseEdit
            // that can validate.
            if (activeControl is TextBoxMaskBox)
            { // Workaroud for XtraEditors mask box
                activeControl = activeControl.Parent;
            }

            if (activeControl is BaseEdit)
            {
                (activeControl as BaseEdit).DoValidate();
            }
        }

    }
}
