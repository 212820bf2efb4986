using System.Drawing;
using System.Windows.Forms;

namespace TormeRa.AssembleaOffline
{
    /// <summary>
    /// Splash shown by Program.Main while the program configures itself; AssembleeManager closes it
    /// on load.
    /// </summary>
    public class SplashScreen : DevExpress.XtraSplashScreen.SplashScreen
    {
        public SplashScreen()
        {
            ClientSize = new Size(400, 120);
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                Text = "RaldaVik Suite\nAssemblee Offline\n\nAvvio in corso...",
                Font = new Font("Tahoma", 12F, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleCenter,
            });
        }
    }
}
