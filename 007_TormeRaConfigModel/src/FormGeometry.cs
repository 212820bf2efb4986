using TormeRa.Common;
using TormeRa.Common.ValueConverters;
using DevExpress.Xpo;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TormeRa.ConfigModel
{
    /// <summary>
    /// A saved window position and state per user and form name.
    /// </summary>
    public class FormGeometry : Entity<Guid>
    {
        public FormGeometry()
            : base()
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        public FormGeometry(Session session) : base(session)
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        private Utente _utente;
        [Association("Utente-FormGeometry")]
        [DisplayName("Utente")]
        public Utente Utente
        {
            get
            {
                return _utente;
            }
            set
            {
                SetPropertyValue("Utente", ref _utente, value);
            }
        }
        /// <summary>
        /// No Size attribute, so the column takes XPO's default string length. Longer form names
        /// will not fit.
        /// </summary>
        private string _formName;
        [DisplayName("FormName")]
        public string FormName
        {
            get
            {
                return _formName;
            }
            set
            {
                SetPropertyValue("FormName", ref _formName, value);
            }
        }
        /// <summary>
        /// Rectangle has no column type of its own. The converter turns it into a storable value
        /// and back.
        /// </summary>
        private Rectangle _windowPosition;
        [DisplayName("WindowPosition")]
        [ValueConverter(typeof(RectangleValueConverter))]
        public Rectangle WindowPosition
        {
            get
            {
                return _windowPosition;
            }
            set
            {
                SetPropertyValue("WindowPosition", ref _windowPosition, value);
            }
        }
        /// <summary>
        /// Stored as the FormWindowState integer.
        /// </summary>
        private FormWindowState _windowState;
        [DisplayName("WindowState")]
        public FormWindowState WindowState
        {
            get
            {
                return _windowState;
            }
            set
            {
                SetPropertyValue("WindowState", ref _windowState, value);
            }
        }
    }
}
