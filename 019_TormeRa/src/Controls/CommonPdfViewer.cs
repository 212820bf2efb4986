using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TormeRa.Core.Logging;

namespace TormeRa.Controls
{
    /// <summary>
    /// Panel holding the PDF document of a screen: its name, a save command (raising SaveRequest)
    /// and a close command. No PDF renderer is available to the library: the document is not drawn,
    /// and printing hands the file to the system's print command.
    /// </summary>
    public class CommonPdfViewer : XtraUserControl
    {
        private static readonly ILog Log = LogProvider.GetCurrentClassLogger();

        private readonly LabelControl lblDocumento = new LabelControl { Dock = DockStyle.Fill, Text = "Nessun documento" };
        private readonly SimpleButton bbSalva = new SimpleButton { Text = "Salva", Dock = DockStyle.Right };
        private readonly SimpleButton bbChiudi = new SimpleButton { Text = "Chiudi", Dock = DockStyle.Right };
        private bool _canSave, _canClose = true;

        public event EventHandler SaveRequest;

        public CommonPdfViewer()
        {
            var barra = new PanelControl { Dock = DockStyle.Top, Height = 30 };
            barra.Controls.Add(lblDocumento);
            barra.Controls.Add(bbSalva);
            barra.Controls.Add(bbChiudi);
            Controls.Add(barra);
            bbSalva.Visible = _canSave;
            bbSalva.Click += (s, e) => SaveRequest?.Invoke(this, EventArgs.Empty);
            bbChiudi.Click += (s, e) => CloseDocument();
        }

        public bool CanSave { get => _canSave; set { _canSave = value; bbSalva.Visible = value; } }
        public bool CanClose { get => _canClose; set { _canClose = value; bbChiudi.Visible = value; } }

        /// <summary>The document shown, or null.</summary>
        public string FileName { get; private set; }

        public void LoadFile(string fileName)
        {
            FileName = fileName;
            lblDocumento.Text = fileName == null ? "Nessun documento" : Path.GetFileName(fileName);
        }

        public void CloseDocument() => LoadFile(null);

        public void Print()
        {
            if (FileName == null) return;
            try
            {
                Process.Start(new ProcessStartInfo(FileName) { Verb = "print", UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Log.ErrorException("Stampa {0}", ex, FileName);
            }
        }
    }
}
