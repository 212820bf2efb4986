/*
 * Fills a DevExpress wait form with one ProgressPanel. SetCaption and SetDescription go both to
 * the base form and to the panel, so texts sent to the wait form appear on the panel; until then
 * the panel shows its own defaults.
 */
using System.Windows.Forms;
using DevExpress.XtraWaitForm;

namespace TormeRa.Forms
{
    /// <summary>The suite's wait form: a caption, a description and a running bar.</summary>
    public class SuiteWaitForm : WaitForm
    {
        private readonly ProgressPanel progressPanel = new ProgressPanel { Dock = DockStyle.Fill, Caption = "Attendere", Description = "attendere..." };

        public SuiteWaitForm()
        {
            ClientSize = new System.Drawing.Size(260, 66);
            Controls.Add(progressPanel);
        }

        public override void SetCaption(string caption)
        {
            base.SetCaption(caption);
            progressPanel.Caption = caption;
        }

        public override void SetDescription(string description)
        {
            base.SetDescription(description);
            progressPanel.Description = description;
        }
    }
}
