/*
 * Previews a template's plain text beside a tree of its merge fields and a title box; Genera
 * passes the untouched template bytes and the typed title to the generator, so the preview never
 * affects what is sent.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using TormeRa.Reporting.DocGen;
using TormeRa.Reporting.MODELLI;
using TormeRa.Reporting.ModelloDataSources;

namespace TormeRa.Reporting.Comunicazioni
{
    /// <summary>
    /// Shows a communication template with the fields it can use; "Genera" hands the template to the generator,
    /// which builds one document per recipient.
    /// </summary>
    public class ComunicazioneEditor : XtraForm
    {
        private readonly byte[] _documentData;
        private readonly IGeneratoreDocumenti _generatore;
        private readonly TextEdit _titolo = new TextEdit { Dock = DockStyle.Top };

        public ComunicazioneEditor(TormeRa.Model.Studi.StudioAmministratori studio, DefinizioneModello definizione, MergeFieldDefinition campi, byte[] documentData,
            BaseModelloDataSource esempio, IGeneratoreDocumenti generatore, string titolo)
        {
            _documentData = documentData;
            _generatore = generatore;
            Text = definizione?.Descrizione;
            Size = new Size(800, 600);
            _titolo.Text = titolo;

            var campiTree = new TreeView { Dock = DockStyle.Left, Width = 250 };
            // The root field itself is not shown; only its children become top-level nodes.
            if (campi != null) foreach (var c in campi.Figli) campiTree.Nodes.Add(Nodo(c));
            var anteprima = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true };
            // The bytes are read as DOCX and only their text is kept, so formatting and fields
            // show as plain text; the server is disposed right after.
            if (documentData != null)
            {
                using (var server = new RichEditDocumentServer())
                using (var ms = new MemoryStream(documentData))
                {
                    server.LoadDocument(ms, DocumentFormat.OpenXml);
                    anteprima.Text = server.Text;
                }
            }
            var genera = new SimpleButton { Text = "Genera", Dock = DockStyle.Bottom };
            genera.Click += (s, e) => Genera();
            // The Fill control is added first so WinForms docks it last, giving it the space left
            // by the tree, title and button.
            Controls.Add(anteprima);
            Controls.Add(campiTree);
            Controls.Add(_titolo);
            Controls.Add(genera);
        }

        private static TreeNode Nodo(MergeFieldDefinition campo)
        {
            // Each node keeps its field definition in Tag; Figli must not be null, and recursion
            // depth follows the nesting of fields.
            var n = new TreeNode($"{campo.Descrizione}  {campo.Tag}") { Tag = campo };
            foreach (var c in campo.Figli) n.Nodes.Add(Nodo(c));
            return n;
        }

        public void Genera()
        {
            _generatore.GeneraDocumenti(_documentData, _titolo.Text);
        }
    }
}
