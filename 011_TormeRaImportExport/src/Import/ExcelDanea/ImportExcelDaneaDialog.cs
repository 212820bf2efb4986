/*
 * Builds a condominium import from two Excel workbooks exported elsewhere and from the data typed
 * into the form. The handler checks the input first. It then reads the first sheet of the tables
 * workbook, whose header names the share columns and whose rows become TabelleXls objects, and the
 * list workbook, whose rows become ElencoXls objects with a role and expense percentages worked
 * out from their role codes. It copies a template workbook to a temporary file, fills its
 * Condominio, Gestione, Corpi, Unita and Intestatari sheets, saves it and passes it with the
 * chosen Studio to ExcelImporter. The Unita and Intestatari sheets share kv_codici_unita, which
 * maps each unit key to the unit code written for it.
 */
#region

using TormeRa.Common.Extensions;
using TormeRa.ConfigModel;
using TormeRa.Extensions;
using TormeRa.Forms;
using TormeRa.ImportExport.Import.Excel;
using TormeRa.Model;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Studi;
using TormeRa.Utils;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

#endregion

namespace TormeRa.ImportExport.Import.ExcelDanea {
    /// <summary>
    /// Dialog whose state is the selected studio and the two workbook paths, held in properties
    /// bound to editors; everything else is read straight from the controls when the import runs.
    /// </summary>
    public class ImportExcelDaneaDialog : ObservableForm {
        #region Properties

        /// <summary>
        /// Backing field for Studio; it stays null until the user picks an entry, and the
        /// validation step rejects that case.
        /// </summary>
        StudioAmministratori _studio;

        /// <summary>
        /// Bound to leStudi with OnPropertyChanged, so it follows the lookup selection at once; it
        /// is passed to the importer as the target.
        /// </summary>
        public StudioAmministratori Studio {
            get => _studio;
            set => SetProperty(ref _studio, value);
        }

        /// <summary>
        /// Path of the list workbook (units and their holders); it must point to an existing file
        /// before the import runs.
        /// </summary>
        string _fileXlsx_Elenco;

        public string FileXlsx_Elenco {
            get => _fileXlsx_Elenco;
            set => SetProperty(ref _fileXlsx_Elenco, value);
        }

        /// <summary>
        /// Path of the tables workbook (one row per unit with share columns from column 5 on); it
        /// must point to an existing file before the import runs.
        /// </summary>
        string _fileXlsx_Tabelle;

        public string FileXlsx_Tabelle {
            get => _fileXlsx_Tabelle;
            set => SetProperty(ref _fileXlsx_Tabelle, value);
        }

        #endregion

        /// <summary>
        /// InitializeComponent must run first, because the lines below touch the editors, the file
        /// dialog and uow that it creates.
        /// </summary>
        public ImportExcelDaneaDialog() {
            InitializeComponent();

            // Fills the management type combo from the TipoGestione enum; its NullText "-" is what
            // the validation step treats as "nothing chosen".
            icbeTipoGestione.AddEnumExtension(typeof(TipoGestione));

            // Both browse buttons share this one dialog, so the start folder set here is only the
            // value for the first browse.
            ofd.InitialDirectory = FileUtils.DirectoryTransito;

            // The last two arguments turn on formatting and push every change of EditValue into
            // Studio as soon as it happens.
            leStudi.DataBindings.Add(nameof(leStudi.EditValue), this, nameof(Studio), true,
                                     DataSourceUpdateMode.OnPropertyChanged);
            // The studio list is loaded once, through the form's uow, and sorted by Descrizione
            // before it is bound.
            leStudi.Properties.DataSource = SuiteApp.GetQueryStudi(uow).ToList()
                .OrderBy(x => x.Descrizione).ToList();

            // These two bindings use the default update mode, unlike the Studio binding above.
            beFileXlsx_Elenco.DataBindings.Add(nameof(beFileXlsx_Elenco.EditValue), this, nameof(FileXlsx_Elenco));
            beFileXlsx_Tabelle.DataBindings.Add(nameof(beFileXlsx_Tabelle.EditValue), this, nameof(FileXlsx_Tabelle));

        }

        /// <summary>
        /// Opens the shared file dialog for the list workbook and puts the chosen path into the
        /// editor that raised the event, which is bound to FileXlsx_Elenco.
        /// </summary>
        void BrowseForFile_Elenco(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
            // Returns without doing anything unless the sender is a ButtonEdit.
            if (!(sender is DevExpress.XtraEditors.ButtonEdit te)) {
                return;
            }

            if (ofd.ShowDialog() == DialogResult.OK) {
                // Remembers the folder of the chosen file, so the next browse, for either
                // workbook, starts there.
                ofd.InitialDirectory = Path.GetDirectoryName(ofd.FileName);
                te.EditValue = ofd.FileName;
            }
        }

        /// <summary>
        /// Same flow as BrowseForFile_Elenco, but the editor that raised the event is bound to
        /// FileXlsx_Tabelle.
        /// </summary>
        void BrowseForFile_Tabelle(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
            if (!(sender is DevExpress.XtraEditors.ButtonEdit te)) {
                return;
            }

            if (ofd.ShowDialog() == DialogResult.OK) {
                ofd.InitialDirectory = Path.GetDirectoryName(ofd.FileName);
                te.EditValue = ofd.FileName;
            }
        }

        /// <summary>
        /// Checks the fields in a fixed order and stops at the first failure, showing one message
        /// for it and returning false; returns true only when every check passes.
        /// </summary>
        bool VerifyUserInputData() {
            if (Studio == null) {
                Msg.Error("Selezionare lo Studio", this);
                return false;
            }

            // Blank or whitespace-only names fail, because the text is trimmed before the
            // comparison.
            if (txtDenominazioneCondominio.Text.Trim().Equals("")) {
                Msg.Error("Inserire la Denominazione del Condominio", this);
                return false;
            }

            if (txtCodiceFiscale.Text.Trim().Equals("")) {
                Msg.Error("Inserire il Codice Fiscale del Condominio", this);
                return false;
            }

            // IBAN is optional: an empty or blank field passes, but any other value must be
            // exactly 27 characters once trimmed, which is also the editor's MaxLength.
            if (!string.IsNullOrWhiteSpace(txtIBAN.Text) && txtIBAN.Text.Trim().Length != 27) {
                Msg.Error("IBAN non valido. Inserire un codice di 27 Caratteri", this);
                return false;
            }

            // "-" is the combo's NullText, so it counts as empty just like a blank text.
            if (icbeTipoGestione.Text.Equals("") || icbeTipoGestione.Text.Equals("-")) {
                Msg.Error("Inserire il Tipo Gestione", this);
                return false;
            }

            if (txtDescrizioneGestione.Text.Trim().Equals("")) {
                Msg.Error("Inserire la Descrizione della Gestione", this);
                return false;
            }

            // Only checks that the date editors show some text; it does not compare the start date
            // with the end date.
            if (dtInizioGestione.Text.Equals("")) {
                Msg.Error("Inserire la Data di inizio Gestione", this);
                return false;
            }

            if (dtFineGestione.Text.Equals("")) {
                Msg.Error("Inserire la Data di fine Gestione", this);
                return false;
            }

            // Both workbook paths go through FileUtils.EsisteFile, so a path that was never chosen
            // fails here before any file is opened.
            if (!FileUtils.EsisteFile(FileXlsx_Elenco)) {
                Msg.Error("File 'Elenco' inesistente!", this);
                return false;
            }

            if (!FileUtils.EsisteFile(FileXlsx_Tabelle)) {
                Msg.Error("File 'Tabelle MM' inesistente!", this);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the whole import: read both workbooks, merge them into a copy of the template, then
        /// start the importer on that copy. Every exception inside, including bad workbooks, ends
        /// in one error message.
        /// </summary>
        void bbImportExcelDaneaExecute_Click(object sender, EventArgs e) {
            try {
                if (!VerifyUserInputData()) {
                    return;
                }

                // Filled by the two reading blocks below and only read afterwards.
                var listeTB_XLS = new List<TabelleXls>();
                var listeEL_XLS = new List<ElencoXls>();

                #region Leggi Anagrafici

                // Stays null when the tables sheet has no share columns (four columns or fewer) or
                // is empty; later steps check for null before they use it.
                string[] nomi_millesimali = null;
                using (var excelPackage_TB = new ExcelPackage(new FileInfo(FileXlsx_Tabelle))) {
                    // Only the sheet at index 1 of each workbook is read; any other sheets are
                    // ignored.
                    var wks_tb = excelPackage_TB.Workbook.Worksheets[1];
                    // An empty sheet has a null Dimension, and then nothing is read from this
                    // workbook.
                    if (wks_tb != null && wks_tb.Dimension != null) {
                        int tot_Colonne = wks_tb.Dimension.End.Column;
                        // Share names come from header row 1, columns 5 onward. With 7 used
                        // columns the array has 3 entries, and column 5 goes to index 0, column 7
                        // to index 2.
                        if (tot_Colonne > 4) {
                            nomi_millesimali = new string[tot_Colonne - 4];
                            for (int i = 5; i <= tot_Colonne; i++) {
                                nomi_millesimali[i - 5] = wks_tb.Get<string>(1, i) ?? "";
                            }
                        }

                        // Data starts at row 2, and every row up to the last used one becomes an
                        // entry, blank rows in between included.
                        int tot_rows_tb = wks_tb.Dimension.End.Row;
                        for (int i = 2; i <= tot_rows_tb; i++) {
                            listeTB_XLS.Add(new TabelleXls(wks_tb, i));
                        }
                    }
                }

                // Opened after the tables workbook has been closed, so only one package is open at
                // a time.
                using (var excelPackage_EL = new ExcelPackage(new FileInfo(FileXlsx_Elenco))) {
                    var wks_el = excelPackage_EL.Workbook.Worksheets[1];
                    if (wks_el != null && wks_el.Dimension != null) {
                        int tot_rows_el = wks_el.Dimension.End.Row;
                        for (int i = 2; i <= tot_rows_el; i++) {
                            listeEL_XLS.Add(new ElencoXls(wks_el, i));
                        }

                        // Works out Ruolo and the four expense percentages from the role code in
                        // column 8; the code is lowercased first, so letter case does not matter.
                        // A code not handled below leaves Ruolo null and the percentages at 0.
                        foreach (var el in listeEL_XLS) {
                            var ruolo_xls = el.Ruolo_Xls.ToLower();
                            // The codes "co" and "as" get the same result: role "I", with all
                            // condominium expenses.
                            if (ruolo_xls.Equals("co")) {
                                el.Ruolo = "I";
                                el.Spese_Cond = 100;
                                el.Spese_Prop = 0;
                                el.Spese_Usuf = 0;
                                el.Spese_NProp = 0;
                            } else if (ruolo_xls.Equals("as")) {
                                el.Ruolo = "I";
                                el.Spese_Cond = 100;
                                el.Spese_Prop = 0;
                                el.Spese_Usuf = 0;
                                el.Spese_NProp = 0;
                            } else if (ruolo_xls.Equals("us")) {
                                el.Ruolo = "U";
                                el.Spese_Cond = 0;
                                el.Spese_Prop = 0;
                                el.Spese_Usuf = 100;
                                el.Spese_NProp = 0;
                            } else if (ruolo_xls.Equals("pr")) {
                                // Verifica se ci sono casi con più di un record per unità (quindi esclude intestatario che ha solo ruolo proprietario)
                                var elem = listeEL_XLS.Where(item =>
                                    item.Palazzina.Equals(el.Palazzina) &&
                                    item.Gruppo_unita.Equals(el.Gruppo_unita) &&
                                    item.Progressivo == el.Progressivo).ToList();
                                // The match list includes el itself, so a count of 1 means the
                                // owner is the unit's only row and takes both condominium and
                                // ownership expenses as "P/I".
                                if (elem.Count() <= 1) {
                                    el.Ruolo = "P/I";
                                    el.Spese_Cond = 100;
                                    el.Spese_Prop = 100;
                                    el.Spese_Usuf = 0;
                                    el.Spese_NProp = 0;
                                } else {
                                    // The checks run in the order co, us, as, and the first match
                                    // wins. For example, a unit with rows "pr" and "us" gives the
                                    // owner "NP" with 100 bare-ownership expenses, while the "us"
                                    // row stays "U".
                                    var cnt_co = elem.Where(item => item.Ruolo_Xls.ToLower().Equals("co")).Count();
                                    var cnt_us = elem.Where(item => item.Ruolo_Xls.ToLower().Equals("us")).Count();
                                    var cnt_as = elem.Where(item => item.Ruolo_Xls.ToLower().Equals("as")).Count();
                                    if (cnt_co > 0) {
                                        el.Ruolo = "P";
                                        el.Spese_Cond = 0;
                                        el.Spese_Prop = 100;
                                        el.Spese_Usuf = 0;
                                        el.Spese_NProp = 0;
                                    } else if (cnt_us > 0) {
                                        el.Ruolo = "NP";
                                        el.Spese_Cond = 0;
                                        el.Spese_Prop = 0;
                                        el.Spese_Usuf = 0;
                                        el.Spese_NProp = 100;
                                    } else if (cnt_as > 0) {
                                        el.Ruolo = "P";
                                        el.Spese_Cond = 0;
                                        el.Spese_Prop = 100;
                                        el.Spese_Usuf = 0;
                                        el.Spese_NProp = 0;
                                    } else {
                                        el.Ruolo = "P/I";
                                        el.Spese_Cond = 100;
                                        el.Spese_Prop = 100;
                                        el.Spese_Usuf = 0;
                                        el.Spese_NProp = 0;
                                    }
                                }
                            }
                        }
                    }
                }

                #endregion

                // The template is looked up under the MODELLI folder next to the executable.
                var path_file_import_excel_modello =
                    Path.Combine(Path.Combine(Application.StartupPath, "MODELLI"),
                                 "Importazione\\Excel\\template.xlsx");
                if (!FileUtils.EsisteFile(path_file_import_excel_modello)) {
                    Msg.Error($"Impossibile trovare il file 'template.xlsx'!", this);
                    return;
                }

                // A temporary copy with a Guid name is filled in, so the template itself is never
                // written.
                string fileDestinazione = FileUtils.GetFullPathTempFile($"{Guid.NewGuid()}.xlsx");
                FileUtils.EsportaFile(path_file_import_excel_modello, fileDestinazione);
                // Checks that the copy is really there after EsportaFile, before it is opened.
                if (!FileUtils.EsisteFile(fileDestinazione)) {
                    Msg.Error("Impossibile unire i dati!", this);
                    return;
                }

                #region Scrivi Anagrafici sul file template

                // Everything written in this block is stored only when excelPackage.Save() runs at
                // its end.
                using (var excelPackage = new ExcelPackage(new FileInfo(fileDestinazione))) {
                    // Sheets are found by name and may be null; each is checked before use, and a
                    // missing one stops the import with a message.
                    var wks_condominio = excelPackage.Workbook.Worksheets["Condominio"];
                    var wks_gestione = excelPackage.Workbook.Worksheets["Gestione"];
                    var wks_corpi = excelPackage.Workbook.Worksheets["Corpi"];
                    var wks_unita = excelPackage.Workbook.Worksheets["Unita"];
                    var wks_intestatari = excelPackage.Workbook.Worksheets["Intestatari"];

                    int row_pos;
                    // Filled while writing Unita and read while writing Intestatari, so the Unita
                    // section must run first.
                    Dictionary<string, string> kv_codici_unita;

                    #region Condominio

                    if (wks_condominio == null) {
                        Msg.Error("Foglio 'Condominio' non trovato nel modello", this);
                        return;
                    } else {
                        // The condominium data goes in row 3, columns 1 to 12, in the order of the
                        // form fields.
                        wks_condominio.Cells[3, 1].Value = txtDicitura.Text.SafeTrim();
                        wks_condominio.Cells[3, 2].Value = txtDenominazioneCondominio.Text.SafeTrim();
                        wks_condominio.Cells[3, 3].Value = txtCodiceFiscale.Text.SafeTrim();
                        wks_condominio.Cells[3, 4].Value = txtVia.Text.SafeTrim();
                        wks_condominio.Cells[3, 5].Value = txtCivico.Text.SafeTrim();
                        wks_condominio.Cells[3, 6].Value = txtLocalita.Text.SafeTrim();
                        wks_condominio.Cells[3, 7].Value = txtCap.Text.SafeTrim();
                        wks_condominio.Cells[3, 8].Value = txtComune.Text.SafeTrim();
                        wks_condominio.Cells[3, 9].Value = txtSiglaProvincia.Text.SafeTrim();
                        wks_condominio.Cells[3, 10].Value = txtIBAN.Text.SafeTrim();
                        wks_condominio.Cells[3, 11].Value = txtCodiceSia.Text.SafeTrim();
                        wks_condominio.Cells[3, 12].Value = txtCodiceCuc.Text.SafeTrim();
                    }

                    #endregion

                    #region Gestione

                    if (wks_gestione == null) {
                        Msg.Error("Foglio 'Gestione' non trovato nel modello", this);
                        return;
                    } else {
                        // Writes the text shown in the combo, not the underlying enum value, then
                        // the trimmed description and the two dates in row 2.
                        wks_gestione.Cells[2, 1].Value = icbeTipoGestione.Text;
                        wks_gestione.Cells[2, 2].Value = txtDescrizioneGestione.Text.Trim();
                        wks_gestione.Cells[2, 3].Value = dtInizioGestione.DateTime;
                        wks_gestione.Cells[2, 4].Value = dtFineGestione.DateTime;
                        // Formats both date cells, columns 3 to 4 of row 2, as day/month/year.
                        wks_gestione.Cells[2, 3, 2, 4].Style.Numberformat.Format = "dd/MM/yyyy";
                    }

                    #endregion

                    #region Scrivi corpi

                    if (wks_corpi == null) {
                        Msg.Error("Foglio 'Corpi' non trovato nel modello", this);
                        return;
                    } else {
                        // One row per distinct Gruppo found in the tables workbook, starting at
                        // row 2. Column 1 is a running number from 1, and the group value goes
                        // into both columns 2 and 3.
                        row_pos = 2;
                        foreach (var corpo in listeTB_XLS.Select(x => x.Gruppo).Distinct()) {
                            wks_corpi.Cells[row_pos, 1].Value = row_pos - 1;
                            wks_corpi.Cells[row_pos, 2].Value = corpo;
                            wks_corpi.Cells[row_pos, 3].Value = corpo;
                            row_pos++;
                        }
                    }

                    #endregion

                    #region Scrivi unità Immobiliari (Occorre rimuovere multipli)

                    if (wks_unita == null) {
                        Msg.Error("Foglio 'Unita' non trovato nel modello", this);
                        return;
                    } else {

                        #region Scrivi intestazioni campi aggiuntivi     

                        // Column 12 + i holds share name i, so the columns keep the order they had
                        // in the tables workbook, starting from its column 5.
                        if (nomi_millesimali != null) {
                            for (int i = 0; i < nomi_millesimali.Length; i++) {
                                wks_unita.Cells[1, i + 12].Value = nomi_millesimali[i];
                            }
                        }

                        #endregion

                        // Rimuovi duplicati per quelle unità con più ruoli
                        var uniqueItems = listeEL_XLS
                            .Select(x => new { x.Palazzina, x.Gruppo_unita, x.Progressivo, x.Codice,
                                               x.Piano, x.Tipo, x.Sub_cat }).Distinct();
                        // Throws when the list workbook has no data rows, because Max has nothing
                        // to work on; the catch below then shows the message.
                        int max_len_progr = uniqueItems.Select(x => x.Progressivo.Length).Max();
                        // Lista unità per Gruppo
                        var result = uniqueItems.GroupBy(x => x.Gruppo_unita).Select(item => new {
                                                                                         Items = item.ToList(), item.Key,
                                                                                         Len = (item.Key + item.Count())
                                                                                         .ToString().Length }
                        );

                        // Calcola la lunghezza massima dei codici di unita
                        int max_len = result.Select(x => x.Len).Max();
                        // Codes are at least 4 characters long. Since Len ≥ key length + digits of
                        // the count, every code below comes out exactly max_len long.
                        if (max_len < 4) {
                            max_len = 4;
                        }

                        kv_codici_unita = new Dictionary<string, string>();
                        // Scrivi i dati unità                        
                        row_pos = 2;
                        foreach (var gruppo_su in result) {
                            // Pads Progressivo with zeros before sorting, so it sorts as a number.
                            // With a longest length of 2, "2" becomes "02" and sorts before "10".
                            var lista_su_o = gruppo_su.Items.OrderBy(item => item.Progressivo.PadLeft(max_len_progr, '0'));
                            // Numbering restarts in each group, so codes are unique within a group
                            // and kept apart by the group prefix.
                            int progr = 0;
                            foreach (var dpu in lista_su_o) {
                                // Finds the tables rows for this unit by the same three fields
                                // that build its key.
                                var elenco_xls_tb = listeTB_XLS.Where(tb => tb.Palazzina == dpu.Palazzina &&
                                                                     tb.Gruppo == dpu.Gruppo_unita &&
                                                                     tb.Progressivo == dpu.Progressivo).ToList();
                                // Only units with exactly one tables row are written. A unit with
                                // none or with several gets no row and no code, so its holders are
                                // left out of Intestatari too.
                                if (elenco_xls_tb.Count == 1) {
                                    progr++;
                                    // Example: max_len 4 and group "B" give a 3-digit number, so
                                    // the third unit becomes "B003".
                                    string codice_unita_interno = progr.ToString().PadLeft(max_len - dpu.Gruppo_unita.Length, '0');
                                    string codice_unita = dpu.Gruppo_unita + codice_unita_interno;
                                    wks_unita.Cells[row_pos, 1].Value = codice_unita;

                                    // The key joins the three fields with "<->"; the Intestatari
                                    // section builds the same string, so both formats must stay
                                    // the same.
                                    string chiave = dpu.Palazzina + "<->" + dpu.Gruppo_unita + "<->" + dpu.Progressivo;
                                    // If two distinct units share a key, for example with
                                    // different Piano values, the later code overwrites the
                                    // earlier one.
                                    kv_codici_unita[chiave] = codice_unita;

                                    wks_unita.Cells[row_pos, 2].Value = dpu.Gruppo_unita;
                                    wks_unita.Cells[row_pos, 3].Value = dpu.Codice;
                                    wks_unita.Cells[row_pos, 5].Value = dpu.Piano;
                                    wks_unita.Cells[row_pos, 6].Value = dpu.Tipo;
                                    wks_unita.Cells[row_pos, 9].Value = dpu.Sub_cat;

                                    // Always one element here, since the count was checked above.
                                    var tt_xls = elenco_xls_tb.FirstOrDefault();
                                    if (nomi_millesimali != null) {
                                        for (int i = 0; i < nomi_millesimali.Length; i++) {
                                            var n_mill = nomi_millesimali[i];
                                            // Share columns with an empty header name are skipped.
                                            // TabelleXls stores a value for every non-empty header
                                            // name, so the lookup below finds it.
                                            if (!n_mill.Equals("")) {
                                                wks_unita.Cells[row_pos, 12 + i].Value = tt_xls.quoteMillesimali[n_mill];
                                            }
                                        }
                                    }

                                    // Moves on only when a row was written, so skipped units leave
                                    // no gaps.
                                    row_pos++;
                                }
                            }
                        }
                    }

                    #endregion

                    #region Scrivi intestatari

                    if (wks_intestatari == null) {
                        Msg.Error("Foglio 'Intestatari' non trovato nel modello", this);
                        return;
                    } else {
                        // Holders start at row 3, and column 1 numbers them from 1. Every list row
                        // is a holder, including several rows of one unit.
                        row_pos = 3;
                        foreach (var ut in listeEL_XLS) {
                            string chiave = ut.Palazzina + "<->" + ut.Gruppo_unita + "<->" + ut.Progressivo;
                            // Holders whose unit got no code in the Unita section are skipped.
                            if (!kv_codici_unita.TryGetValue(chiave, out var codice_unita)) {
                                continue;
                            }

                            wks_intestatari.Cells[row_pos, 1].Value = row_pos - 2;
                            wks_intestatari.Cells[row_pos, 2].Value = codice_unita;

                            // Columns 5 to 15 are written in sequence. The constant values 100,
                            // "R" and 100 go to every holder in the same positions.
                            int x = 5;
                            wks_intestatari.Cells[row_pos, x++].Value = 100;
                            wks_intestatari.Cells[row_pos, x++].Value = ut.Ruolo;
                            wks_intestatari.Cells[row_pos, x++].Value = ut.Spese_Cond;
                            wks_intestatari.Cells[row_pos, x++].Value = ut.Spese_Prop;
                            wks_intestatari.Cells[row_pos, x++].Value = ut.Spese_Usuf;
                            wks_intestatari.Cells[row_pos, x++].Value = ut.Spese_NProp;
                            // Saldo_prec already has its sign flipped by the ElencoXls
                            // constructor.
                            wks_intestatari.Cells[row_pos, x++].Value = ut.Saldo_prec;
                            wks_intestatari.Cells[row_pos, x++].Value = "R";
                            wks_intestatari.Cells[row_pos, x++].Value = 100;
                            wks_intestatari.Cells[row_pos, x++].Value = ut.Titolo;
                            wks_intestatari.Cells[row_pos, x++].Value = ut.Denominazione;

                            // Each jump of x leaves a block of columns empty: 16, then 20 to 21,
                            // then 25 to 30.
                            x = 17;
                            wks_intestatari.Cells[row_pos, x++].Value = ut.CodFisc;
                            wks_intestatari.Cells[row_pos, x++].Value = ut.PartIva;
                            wks_intestatari.Cells[row_pos, x++].Value = ut.Indirizzo;
                            x = 22;
                            wks_intestatari.Cells[row_pos, x++].Value = ut.CAP;
                            wks_intestatari.Cells[row_pos, x++].Value = ut.Citta; ;
                            wks_intestatari.Cells[row_pos, x++].Value = ut.Prov;

                            // From column 31, each contact is written as a label column followed
                            // by a value column, six pairs ending at column 42.
                            x = 31;
                            wks_intestatari.Cells[row_pos, x++].Value = "Tel";
                            wks_intestatari.Cells[row_pos, x++].Value = ut.Tel1;

                            wks_intestatari.Cells[row_pos, x++].Value = "Tel";
                            wks_intestatari.Cells[row_pos, x++].Value = ut.Tel2;

                            wks_intestatari.Cells[row_pos, x++].Value = "Cell";
                            wks_intestatari.Cells[row_pos, x++].Value = ut.Tel3;

                            wks_intestatari.Cells[row_pos, x++].Value = "Fax";
                            wks_intestatari.Cells[row_pos, x++].Value = ut.Fax;

                            wks_intestatari.Cells[row_pos, x++].Value = "Email";
                            wks_intestatari.Cells[row_pos, x++].Value = ut.Email;

                            wks_intestatari.Cells[row_pos, x++].Value = "Pec";
                            wks_intestatari.Cells[row_pos, x++].Value = ut.Pec;

                            row_pos++;
                        }
                    }

                    #endregion

                    // Writes all the changes back into the temporary copy, which the importer then
                    // reads.
                    excelPackage.Save();
                }

                #endregion

                // The log window is shown before the importer gets it.
                var dlg = new ExecutionLogDialog("Importazione dati");
                dlg.ShowProgressWindow();
                var importer = new ExcelImporter(dlg);
                importer.Execute(fileDestinazione, Studio);

                // The temporary copy is removed once the importer has returned.
                FileUtils.EliminaFile(fileDestinazione);
            } catch (Exception ex) {
                // Shows the message together with the stack trace.
                Msg.Error($"{ex.Message} - {ex.StackTrace}", this);
            }
        }

        #region Designer

        IContainer components;
        DevExpress.XtraEditors.LabelControl labelControl1;
        /// <summary>
        /// Unit of work used by the constructor to load the studio list.
        /// </summary>
        DevExpress.Xpo.UnitOfWork uow;
        DevExpress.XtraEditors.SimpleButton bbElencoCondominiExecute;
        OpenFileDialog ofd;
        OpenFileDialog odfXml;
        DevExpress.XtraEditors.LabelControl labelControl11;
        DevExpress.XtraEditors.LabelControl labelControl12;
        DevExpress.XtraEditors.LookUpEdit leStudi;
        DevExpress.XtraEditors.TextEdit txtCodiceCuc;
        DevExpress.XtraEditors.TextEdit txtCodiceSia;
        DevExpress.XtraEditors.TextEdit txtSiglaProvincia;
        DevExpress.XtraEditors.TextEdit txtComune;
        DevExpress.XtraEditors.TextEdit txtCap;
        DevExpress.XtraEditors.TextEdit txtLocalita;
        DevExpress.XtraEditors.TextEdit txtCivico;
        DevExpress.XtraEditors.TextEdit txtVia;
        DevExpress.XtraEditors.TextEdit txtCodiceFiscale;
        DevExpress.XtraEditors.TextEdit txtDicitura;
        DevExpress.XtraEditors.TextEdit txtDenominazioneCondominio;
        DevExpress.XtraEditors.LabelControl labelControl13;
        DevExpress.XtraEditors.LabelControl labelControl19;
        DevExpress.XtraEditors.LabelControl labelControl21;
        DevExpress.XtraEditors.LabelControl labelControl20;
        DevExpress.XtraEditors.LabelControl labelControl14;
        DevExpress.XtraEditors.LabelControl labelControl18;
        DevExpress.XtraEditors.LabelControl labelControl17;
        DevExpress.XtraEditors.LabelControl labelControl16;
        DevExpress.XtraEditors.LabelControl labelControl9;
        DevExpress.XtraEditors.LabelControl labelControl7;
        DevExpress.XtraEditors.LabelControl labelControl15;
        DevExpress.XtraEditors.LabelControl labelControl8;
        DevExpress.XtraEditors.LabelControl labelControl22;
        DevExpress.XtraEditors.DateEdit dtFineGestione;
        DevExpress.XtraEditors.DateEdit dtInizioGestione;
        DevExpress.XtraEditors.LabelControl labelControl4;
        DevExpress.XtraEditors.ImageComboBoxEdit icbeTipoGestione;
        DevExpress.XtraEditors.TextEdit txtDescrizioneGestione;
        DevExpress.XtraEditors.LabelControl labelControl6;
        DevExpress.XtraEditors.LabelControl labelControl3;
        DevExpress.XtraEditors.LabelControl labelControl5;
        DevExpress.XtraEditors.LabelControl labelControl23;
        DevExpress.XtraEditors.LabelControl labelControl10;
        DevExpress.XtraEditors.LabelControl labelControl2;
        DevExpress.XtraEditors.ButtonEdit beFileXlsx_Tabelle;
        DevExpress.XtraEditors.ButtonEdit beFileXlsx_Elenco;
        DevExpress.XtraEditors.LabelControl labelControl24;
        DevExpress.XtraEditors.TextEdit txtIBAN;

        /// <summary>
        /// Disposes the designer container, which also holds uow, then lets the base form clean up.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. It also wires the Esegui button to
        /// bbImportExcelDaneaExecute_Click and the two ButtonEdits to their browse handlers, and
        /// sets the limits the validation step relies on: IBAN MaxLength 27, dd/MM/yyyy date masks
        /// and the "-" NullText.
        /// </summary>
        void InitializeComponent() {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ImportExcelDaneaDialog));
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            uow = new DevExpress.Xpo.UnitOfWork(components);
            bbElencoCondominiExecute = new DevExpress.XtraEditors.SimpleButton();
            ofd = new OpenFileDialog();
            odfXml = new OpenFileDialog();
            labelControl11 = new DevExpress.XtraEditors.LabelControl();
            labelControl12 = new DevExpress.XtraEditors.LabelControl();
            leStudi = new DevExpress.XtraEditors.LookUpEdit();
            txtCodiceCuc = new DevExpress.XtraEditors.TextEdit();
            txtCodiceSia = new DevExpress.XtraEditors.TextEdit();
            txtSiglaProvincia = new DevExpress.XtraEditors.TextEdit();
            txtComune = new DevExpress.XtraEditors.TextEdit();
            txtCap = new DevExpress.XtraEditors.TextEdit();
            txtLocalita = new DevExpress.XtraEditors.TextEdit();
            txtCivico = new DevExpress.XtraEditors.TextEdit();
            txtVia = new DevExpress.XtraEditors.TextEdit();
            txtCodiceFiscale = new DevExpress.XtraEditors.TextEdit();
            txtDicitura = new DevExpress.XtraEditors.TextEdit();
            txtDenominazioneCondominio = new DevExpress.XtraEditors.TextEdit();
            labelControl13 = new DevExpress.XtraEditors.LabelControl();
            labelControl19 = new DevExpress.XtraEditors.LabelControl();
            labelControl21 = new DevExpress.XtraEditors.LabelControl();
            labelControl20 = new DevExpress.XtraEditors.LabelControl();
            labelControl14 = new DevExpress.XtraEditors.LabelControl();
            labelControl18 = new DevExpress.XtraEditors.LabelControl();
            labelControl17 = new DevExpress.XtraEditors.LabelControl();
            labelControl16 = new DevExpress.XtraEditors.LabelControl();
            labelControl9 = new DevExpress.XtraEditors.LabelControl();
            labelControl7 = new DevExpress.XtraEditors.LabelControl();
            labelControl15 = new DevExpress.XtraEditors.LabelControl();
            labelControl8 = new DevExpress.XtraEditors.LabelControl();
            labelControl22 = new DevExpress.XtraEditors.LabelControl();
            dtFineGestione = new DevExpress.XtraEditors.DateEdit();
            dtInizioGestione = new DevExpress.XtraEditors.DateEdit();
            labelControl4 = new DevExpress.XtraEditors.LabelControl();
            icbeTipoGestione = new DevExpress.XtraEditors.ImageComboBoxEdit();
            txtDescrizioneGestione = new DevExpress.XtraEditors.TextEdit();
            labelControl6 = new DevExpress.XtraEditors.LabelControl();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            labelControl5 = new DevExpress.XtraEditors.LabelControl();
            labelControl23 = new DevExpress.XtraEditors.LabelControl();
            labelControl10 = new DevExpress.XtraEditors.LabelControl();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            beFileXlsx_Tabelle = new DevExpress.XtraEditors.ButtonEdit();
            beFileXlsx_Elenco = new DevExpress.XtraEditors.ButtonEdit();
            labelControl24 = new DevExpress.XtraEditors.LabelControl();
            txtIBAN = new DevExpress.XtraEditors.TextEdit();
            ((ISupportInitialize)uow).BeginInit();
            ((ISupportInitialize)leStudi.Properties).BeginInit();
            ((ISupportInitialize)txtCodiceCuc.Properties).BeginInit();
            ((ISupportInitialize)txtCodiceSia.Properties).BeginInit();
            ((ISupportInitialize)txtSiglaProvincia.Properties).BeginInit();
            ((ISupportInitialize)txtComune.Properties).BeginInit();
            ((ISupportInitialize)txtCap.Properties).BeginInit();
            ((ISupportInitialize)txtLocalita.Properties).BeginInit();
            ((ISupportInitialize)txtCivico.Properties).BeginInit();
            ((ISupportInitialize)txtVia.Properties).BeginInit();
            ((ISupportInitialize)txtCodiceFiscale.Properties).BeginInit();
            ((ISupportInitialize)txtDicitura.Properties).BeginInit();
            ((ISupportInitialize)txtDenominazioneCondominio.Properties).BeginInit();
            ((ISupportInitialize)dtFineGestione.Properties.CalendarTimeProperties).BeginInit();
            ((ISupportInitialize)dtFineGestione.Properties).BeginInit();
            ((ISupportInitialize)dtInizioGestione.Properties.CalendarTimeProperties).BeginInit();
            ((ISupportInitialize)dtInizioGestione.Properties).BeginInit();
            ((ISupportInitialize)icbeTipoGestione.Properties).BeginInit();
            ((ISupportInitialize)txtDescrizioneGestione.Properties).BeginInit();
            ((ISupportInitialize)beFileXlsx_Tabelle.Properties).BeginInit();
            ((ISupportInitialize)beFileXlsx_Elenco.Properties).BeginInit();
            ((ISupportInitialize)txtIBAN.Properties).BeginInit();
            SuspendLayout();
            // 
            // labelControl1
            // 
            labelControl1.Location = new Point(12, 12);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new Size(30, 13);
            labelControl1.TabIndex = 1;
            labelControl1.Text = "Studio";
            // 
            // uow
            // 
            uow.IsObjectModifiedOnNonPersistentPropertyChange = null;
            uow.TrackPropertiesModifications = false;
            // 
            // bbElencoCondominiExecute
            // 
            bbElencoCondominiExecute.Location = new Point(238, 464);
            bbElencoCondominiExecute.Name = "bbElencoCondominiExecute";
            bbElencoCondominiExecute.Size = new Size(75, 23);
            bbElencoCondominiExecute.TabIndex = 19;
            bbElencoCondominiExecute.Text = "Esegui";
            bbElencoCondominiExecute.Click += bbImportExcelDaneaExecute_Click;
            // 
            // ofd
            // 
            ofd.DefaultExt = "xlsx";
            ofd.Filter = "Excel File (*.xlsx;*.xls) |*.xlsx;*.xls";
            ofd.SupportMultiDottedExtensions = true;
            ofd.Title = "Selezione file da utilizzare per importazione";
            // 
            // odfXml
            // 
            odfXml.DefaultExt = "xml";
            odfXml.Filter = "Xml files (*.xml) |*.xml";
            odfXml.SupportMultiDottedExtensions = true;
            odfXml.Title = "Selezione file da utilizzare per importazione";
            // 
            // labelControl11
            // 
            labelControl11.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            labelControl11.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            labelControl11.Appearance.Options.UseFont = true;
            labelControl11.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            labelControl11.LineVisible = true;
            labelControl11.Location = new Point(10, 490);
            labelControl11.Name = "labelControl11";
            labelControl11.Size = new Size(560, 13);
            labelControl11.TabIndex = 44;
            labelControl11.Text = "Istruzioni";
            // 
            // labelControl12
            // 
            labelControl12.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            labelControl12.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            labelControl12.Location = new Point(10, 509);
            labelControl12.Name = "labelControl12";
            labelControl12.Size = new Size(560, 39);
            labelControl12.TabIndex = 45;
            labelControl12.Text = resources.GetString("labelControl12.Text");
            // 
            // leStudi
            // 
            leStudi.Location = new Point(75, 9);
            leStudi.Name = "leStudi";
            leStudi.Properties.Buttons.AddRange(new[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            leStudi.Properties.Columns.AddRange(new[] {
                new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Descrizione", "Descrizione", 20,
                                                                     DevExpress.Utils.FormatType.None, "", true,
                                                                     DevExpress.Utils.HorzAlignment.Default,
                                                                     DevExpress.Data.ColumnSortOrder.Ascending)
            });
            leStudi.Properties.DisplayMember = "Descrizione";
            leStudi.Properties.NullText = "-";
            leStudi.Properties.ValueMember = "This";
            leStudi.Size = new Size(488, 20);
            leStudi.TabIndex = 0;
            // 
            // txtCodiceCuc
            // 
            txtCodiceCuc.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtCodiceCuc.Location = new Point(265, 255);
            txtCodiceCuc.Name = "txtCodiceCuc";
            txtCodiceCuc.Properties.MaxLength = 8;
            txtCodiceCuc.Size = new Size(73, 20);
            txtCodiceCuc.TabIndex = 12;
            // 
            // txtCodiceSia
            // 
            txtCodiceSia.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtCodiceSia.Location = new Point(75, 255);
            txtCodiceSia.Name = "txtCodiceSia";
            txtCodiceSia.Properties.MaxLength = 5;
            txtCodiceSia.Size = new Size(73, 20);
            txtCodiceSia.TabIndex = 11;
            // 
            // txtSiglaProvincia
            // 
            txtSiglaProvincia.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtSiglaProvincia.EditValue = "";
            txtSiglaProvincia.Location = new Point(389, 196);
            txtSiglaProvincia.Name = "txtSiglaProvincia";
            txtSiglaProvincia.Properties.MaxLength = 2;
            txtSiglaProvincia.Size = new Size(73, 20);
            txtSiglaProvincia.TabIndex = 9;
            // 
            // txtComune
            // 
            txtComune.Location = new Point(75, 196);
            txtComune.Name = "txtComune";
            txtComune.Properties.MaxLength = 200;
            txtComune.Size = new Size(263, 20);
            txtComune.TabIndex = 8;
            // 
            // txtCap
            // 
            txtCap.Location = new Point(75, 172);
            txtCap.Name = "txtCap";
            txtCap.Properties.MaxLength = 10;
            txtCap.Size = new Size(108, 20);
            txtCap.TabIndex = 7;
            // 
            // txtLocalita
            // 
            txtLocalita.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtLocalita.Location = new Point(75, 149);
            txtLocalita.Name = "txtLocalita";
            txtLocalita.Properties.MaxLength = 200;
            txtLocalita.Size = new Size(387, 20);
            txtLocalita.TabIndex = 6;
            // 
            // txtCivico
            // 
            txtCivico.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtCivico.Location = new Point(388, 127);
            txtCivico.Name = "txtCivico";
            txtCivico.Properties.MaxLength = 20;
            txtCivico.Size = new Size(74, 20);
            txtCivico.TabIndex = 5;
            // 
            // txtVia
            // 
            txtVia.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtVia.Location = new Point(75, 127);
            txtVia.Name = "txtVia";
            txtVia.Properties.MaxLength = 200;
            txtVia.Size = new Size(273, 20);
            txtVia.TabIndex = 4;
            // 
            // txtCodiceFiscale
            // 
            txtCodiceFiscale.Location = new Point(108, 101);
            txtCodiceFiscale.Name = "txtCodiceFiscale";
            txtCodiceFiscale.Properties.MaxLength = 16;
            txtCodiceFiscale.Size = new Size(354, 20);
            txtCodiceFiscale.TabIndex = 3;
            // 
            // txtDicitura
            // 
            txtDicitura.EditValue = "Condominio";
            txtDicitura.Location = new Point(108, 53);
            txtDicitura.Name = "txtDicitura";
            txtDicitura.Properties.MaxLength = 50;
            txtDicitura.Size = new Size(354, 20);
            txtDicitura.TabIndex = 1;
            // 
            // txtDenominazioneCondominio
            // 
            txtDenominazioneCondominio.Location = new Point(108, 77);
            txtDenominazioneCondominio.Name = "txtDenominazioneCondominio";
            txtDenominazioneCondominio.Properties.MaxLength = 250;
            txtDenominazioneCondominio.Size = new Size(354, 20);
            txtDenominazioneCondominio.TabIndex = 2;
            // 
            // labelControl13
            // 
            labelControl13.Location = new Point(354, 130);
            labelControl13.Name = "labelControl13";
            labelControl13.Size = new Size(28, 13);
            labelControl13.TabIndex = 60;
            labelControl13.Text = "Civico";
            // 
            // labelControl19
            // 
            labelControl19.Location = new Point(344, 199);
            labelControl19.Name = "labelControl19";
            labelControl19.Size = new Size(43, 13);
            labelControl19.TabIndex = 61;
            labelControl19.Text = "Provincia";
            // 
            // labelControl21
            // 
            labelControl21.Location = new Point(192, 258);
            labelControl21.Name = "labelControl21";
            labelControl21.Size = new Size(56, 13);
            labelControl21.TabIndex = 62;
            labelControl21.Text = "Codice CUC";
            // 
            // labelControl20
            // 
            labelControl20.Location = new Point(15, 258);
            labelControl20.Name = "labelControl20";
            labelControl20.Size = new Size(52, 13);
            labelControl20.TabIndex = 63;
            labelControl20.Text = "Codice SIA";
            // 
            // labelControl14
            // 
            labelControl14.Location = new Point(15, 235);
            labelControl14.Name = "labelControl14";
            labelControl14.Size = new Size(24, 13);
            labelControl14.TabIndex = 64;
            labelControl14.Text = "IBAN";
            // 
            // labelControl18
            // 
            labelControl18.Location = new Point(15, 199);
            labelControl18.Name = "labelControl18";
            labelControl18.Size = new Size(39, 13);
            labelControl18.TabIndex = 65;
            labelControl18.Text = "Comune";
            // 
            // labelControl17
            // 
            labelControl17.Location = new Point(15, 175);
            labelControl17.Name = "labelControl17";
            labelControl17.Size = new Size(20, 13);
            labelControl17.TabIndex = 66;
            labelControl17.Text = "CAP";
            // 
            // labelControl16
            // 
            labelControl16.Location = new Point(15, 152);
            labelControl16.Name = "labelControl16";
            labelControl16.Size = new Size(36, 13);
            labelControl16.TabIndex = 67;
            labelControl16.Text = "Localita";
            // 
            // labelControl9
            // 
            labelControl9.Location = new Point(15, 130);
            labelControl9.Name = "labelControl9";
            labelControl9.Size = new Size(14, 13);
            labelControl9.TabIndex = 68;
            labelControl9.Text = "Via";
            // 
            // labelControl7
            // 
            labelControl7.Location = new Point(15, 104);
            labelControl7.Name = "labelControl7";
            labelControl7.Size = new Size(67, 13);
            labelControl7.TabIndex = 69;
            labelControl7.Text = "Codice Fiscale";
            // 
            // labelControl15
            // 
            labelControl15.Location = new Point(15, 56);
            labelControl15.Name = "labelControl15";
            labelControl15.Size = new Size(36, 13);
            labelControl15.TabIndex = 58;
            labelControl15.Text = "Dicitura";
            // 
            // labelControl8
            // 
            labelControl8.Location = new Point(15, 80);
            labelControl8.Name = "labelControl8";
            labelControl8.Size = new Size(72, 13);
            labelControl8.TabIndex = 59;
            labelControl8.Text = "Denominazione";
            // 
            // labelControl22
            // 
            labelControl22.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            labelControl22.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            labelControl22.Appearance.Options.UseFont = true;
            labelControl22.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            labelControl22.LineVisible = true;
            labelControl22.Location = new Point(10, 36);
            labelControl22.Name = "labelControl22";
            labelControl22.Size = new Size(560, 13);
            labelControl22.TabIndex = 44;
            labelControl22.Text = "Dati Condominio";
            // 
            // dtFineGestione
            // 
            dtFineGestione.EditValue = null;
            dtFineGestione.Location = new Point(308, 352);
            dtFineGestione.Name = "dtFineGestione";
            dtFineGestione.Properties.Buttons.AddRange(new[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            dtFineGestione.Properties.CalendarTimeProperties.Buttons.AddRange(new[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            dtFineGestione.Properties.EditFormat.FormatString = "dd/MM/yyyy";
            dtFineGestione.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            dtFineGestione.Properties.Mask.EditMask = "dd/MM/yyyy";
            dtFineGestione.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
            dtFineGestione.Size = new Size(116, 20);
            dtFineGestione.TabIndex = 16;
            // 
            // dtInizioGestione
            // 
            dtInizioGestione.EditValue = null;
            dtInizioGestione.Location = new Point(75, 352);
            dtInizioGestione.Name = "dtInizioGestione";
            dtInizioGestione.Properties.Buttons.AddRange(new[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            dtInizioGestione.Properties.CalendarTimeProperties.Buttons.AddRange(new[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            dtInizioGestione.Properties.EditFormat.FormatString = "dd/MM/yyyy";
            dtInizioGestione.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            dtInizioGestione.Properties.Mask.EditMask = "dd/MM/yyyy";
            dtInizioGestione.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
            dtInizioGestione.Size = new Size(116, 20);
            dtInizioGestione.TabIndex = 15;
            // 
            // labelControl4
            // 
            labelControl4.Location = new Point(15, 304);
            labelControl4.Name = "labelControl4";
            labelControl4.Size = new Size(20, 13);
            labelControl4.TabIndex = 74;
            labelControl4.Text = "Tipo";
            // 
            // icbeTipoGestione
            // 
            icbeTipoGestione.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            icbeTipoGestione.Location = new Point(75, 301);
            icbeTipoGestione.Name = "icbeTipoGestione";
            icbeTipoGestione.Properties.Buttons.AddRange(new[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            icbeTipoGestione.Properties.NullText = "-";
            icbeTipoGestione.Properties.NullValuePrompt = "tipo di gestione";
            icbeTipoGestione.Size = new Size(349, 20);
            icbeTipoGestione.TabIndex = 13;
            // 
            // txtDescrizioneGestione
            // 
            txtDescrizioneGestione.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtDescrizioneGestione.Location = new Point(75, 326);
            txtDescrizioneGestione.Name = "txtDescrizioneGestione";
            txtDescrizioneGestione.Properties.MaxLength = 300;
            txtDescrizioneGestione.Size = new Size(349, 20);
            txtDescrizioneGestione.TabIndex = 14;
            // 
            // labelControl6
            // 
            labelControl6.Location = new Point(265, 355);
            labelControl6.Name = "labelControl6";
            labelControl6.Size = new Size(20, 13);
            labelControl6.TabIndex = 77;
            labelControl6.Text = "Fine";
            // 
            // labelControl3
            // 
            labelControl3.Location = new Point(15, 355);
            labelControl3.Name = "labelControl3";
            labelControl3.Size = new Size(25, 13);
            labelControl3.TabIndex = 75;
            labelControl3.Text = "Inizio";
            // 
            // labelControl5
            // 
            labelControl5.Location = new Point(15, 329);
            labelControl5.Name = "labelControl5";
            labelControl5.Size = new Size(54, 13);
            labelControl5.TabIndex = 76;
            labelControl5.Text = "Descrizione";
            // 
            // labelControl23
            // 
            labelControl23.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            labelControl23.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            labelControl23.Appearance.Options.UseFont = true;
            labelControl23.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            labelControl23.LineVisible = true;
            labelControl23.Location = new Point(12, 285);
            labelControl23.Name = "labelControl23";
            labelControl23.Size = new Size(560, 13);
            labelControl23.TabIndex = 44;
            labelControl23.Text = "Dati Gestione";
            // 
            // labelControl10
            // 
            labelControl10.Location = new Point(15, 405);
            labelControl10.Name = "labelControl10";
            labelControl10.Size = new Size(117, 13);
            labelControl10.TabIndex = 80;
            labelControl10.Text = "File Excel \"ELENCO.xlsx\"";
            // 
            // labelControl2
            // 
            labelControl2.Location = new Point(15, 431);
            labelControl2.Name = "labelControl2";
            labelControl2.Size = new Size(138, 13);
            labelControl2.TabIndex = 81;
            labelControl2.Text = "File Excel \"TABELLE MM.xlsx\"";
            // 
            // beFileXlsx_Tabelle
            // 
            beFileXlsx_Tabelle.Location = new Point(164, 428);
            beFileXlsx_Tabelle.Name = "beFileXlsx_Tabelle";
            beFileXlsx_Tabelle.Properties.Buttons.AddRange(new[] {
                new DevExpress.XtraEditors.Controls.EditorButton()
            });
            beFileXlsx_Tabelle.Size = new Size(399, 20);
            beFileXlsx_Tabelle.TabIndex = 18;
            beFileXlsx_Tabelle.ButtonClick += BrowseForFile_Tabelle;
            // 
            // beFileXlsx_Elenco
            // 
            beFileXlsx_Elenco.Location = new Point(164, 402);
            beFileXlsx_Elenco.Name = "beFileXlsx_Elenco";
            beFileXlsx_Elenco.Properties.Buttons.AddRange(new[] {
                new DevExpress.XtraEditors.Controls.EditorButton()
            });
            beFileXlsx_Elenco.Size = new Size(399, 20);
            beFileXlsx_Elenco.TabIndex = 17;
            beFileXlsx_Elenco.ButtonClick += BrowseForFile_Elenco;
            // 
            // labelControl24
            // 
            labelControl24.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            labelControl24.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            labelControl24.Appearance.Options.UseFont = true;
            labelControl24.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            labelControl24.LineVisible = true;
            labelControl24.Location = new Point(10, 386);
            labelControl24.Name = "labelControl24";
            labelControl24.Size = new Size(560, 13);
            labelControl24.TabIndex = 44;
            labelControl24.Text = "Importazione";
            // 
            // txtIBAN
            // 
            txtIBAN.Location = new Point(75, 232);
            txtIBAN.Name = "txtIBAN";
            txtIBAN.Properties.MaxLength = 27;
            txtIBAN.Size = new Size(263, 20);
            txtIBAN.TabIndex = 10;
            // 
            // ImportExcelDaneaDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(577, 560);
            Controls.Add(labelControl10);
            Controls.Add(labelControl2);
            Controls.Add(beFileXlsx_Tabelle);
            Controls.Add(beFileXlsx_Elenco);
            Controls.Add(dtFineGestione);
            Controls.Add(dtInizioGestione);
            Controls.Add(labelControl4);
            Controls.Add(icbeTipoGestione);
            Controls.Add(txtDescrizioneGestione);
            Controls.Add(labelControl6);
            Controls.Add(labelControl3);
            Controls.Add(labelControl5);
            Controls.Add(txtCodiceCuc);
            Controls.Add(txtCodiceSia);
            Controls.Add(txtSiglaProvincia);
            Controls.Add(txtIBAN);
            Controls.Add(txtComune);
            Controls.Add(txtCap);
            Controls.Add(txtLocalita);
            Controls.Add(txtCivico);
            Controls.Add(txtVia);
            Controls.Add(txtCodiceFiscale);
            Controls.Add(txtDicitura);
            Controls.Add(txtDenominazioneCondominio);
            Controls.Add(labelControl13);
            Controls.Add(labelControl19);
            Controls.Add(labelControl21);
            Controls.Add(labelControl20);
            Controls.Add(labelControl14);
            Controls.Add(labelControl18);
            Controls.Add(labelControl17);
            Controls.Add(labelControl16);
            Controls.Add(labelControl9);
            Controls.Add(labelControl7);
            Controls.Add(labelControl15);
            Controls.Add(labelControl8);
            Controls.Add(labelControl12);
            Controls.Add(labelControl22);
            Controls.Add(labelControl24);
            Controls.Add(labelControl23);
            Controls.Add(labelControl11);
            Controls.Add(bbElencoCondominiExecute);
            Controls.Add(labelControl1);
            Controls.Add(leStudi);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ImportExcelDaneaDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Importazione - Files Excel da DANEA";
            ((ISupportInitialize)uow).EndInit();
            ((ISupportInitialize)leStudi.Properties).EndInit();
            ((ISupportInitialize)txtCodiceCuc.Properties).EndInit();
            ((ISupportInitialize)txtCodiceSia.Properties).EndInit();
            ((ISupportInitialize)txtSiglaProvincia.Properties).EndInit();
            ((ISupportInitialize)txtComune.Properties).EndInit();
            ((ISupportInitialize)txtCap.Properties).EndInit();
            ((ISupportInitialize)txtLocalita.Properties).EndInit();
            ((ISupportInitialize)txtCivico.Properties).EndInit();
            ((ISupportInitialize)txtVia.Properties).EndInit();
            ((ISupportInitialize)txtCodiceFiscale.Properties).EndInit();
            ((ISupportInitialize)txtDicitura.Properties).EndInit();
            ((ISupportInitialize)txtDenominazioneCondominio.Properties).EndInit();
            ((ISupportInitialize)dtFineGestione.Properties.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)dtFineGestione.Properties).EndInit();
            ((ISupportInitialize)dtInizioGestione.Properties.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)dtInizioGestione.Properties).EndInit();
            ((ISupportInitialize)icbeTipoGestione.Properties).EndInit();
            ((ISupportInitialize)txtDescrizioneGestione.Properties).EndInit();
            ((ISupportInitialize)beFileXlsx_Tabelle.Properties).EndInit();
            ((ISupportInitialize)beFileXlsx_Elenco.Properties).EndInit();
            ((ISupportInitialize)txtIBAN.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region ExcelXls Models

        /// <summary>
        /// One row of the list workbook, read by fixed column positions 1 to 33. Every text cell
        /// becomes "" when empty. Ruolo and the Spese_ fields are not read from the sheet; the
        /// import handler sets them from Ruolo_Xls.
        /// </summary>
        class ElencoXls {
            public string Palazzina { get; set; }
            public string Gruppo_unita { get; set; }
            public string Progressivo { get; set; }
            public string Piano { get; set; }
            public string Interno { get; set; }
            public string Codice { get; set; }
            public string Tipo { get; set; }
            public string Ruolo_Xls { get; set; }
            public string Ruolo { get; set; }

            public decimal Spese_Cond { get; set; }
            public decimal Spese_Prop { get; set; }
            public decimal Spese_Usuf { get; set; }
            public decimal Spese_NProp { get; set; }
            public decimal Saldo_prec { get; set; }

            public string Denominazione { get; set; }
            public string Titolo { get; set; }
            public string Indirizzo { get; set; }
            public string CAP { get; set; }
            public string Citta { get; set; }
            public string Prov { get; set; }
            public string Nazione { get; set; }

            public string Spedizioni_Denominazione { get; set; }
            public string Spedizioni_Indirizzo { get; set; }
            public string Spedizioni_CAP { get; set; }
            public string Spedizioni_Citta { get; set; }
            public string Spedizioni_Prov { get; set; }
            public string Spedizioni_Nazione { get; set; }

            public string CodFisc { get; set; }
            public string PartIva { get; set; }
            public string Tel1 { get; set; }
            public string Tel2 { get; set; }
            public string Tel3 { get; set; }
            public string Fax { get; set; }
            public string Email { get; set; }
            public string Pec { get; set; }

            public string Sub_cat { get; set; }

            public string Note { get; set; }
            public string Note_sulla_sicurezza { get; set; }

            /// <summary>
            /// Reads row `row` of `wks`; the caller starts at row 2, leaving the header out.
            /// </summary>
            public ElencoXls(ExcelWorksheet wks, int row) {
                Palazzina = wks.Get<string>(row, 1) ?? "";
                Gruppo_unita = wks.Get<string>(row, 2) ?? "";
                Progressivo = wks.Get<string>(row, 3) ?? "";

                // Piano "T" becomes "0" and "S" becomes "-", compared after SafeUpper; any other
                // value is kept as it is.
                var piano = wks.Get<string>(row, 4) ?? "";
                if (piano.SafeUpper() == "T") {
                    piano = "0";
                }

                if (piano.SafeUpper() == "S") {
                    piano = "-";
                }

                Piano = piano;
                Interno = wks.Get<string>(row, 5) ?? "";
                Codice = wks.Get<string>(row, 6) ?? "";
                Tipo = wks.Get<string>(row, 7) ?? "";
                Ruolo_Xls = wks.Get<string>(row, 8) ?? "";
                // The balance from column 9 is stored with its sign flipped, so a cell holding 150
                // gives -150.
                Saldo_prec = -wks.Get<decimal>(row, 9);
                Denominazione = wks.Get<string>(row, 10) ?? "";
                Titolo = wks.Get<string>(row, 11) ?? "";
                Indirizzo = wks.Get<string>(row, 12) ?? "";
                CAP = wks.Get<string>(row, 13) ?? "";
                Citta = wks.Get<string>(row, 14) ?? "";
                Prov = wks.Get<string>(row, 15) ?? "";
                Nazione = wks.Get<string>(row, 16) ?? "";

                Spedizioni_Denominazione = wks.Get<string>(row, 17) ?? "";
                Spedizioni_Indirizzo = wks.Get<string>(row, 18) ?? "";
                Spedizioni_CAP = wks.Get<string>(row, 19) ?? "";
                Spedizioni_Citta = wks.Get<string>(row, 20) ?? "";
                Spedizioni_Prov = wks.Get<string>(row, 21) ?? "";
                Spedizioni_Nazione = wks.Get<string>(row, 22) ?? "";

                CodFisc = wks.Get<string>(row, 23) ?? "";
                PartIva = wks.Get<string>(row, 24) ?? "";
                Tel1 = wks.Get<string>(row, 25) ?? "";
                Tel2 = wks.Get<string>(row, 26) ?? "";
                Tel3 = wks.Get<string>(row, 27) ?? "";
                Fax = wks.Get<string>(row, 28) ?? "";
                Email = wks.Get<string>(row, 29) ?? "";
                Pec = wks.Get<string>(row, 30) ?? "";

                Sub_cat = wks.Get<string>(row, 31) ?? "";

                Note = wks.Get<string>(row, 32) ?? "";
                Note_sulla_sicurezza = wks.Get<string>(row, 33) ?? "";
            }
        }

        /// <summary>
        /// One row of the tables workbook: the three unit key fields and the owner in columns 1 to
        /// 4, then one share per named column.
        /// </summary>
        class TabelleXls {
            public string Palazzina { get; set; }
            public string Gruppo { get; set; }
            public string Progressivo { get; set; }
            public string Proprietario { get; set; }

            /// <summary>
            /// Share value by header name. The import handler indexes it with the names it read
            /// from the same header row.
            /// </summary>
            public Dictionary<string, decimal> quoteMillesimali;

            public TabelleXls(ExcelWorksheet wks, int row) {
                Palazzina = wks.Get<string>(row, 1) ?? "";
                Gruppo = wks.Get<string>(row, 2) ?? "";
                Progressivo = wks.Get<string>(row, 3) ?? "";
                Proprietario = wks.Get<string>(row, 4) ?? "";

                quoteMillesimali = new Dictionary<string, decimal>();
                // Header row 1 is read again for every data row; a column with an empty header
                // name gets no entry.
                int count = wks.Dimension.End.Column - 4;
                for (int i = 1; i <= count; i++) {
                    string nome = wks.Get<string>(1, i + 4) ?? "";
                    if (!nome.Equals("")) {
                        // If two columns have the same header name, the later column's value
                        // replaces the earlier one.
                        quoteMillesimali[nome] = wks.Get<decimal>(row, i + 4);
                    }
                }
            }
        }

        #endregion

    }
}
