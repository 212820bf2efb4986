/*
 * Activates a form, then toggles TopMost to lift it above other windows.
 */
using System.Windows.Forms;

namespace TormeRa.Extensions
{
    public static class FormExtensions
    {
        public static void MakeVisible(this Form form)
        {
            form.Activate();
            form.TopMost = true;
            form.TopMost = false;
        }
    }
}
