/*
 * Persistent row that stores the schema version reached for each application key; DatabaseUpgrade
 * reads and writes the SUITECONFIG row.
 */
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.DatabaseUpgrade
{
    public class DatabaseVersion : XPBaseObject
    {
        public DatabaseVersion()
            : base()
        {
        }

        public DatabaseVersion(Session session)
            : base(session)
        {
        }

        private string _application;
        /// <summary>
        /// Application is the primary key, capped at 20 characters, so there is one row per
        /// application name.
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
        /// Holds upgrade numbers such as 20161018 as a double; comparing them with
        /// IDbUpgrade.Versione decides which upgrades run.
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
