/*
 * Wrappers around DevExpress SplashScreenManager that show a SuiteWaitForm over a form or a user
 * control, update its caption and description, and close it. Caption and Message call Open before
 * each update, and exceptions from showing or updating are swallowed. Close is not wrapped, and it
 * closes the default wait form whichever wrapper opened it.
 */
using TormeRa.Forms;
using DevExpress.XtraSplashScreen;
using System;
using System.Windows.Forms;

namespace TormeRa.Utils
{
    public class WaitUtils
    {
        private Form _parentForm;
        private readonly string _titolo;

        public WaitUtils(Form parentForm, string titolo)
        {
            _parentForm = parentForm;
            _titolo = titolo;
        }

        public void Open()
        {
            try
            {
                if (_parentForm != null)
                    SplashScreenManager.ShowForm(_parentForm, typeof(SuiteWaitForm), false, false, false, 500);
                if (SplashScreenManager.Default != null)
                {
                    SplashScreenManager.Default.SetWaitFormCaption(_titolo);
                    SplashScreenManager.Default.SetWaitFormDescription("attendere...");
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Open runs first and resets the caption to _titolo and the description to "attendere...".
        /// The new caption then replaces the title while the description stays reset.
        /// </summary>
        public void Caption(String titolo)
        {
            Open();
            try
            {
                // There is no Default null check here: with no wait form open, the exception is
                // caught and the caption is not set.
                SplashScreenManager.Default.SetWaitFormCaption(titolo);
            }
            catch { }
        }
        /// <summary>
        /// Because Open runs first, after Caption("A") a call to Message("B") shows caption _titolo
        /// again, not "A", with description "B".
        /// </summary>
        public void Message(String messaggio)
        {
            Open();
            try
            {
                if (SplashScreenManager.Default != null)
                    SplashScreenManager.Default.SetWaitFormDescription(messaggio);
            }
            catch { }
        }

        public void Close()
        {
            SplashScreenManager.CloseForm(false);
        }

    }

    public class ControlWaitUtils
    {
        private UserControl _parentControl;
        private readonly string _titolo;

        public ControlWaitUtils(UserControl control, string titolo)
        {
            _parentControl = control;
            _titolo = titolo;
        }

        public void Open()
        {
            try
            {
                // Unlike WaitUtils.Open, there is no parent null check, and any failure from
                // showing or updating is caught silently.
                SplashScreenManager.ShowForm(_parentControl, typeof(SuiteWaitForm), false, false);
                SplashScreenManager.Default.SetWaitFormCaption(_titolo);
                SplashScreenManager.Default.SetWaitFormDescription("attendere...");
            }
            catch { }

        }

        public void Message(String messaggio)
        {
            // As in WaitUtils, reopening restores the caption to _titolo before the description is
            // replaced.
            Open();

            try { SplashScreenManager.Default.SetWaitFormDescription(messaggio); }
            catch { }
        }

        public void Close()
        {
            SplashScreenManager.CloseForm(false);
        }

    }

}
