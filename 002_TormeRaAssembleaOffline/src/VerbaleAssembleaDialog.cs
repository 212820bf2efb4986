/*
 * A single UnitOfWork, opened in the constructor, lives as long as the dialog. Attendance, chair,
 * secretary and the completed flag stay pending in it until Salva commits; Annulla and Dispose
 * drop them. The document itself lives in a RichEditDocumentServer, and the RichTextBox shows only
 * its plain text. Before each template is appended, AggiornaTesto writes the user's typing back
 * into the document, and MostraVerbale refreshes the editor afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using TormeRa.Dto.Assemblee;
using TormeRa.Forms;
using TormeRa.Model.Assemblee;
using TormeRa.Reporting.MODELLI;
using TormeRa.Reporting.ModelloDataSources;
using TormeRa.Reporting.ModelloDataSources.Assemblee;
using TormeRa.Utils;

namespace TormeRa.AssembleaOffline
{
    /// <summary>
    /// The minutes of one call of a meeting, on the default data layer (the archive opened by
    /// AssembleeManager). Appello runs the roll call and fills the opening and roll-call parts from
    /// the built-in templates; Chiusura appends the closing and signature templates chosen; the text
    /// can be edited. Salva writes the attendance, chair, secretary and the DOCX minutes of the call.
    /// </summary>
    public class VerbaleAssembleaDialog : ObservableForm
    {
        /// <summary>
        /// Never committed except in bbSalva_Click; disposing it without a commit discards every
        /// pending change.
        /// </summary>
        private readonly UnitOfWork _uow;
        private readonly Assemblea _assemblea;
        private readonly TipoSvolgimento _tipoSvolgimento;
        private readonly RichEditDocumentServer _server = new RichEditDocumentServer();

        private LabelControl lblAssemblea;
        private RichTextBox txtVerbale;
        private SimpleButton bbAppello;
        private SimpleButton bbChiusura;
        private SimpleButton bbSalva;
        private SimpleButton bbAnnulla;

        public VerbaleAssembleaDialog(Guid idAssemblea, TipoSvolgimento tipoSvolgimento)
        {
            _uow = new UnitOfWork();
            // If no meeting has that key this returns null, and the label text on the next lines
            // throws.
            _assemblea = _uow.GetObjectByKey<Assemblea>(idAssemblea);
            _tipoSvolgimento = tipoSvolgimento;

            InitializeComponent();

            lblAssemblea.Text = string.Format("{0} - {1} {2:dd/MM/yyyy HH:mm}", _assemblea.Gestione.Condominio.Denominazione,
                tipoSvolgimento == TipoSvolgimento.PrimaConvocazione ? "PRIMA CONVOCAZIONE" : "SECONDA CONVOCAZIONE", _assemblea.GetDataSvolgimento(tipoSvolgimento));

            // Any value other than PrimaConvocazione selects the second-call minutes.
            var verbale = tipoSvolgimento == TipoSvolgimento.PrimaConvocazione ? _assemblea.VerbalePrimaConvocazione : _assemblea.VerbaleSecondaConvocazione;
            if (verbale != null)
            {
                // Minutes saved earlier are loaded as OpenXml so they can be edited further; with
                // none saved, the document starts empty.
                using (var ms = new MemoryStream(verbale))
                    _server.LoadDocument(ms, DocumentFormat.OpenXml);
            }

            MostraVerbale();
        }

        private void bbAppello_Click(object sender, EventArgs e)
        {
            using (var dlg = new AppelloDialog(_assemblea, _tipoSvolgimento))
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;

                // Only pending in _uow; nothing reaches the archive until Salva.
                SalvaPresenze(dlg.RigheAppello);
                _assemblea.Presidente = dlg.Presidente;
                _assemblea.Segretario = dlg.Segretario;
                _assemblea.AppelloCompletato = true;

                // Each part sits in its bookmark, so a new roll call replaces the previous one.
                AggiornaTesto();
                // The data source is built through a lambda, so it is created only when the
                // template has content; a default template without DocumentData adds nothing.
                AggiungiModello(ModelliUtils.GetModelloPredefinito(DefinizioneModello.Assemblee.APERTURA_VERBALE), () => new AperturaChiusuraVerbale(_assemblea, _tipoSvolgimento), "APERTURA");
                AggiungiModello(ModelliUtils.GetModelloPredefinito(DefinizioneModello.Assemblee.APPELLO), () => new Appello(_assemblea, _tipoSvolgimento, dlg.RigheAppello), "APPELLO");
                MostraVerbale();
            }
        }

        /// <summary>The roll call replaces the attendance saved before: one row per person, with the units they vote for.</summary>
        private void SalvaPresenze(List<RigaAppello> righeAppello)
        {
            // Every earlier presence of the meeting is deleted before the new rows are built, so
            // calling Appello again does not duplicate attendance.
            _uow.Delete(_assemblea.Presenze);
            foreach (var riga in righeAppello)
            {
                // One presence per roll-call row; its state comes from the row's GetStatoPresenza.
                var presenza = new PresenzaSoggetto(_uow)
                {
                    Assemblea = _assemblea,
                    Soggetto = riga.Soggetto,
                    Stato = riga.GetStatoPresenza(),
                    Delegato = riga.Delegato,
                    Remoto = riga.Remoto,
                };
                // Each unit row of the person becomes one voting role, carrying millesimi, role
                // share and both the resolution and voting-right flags for each kind.
                foreach (var u in riga.Unita)
                {
                    new RuoloVotazioneUnita(_uow)
                    {
                        Presenza = presenza,
                        Unita = u.Unita,
                        Millesimi = u.Millesimi,
                        Ruolo = u.Ruolo,
                        TipoRuolo = u.TipoRuolo,
                        DelibereOrdinarie = u.DelibereOrdinarie,
                        DelibereStraordinarie = u.DelibereStraordinarie,
                        DelibereConduzione = u.DelibereConduzione,
                        DirittoVotoOrdinarie = u.DirittoVotoOrdinarie,
                        DirittoVotoStraordinarie = u.DirittoVotoStraordinarie,
                        DirittoVotoConduzione = u.DirittoVotoConduzione,
                    };
                }
            }
        }

        private void bbChiusura_Click(object sender, EventArgs e)
        {
            using (var dlg = new ChiusuraAssembleaDialog(_assemblea.Gestione.Condominio.Studio))
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;

                AggiornaTesto();
                AggiungiModello(dlg.Chiusura, () => new AperturaChiusuraVerbale(_assemblea, _tipoSvolgimento), "CHIUSURA");

                // PosizioneFirma: 0 on every page (page footer), 1 at the end, 2 no signature space.
                if (dlg.Firma != null && dlg.PosizioneFirma == 0)
                {
                    // Only the first section's footer is replaced.
                    var sezione = _server.Document.Sections[0];
                    var piede = sezione.BeginUpdateFooter();
                    // The old footer is cleared first, so running Chiusura again does not stack
                    // signatures.
                    piede.Delete(piede.Range);
                    ModelliUtils.InsertDocument(piede, piede.Range.End, dlg.Firma.DocumentData, new FirmaVerbale(_assemblea));
                    sezione.EndUpdateFooter(piede);
                }
                else if (dlg.PosizioneFirma == 1)
                {
                    // With position 1 and no signature template, AggiungiModello adds nothing.
                    AggiungiModello(dlg.Firma, () => new FirmaVerbale(_assemblea), "FIRMA");
                }
                MostraVerbale();
            }
        }

        /// <summary>
        /// The template is skipped when it or its DocumentData is null; segnalibro names the
        /// bookmark the appended part is placed in.
        /// </summary>
        private void AggiungiModello(ModelloDocumentoTmp modello, Func<BaseModelloDataSource> dati, string segnalibro)
        {
            if (modello?.DocumentData == null) return;
            ModelliUtils.AppendDocument(_server.Document, modello.DocumentData, dati(), segnalibro);
        }

        /// <summary>Text typed in the editor goes back into the document (its page footer is kept).</summary>
        private void AggiornaTesto()
        {
            // If the editor was not changed, the document keeps its formatting. If it was changed,
            // the whole body is replaced by the plain text from the editor.
            if (!txtVerbale.Modified) return;
            var doc = _server.Document;
            doc.Delete(doc.Range);
            doc.AppendText(txtVerbale.Text);
            txtVerbale.Modified = false;
        }

        private void MostraVerbale()
        {
            // Resetting Modified means later AggiornaTesto calls react only to the user's typing,
            // not to this refresh.
            txtVerbale.Text = _server.Text;
            txtVerbale.Modified = false;
        }

        private void bbSalva_Click(object sender, EventArgs e)
        {
            // Typed text is written back first, so the saved DOCX includes it.
            AggiornaTesto();
            byte[] verbale;
            using (var ms = new MemoryStream())
            {
                _server.SaveDocument(ms, DocumentFormat.OpenXml);
                verbale = ms.ToArray();
            }

            if (_tipoSvolgimento == TipoSvolgimento.PrimaConvocazione)
            {
                _assemblea.VerbalePrimaConvocazione = verbale;
                _assemblea.VerbalePrimaConvocazionePresente = true;
            }
            else
            {
                _assemblea.VerbaleSecondaConvocazione = verbale;
                _assemblea.VerbaleSecondaConvocazionePresente = true;
            }

            // Commits together the attendance from Appello, chair, secretary, the completed flag
            // and the minutes.
            _uow.CommitChanges();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void bbAnnulla_Click(object sender, EventArgs e)
        {
            // Answering no leaves the dialog open with everything unchanged.
            if (!Msg.Confirm("Chiudere il verbale senza salvare ?")) return;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _uow.Dispose();
                _server.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblAssemblea = new LabelControl();
            txtVerbale = new RichTextBox();
            bbAppello = new SimpleButton();
            bbChiusura = new SimpleButton();
            bbSalva = new SimpleButton();
            bbAnnulla = new SimpleButton();
            SuspendLayout();
            lblAssemblea.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            lblAssemblea.Appearance.Options.UseFont = true;
            lblAssemblea.Location = new System.Drawing.Point(12, 12);
            lblAssemblea.Name = "lblAssemblea";
            txtVerbale.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtVerbale.Location = new System.Drawing.Point(12, 44);
            txtVerbale.Name = "txtVerbale";
            txtVerbale.Size = new System.Drawing.Size(760, 460);
            bbAppello.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            bbAppello.ImageOptions.Image = Icons16.Ok;
            bbAppello.Location = new System.Drawing.Point(12, 514);
            bbAppello.Name = "bbAppello";
            bbAppello.Size = new System.Drawing.Size(100, 30);
            bbAppello.Text = "Appello";
            bbAppello.Click += bbAppello_Click;
            bbChiusura.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            bbChiusura.Location = new System.Drawing.Point(118, 514);
            bbChiusura.Name = "bbChiusura";
            bbChiusura.Size = new System.Drawing.Size(100, 30);
            bbChiusura.Text = "Chiusura";
            bbChiusura.Click += bbChiusura_Click;
            bbSalva.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            bbSalva.ImageOptions.Image = Icons16.Ok;
            bbSalva.Location = new System.Drawing.Point(566, 514);
            bbSalva.Name = "bbSalva";
            bbSalva.Size = new System.Drawing.Size(100, 30);
            bbSalva.Text = "Salva";
            bbSalva.Click += bbSalva_Click;
            bbAnnulla.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            bbAnnulla.ImageOptions.Image = Icons16.cancel;
            bbAnnulla.Location = new System.Drawing.Point(672, 514);
            bbAnnulla.Name = "bbAnnulla";
            bbAnnulla.Size = new System.Drawing.Size(100, 30);
            bbAnnulla.Text = "Annulla";
            bbAnnulla.Click += bbAnnulla_Click;
            ClientSize = new System.Drawing.Size(784, 556);
            Controls.Add(lblAssemblea);
            Controls.Add(txtVerbale);
            Controls.Add(bbAppello);
            Controls.Add(bbChiusura);
            Controls.Add(bbSalva);
            Controls.Add(bbAnnulla);
            Name = "VerbaleAssembleaDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Verbale Assemblea";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
