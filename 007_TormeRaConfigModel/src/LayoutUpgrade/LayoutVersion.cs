/*
 * Persistent row that records the layout version reached for each application key; LayoutUpgrade
 * uses the SUITE row.
 */
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.LayoutUpgrade
{
    public class LayoutVersion : XPBaseObject
    {
        public LayoutVersion()
            : base()
        {
        }

        public LayoutVersion(Session session)
            : base(session)
        {
        }

        private string _application;
        /// <summary>
        /// The key is capped at 20 characters, giving one row per application.
        /// </summary>
        [DisplayName("Application")]
        [Key]
        [Size(20)]
        public string Application
        {
            get
            {
                return _application;
            }
            set
            {
                SetPropertyValue("Application", ref _application, value);
            }
        }

        private double _versione;
        /// <summary>
        /// A double holding step numbers such as 20151022, compared with ILayoutUpgrade.Versione.
        /// </summary>
        [DisplayName("Versione")]
        public double Versione
        {
            get
            {
                return _versione;
            }
            set
            {
                SetPropertyValue("Versione", ref _versione, value);
            }
        }
    }
}
