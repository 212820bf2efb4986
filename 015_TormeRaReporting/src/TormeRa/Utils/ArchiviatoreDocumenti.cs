/*
 * Turns files on disk into archived Documento records of one condominium, each with optional
 * Allegato attachments, and stores the file contents through DocumentStorageManager. A caller
 * first seeds ImpostazioniPredefinite and then calls ConfiguraArchiviazione. That call either
 * accepts the defaults (SkipDialog) or lets the user edit them, writing the answers back into
 * ImpostazioniPredefinite and Categoria. For each file the caller takes a fresh InfoArchiviazione
 * from GetInfoArchiviazione, adds the file and links, and passes it to ArchiviaDocumento, which
 * builds and commits the records in its own UnitOfWork. Categoria is the state the steps share:
 * nothing is saved until it is set.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using TormeRa.DocumentStorage;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;

namespace TormeRa.Utils
{
    /// <summary>
    /// Archives documents of a condominium: each one becomes a Documento (with its Allegati) in the
    /// chosen category, its file stored through DocumentStorageManager.
    /// </summary>
    public class ArchiviatoreDocumenti : IArchiviatoreDocumenti
    {
        /// <summary>
        /// Supplies the categories listed by the dialog and the data layer behind every UnitOfWork
        /// that ArchiviaDocumento opens.
        /// </summary>
        private readonly Condominio _condominio;

        public ArchiviatoreDocumenti(Condominio condominio)
        {
            _condominio = condominio;
        }

        /// <summary>
        /// Shared defaults. Data is taken when the instance is created, and the dialog writes
        /// Titolo, Descrizione and Note back here, so later GetInfoArchiviazione calls see the
        /// confirmed values.
        /// </summary>
        public InfoArchiviazione ImpostazioniPredefinite { get; } = new InfoArchiviazione { Data = DateTime.Today };

        /// <summary>When true ConfiguraArchiviazione accepts the defaults without asking.</summary>
        public bool SkipDialog { get; set; }

        /// <summary>
        /// Set by the dialog or directly by the caller. ArchiviaDocumento refuses to save while it
        /// is null, and it reloads the category by Id in its own UnitOfWork.
        /// </summary>
        public CategoriaDocumenti Categoria { get; set; }

        /// <summary>A new InfoArchiviazione holding the defaults, to be completed for one document.</summary>
        public InfoArchiviazione GetInfoArchiviazione()
        {
            // Only these four values are copied into a new object, so filling the file, subject or
            // supplier for one document never alters the defaults used for the next one.
            var d = ImpostazioniPredefinite;
            return new InfoArchiviazione { Data = d.Data, Titolo = d.Titolo, Descrizione = d.Descrizione, Note = d.Note };
        }

        /// <summary>
        /// The user confirms title, description, notes and category of the archived documents;
        /// false when he cancels. A category is required.
        /// </summary>
        public bool ConfiguraArchiviazione()
        {
            // Returns true even while Categoria is still null; in that case ArchiviaDocumento
            // later returns false.
            if (SkipDialog)
                return true;
            // This list order is also the order of the combo items, so a combo index maps straight
            // back to a category in this list.
            var categorie = _condominio.CategorieDocumenti.OrderBy(c => c.Ordinamento).ThenBy(c => c.Titolo).ToList();
            using (var f = new XtraForm { Text = "Archiviazione documenti", ClientSize = new Size(460, 300), StartPosition = FormStartPosition.CenterParent, FormBorderStyle = FormBorderStyle.FixedDialog })
            {
                var panel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
                panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100));
                panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
                var teTitolo = new TextBox { Name = "teTitolo", Dock = DockStyle.Fill, Text = ImpostazioniPredefinite.Titolo };
                // The description is locked only when DescrizioneOptions exists and its ReadOnly
                // is true; null options leave it editable.
                var teDescrizione = new TextBox { Name = "teDescrizione", Dock = DockStyle.Fill, Multiline = true, Height = 90, Text = ImpostazioniPredefinite.Descrizione, ReadOnly = ImpostazioniPredefinite.DescrizioneOptions?.ReadOnly == true };
                var teNote = new TextBox { Name = "teNote", Dock = DockStyle.Fill, Multiline = true, Height = 60, Text = ImpostazioniPredefinite.Note };
                var cbCategoria = new ComboBox { Name = "cbCategoria", Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
                cbCategoria.Items.AddRange(categorie.Select(c => (object)c.DescrizioneLookup).ToArray());
                // Matched by Id, so a Categoria loaded in another session still preselects its
                // item. FindIndex gives -1, meaning no selection, when that category is not among
                // this condominium's categories.
                cbCategoria.SelectedIndex = Categoria == null ? -1 : categorie.FindIndex(c => c.Id == Categoria.Id);
                // Each label/control pair fills one row: the label goes in column 0 and the
                // control in column 1 of the current RowCount, which is then incremented, giving
                // rows 0 to 3.
                foreach (var (etichetta, controllo) in new (string, Control)[] { ("Titolo", teTitolo), ("Descrizione", teDescrizione), ("Note", teNote), ("Categoria", cbCategoria) })
                {
                    panel.Controls.Add(new Label { Text = etichetta, AutoSize = true }, 0, panel.RowCount);
                    panel.Controls.Add(controllo, 1, panel.RowCount++);
                }
                var bbConferma = new SimpleButton { Text = "Conferma", DialogResult = DialogResult.OK };
                var bbAnnulla = new SimpleButton { Text = "Annulla", DialogResult = DialogResult.Cancel };
                var pulsanti = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
                // With right-to-left flow the first control added, Annulla, sits at the right edge
                // and Conferma sits to its left.
                pulsanti.Controls.AddRange(new Control[] { bbAnnulla, bbConferma });
                f.Controls.Add(panel);
                f.Controls.Add(pulsanti);
                f.AcceptButton = bbConferma;
                f.CancelButton = bbAnnulla;
                // Confirming without a category shows an error and reopens the same form with the
                // typed values kept. Annulla or closing the form ends the loop with false and
                // leaves the defaults and Categoria untouched.
                while (f.ShowDialog() == DialogResult.OK)
                {
                    if (cbCategoria.SelectedIndex < 0)
                    {
                        Msg.Error("Selezionare la categoria dei documenti");
                        continue;
                    }
                    ImpostazioniPredefinite.Titolo = teTitolo.Text;
                    ImpostazioniPredefinite.Descrizione = teDescrizione.Text;
                    ImpostazioniPredefinite.Note = teNote.Text;
                    // Valid because the combo items were added in the order of categorie.
                    Categoria = categorie[cbCategoria.SelectedIndex];
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Saves the document and its attachments; without a file it is saved only when
        /// saveWithoutDoc. False when there is no category or nothing to save.
        /// </summary>
        public bool ArchiviaDocumento(InfoArchiviazione dati, bool saveWithoutDoc = false)
        {
            if (Categoria == null || (dati.FileInfo == null && !saveWithoutDoc))
                return false;
            // A separate UnitOfWork on the condominium's data layer, so objects from other
            // sessions are fetched again by key. Nothing is written until CommitChanges, so an
            // exception before that point saves no Documento or Allegato.
            using (var uow = new UnitOfWork(_condominio.Session.DataLayer))
            {
                // An unset Data (the DateTime default) becomes today; Soggetto and Fornitore stay
                // null when they are not given.
                var doc = new Documento(uow)
                {
                    Categoria = uow.GetObjectByKey<CategoriaDocumenti>(Categoria.Id),
                    Titolo = dati.Titolo,
                    Descrizione = dati.Descrizione,
                    Note = dati.Note,
                    Data = dati.Data == default ? DateTime.Today : dati.Data,
                    Soggetto = dati.Soggetto == null ? null : uow.GetObjectByKey<Soggetto>(dati.Soggetto.Id),
                    Fornitore = dati.Fornitore == null ? null : uow.GetObjectByKey<Fornitore>(dati.Fornitore.Id),
                    InvioModalitaArchiviazione = dati.InvioModalitaArchiviazione,
                    InvioModalitaRecapito = dati.InvioModalitaRecapito,
                    InvioOperatore = dati.InvioOperatore,
                    InvioData = dati.InvioData,
                };
                if (dati.FileInfo != null)
                    Memorizza(doc, dati.NomeFile, dati.FileInfo);
                // Attachments without a FileInfo are skipped without error; each stored attachment
                // takes its Titolo as its file name.
                foreach (var a in dati.Allegati.Where(a => a.FileInfo != null))
                    Memorizza(new Allegato(uow) { Documento = doc }, a.Titolo, a.FileInfo);
                uow.CommitChanges();
            }
            return true;
        }

        /// <summary>
        /// Fills name, extension and size of a Documento or Allegato from the file, then hands the
        /// full path to storage. A blank name falls back to the file name without extension: for
        /// fattura.pdf with nome "" this gives NomeFile "fattura" and Estensione ".pdf", with
        /// Dimensione in bytes. The file must exist, because FileInfo.Length throws otherwise.
        /// </summary>
        private static void Memorizza(DocumentoArchivio doc, string nome, FileInfo file)
        {
            doc.NomeFile = string.IsNullOrWhiteSpace(nome) ? Path.GetFileNameWithoutExtension(file.Name) : nome;
            doc.Estensione = file.Extension;
            doc.Dimensione = file.Length;
            DocumentStorageManager.StoreDocument(doc, file.FullName);
        }
    }
}
