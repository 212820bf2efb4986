using System.ComponentModel;
using System.Windows.Forms;
using TormeRa.Utils;

namespace TormeRa.Components
{
    /// <summary>
    /// Designer component showing the suite's wait form over its Form (or UserControl) while
    /// work runs: Start opens it, Message updates the text, End closes it.
    /// </summary>
    public class WaitManager : Component
    {
        public Form Form { get; set; }
        public UserControl UserControl { get; set; }
        public string Titolo { get; set; } = "Attendere";

        public void Start()
        {
            if (UserControl != null)
                new ControlWaitUtils(UserControl, Titolo).Open();
            else
                new WaitUtils(Form, Titolo).Open();
        }

        public void Message(string messaggio)
        {
            if (UserControl != null)
                new ControlWaitUtils(UserControl, Titolo).Message(messaggio);
            else
                new WaitUtils(Form, Titolo).Message(messaggio);
        }

        public void End()
        {
            new WaitUtils(Form, Titolo).Close();
        }
    }
}
