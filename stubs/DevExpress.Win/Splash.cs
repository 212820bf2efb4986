// Stand-in for DevExpress WinForms (DevExpress.XtraSplashScreen, DevExpress.XtraWaitForm): splash and wait forms
// shown modeless on the calling thread (the real manager uses its own thread), one at a time.
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraSplashScreen
{
    public class SplashScreen : XtraForm
    {
        public SplashScreen() { FormBorderStyle = FormBorderStyle.None; StartPosition = FormStartPosition.CenterScreen; ShowInTaskbar = false; }
        public virtual void ProcessCommand(Enum cmd, object arg) { }
    }

    public class SplashScreenManager
    {
        readonly Form form;
        SplashScreenManager(Form form) { this.form = form; }

        /// <summary>The manager of the form now shown, or null when none is.</summary>
        public static SplashScreenManager Default { get; private set; }

        public static void ShowForm(Type formType) => ShowForm(null, formType, true, true, false);
        public static void ShowForm(Type formType, bool useFadeIn, bool useFadeOut) => ShowForm(null, formType, useFadeIn, useFadeOut, false);
        public static void ShowForm(Form parentForm, Type formType) => ShowForm(parentForm, formType, true, true, false);
        public static void ShowForm(Control parent, Type formType, bool useFadeIn, bool useFadeOut) => ShowForm(parent, formType, useFadeIn, useFadeOut, false);
        /// <summary>
        /// useFadeIn, useFadeOut and pendingTime are ignored, so the form appears at once without
        /// fading, whereas DevExpress can fade it in and, with a pendingTime, shows it only after
        /// that delay.
        /// </summary>
        public static void ShowForm(Control parent, Type formType, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened, int pendingTime = 0)
        {
            if (Default != null)
            {
                if (throwExceptionIfAlreadyOpened) throw new InvalidOperationException("Splash Form has already been shown");
                return;
            }
            var f = (Form)Activator.CreateInstance(formType);
            f.ShowInTaskbar = false;
            var owner = parent?.FindForm();
            if (owner != null && owner.IsHandleCreated) { f.StartPosition = FormStartPosition.CenterParent; f.Show(owner); }
            else f.Show();
            Default = new SplashScreenManager(f);
            Application.DoEvents();
        }

        public static void CloseForm() => CloseForm(false);
        public static void CloseForm(bool throwExceptionIfAlreadyClosed)
        {
            var d = Default;
            if (d == null)
            {
                if (throwExceptionIfAlreadyClosed) throw new InvalidOperationException("Splash Form has already been closed");
                return;
            }
            Default = null;
            d.form.Close();
            d.form.Dispose();
        }
        /// <summary>
        /// closingDelay and parentForm are ignored and the form closes at once, whereas DevExpress
        /// first waits closingDelay milliseconds.
        /// </summary>
        public static void CloseForm(bool throwExceptionIfAlreadyClosed, int closingDelay, Form parentForm) => CloseForm(throwExceptionIfAlreadyClosed);

        public void SetWaitFormCaption(string caption) { (form as XtraWaitForm.WaitForm)?.SetCaption(caption); Application.DoEvents(); }
        public void SetWaitFormDescription(string description) { (form as XtraWaitForm.WaitForm)?.SetDescription(description); Application.DoEvents(); }
    }
}

namespace DevExpress.XtraWaitForm
{
    public class WaitForm : XtraForm
    {
        public WaitForm() { FormBorderStyle = FormBorderStyle.FixedToolWindow; StartPosition = FormStartPosition.CenterScreen; ShowInTaskbar = false; }
        public virtual void SetCaption(string caption) { }
        public virtual void SetDescription(string description) { }
        public virtual void ProcessCommand(Enum cmd, object arg) { }
    }

    /// <summary>Caption and description text with a marquee bar.</summary>
    public class ProgressPanel : Panel
    {
        readonly Label caption = new Label { Dock = DockStyle.Top, Font = new System.Drawing.Font(Control.DefaultFont, System.Drawing.FontStyle.Bold), Height = 18 };
        readonly Label description = new Label { Dock = DockStyle.Top, Height = 18 };
        public ProgressPanel()
        {
            Controls.Add(new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee, Height = 12 });
            Controls.Add(description); Controls.Add(caption);
        }
        public string Caption { get => caption.Text; set => caption.Text = value; }
        public string Description { get => description.Text; set => description.Text = value; }
        public DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();
        public DevExpress.Utils.AppearanceObject AppearanceCaption { get; } = new DevExpress.Utils.AppearanceObject();
        public bool ShowCaption { get; set; } = true;
    }
}

namespace DevExpress.Skins
{
    public static class SkinManager
    {
        /// <summary>
        /// This does nothing here, whereas in DevExpress it makes forms draw skinned title bars and
        /// borders.
        /// </summary>
        public static void EnableFormSkins() { }
    }
}
