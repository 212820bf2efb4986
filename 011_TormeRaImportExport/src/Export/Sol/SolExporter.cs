/*
 * Builds a spreadsheet for the studies the user picks in a dialog. One sheet has a row per subject
 * and unit of every active condominium, plus one pivot column per activity sector and priority
 * naming the assigned supplier. A second sheet lists each distinct supplier with its contacts.
 * Execute first walks the studies and condominiums, filling one EsportazioneCondominio per
 * condominium and a shared supplier list, and then writes both sheets from those collections.
 * Progress goes through Step, duplicate sector entries are collected with AddSegnalazione, and
 * they are shown at the end in all cases, including cancellation and errors.
 */
namespace TormeRa.ImportExport.Export.Sol
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TormeRa.Common.Extensions;
    using TormeRa.Common.Interfaces;
    using TormeRa.CoreUI.Logging;
    using TormeRa.Forms.Input;
    using TormeRa.Model.Anagrafiche;
    using TormeRa.Model.Condomini;
    using TormeRa.Model.Gestioni;
    using TormeRa.Model.Gestioni.Intestatari;
    using TormeRa.Model.Studi;
    using TormeRa.Utils;
    using TormeRa.Utils.ProgressManager;
    using DevExpress.Spreadsheet;
    using DevExpress.Xpo;

    /// <summary>
    /// Runs a single export per Execute call and reports progress through the IProgressReporter
    /// given to the base class.
    /// </summary>
    public class SolExporter : ProgressManager
    {
        /// <summary>
        /// Holds the unit of work created at the start of each Execute; the studies query and every
        /// XPQuery lookup load their objects through it.
        /// </summary>
        private UnitOfWork _uow;

        /// <summary>
        /// Only forwards the progress reporter to the ProgressManager base.
        /// </summary>
        public SolExporter(IProgressReporter progress) : base(progress)
        {
        }

        #region public method

        /// <summary>
        /// Does the whole export in one pass: selection, data gathering, sheet writing and saving.
        /// Exceptions are logged and not rethrown, so callers get no failure signal.
        /// </summary>
        public void Execute()
        {
            try
            {
                // Each run creates a new unit of work and replaces any earlier one, so objects
                // from a previous run are not reused.
                this._uow = new UnitOfWork();
                // This is the reference date for choosing current holders: managements that end
                // before it, or holders that left before it, are excluded.
                DateTime dataRiferimento = DateTime.Today;

                // SELEZIONE STUDI
                var elenco = SuiteApp.GetQueryStudi(this._uow).ToList();
                var conferma = new LookupItemMultiPcikerDialog<StudioAmministratori>("Selezione studi", elenco, true, false, false);
                // On cancel the method returns early, but the finally block still calls
                // MostraSegnalazioni.
                if (conferma.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    this.Step("operazione annullata dall'utente");
                    return;
                }

                // Only these studies are exported, and in this order, which fixes the condominium
                // order of the rows.
                List<StudioAmministratori> studi = conferma.GetElementiSelezionati();

                // collezione con tutti i condomini
                List<EsportazioneCondominio> esportazioni = new List<EsportazioneCondominio>();
                // Shared across all condominiums and deduplicated by Id; it is the only source for
                // the Tecnici sheet.
                List<Fornitore> fornitori = new List<Fornitore>();


                // ELENCAZIONE CONDOMINI
                foreach (StudioAmministratori studio in studi)
                {
                    this.Step("Esportazione {0}", studio.Denominazione);
                    // Deactivated condominiums are skipped, and the rest are taken in name order;
                    // ToList materialises them before the inner queries run.
                    foreach (Condominio condominio in studio.Condomini.Where(c => !c.Disattivato).OrderBy(c => c.Denominazione).ToList())
                    {
                        this.Step("\tesportazione {0}", condominio.Denominazione);
                        EsportazioneCondominio esportazione = new EsportazioneCondominio();
                        esportazione.Condominio = condominio;

                        // IMPOSTIAMO SETTORE AZIENDA
                        this.Step("\tcrezione elenco settori attività fornitori");
                        // Loads every sector-supplier link of this condominium, each with its
                        // sector, priority and supplier.
                        foreach (SettoreAttivitaFornitoreCondominio saf in new XPQuery<SettoreAttivitaFornitoreCondominio>(this._uow).Where(s => s.FornitoreCondominio.Condominio.Id == condominio.Id).ToList())
                        {
                            // A sector with no external categories uses its own title as the
                            // column key; otherwise only its external categories produce columns.
                            if (saf.SettoreAttivita.CategorieEsterne.Count == 0)
                            {
                                // The priority is padded to two digits, so sector "Idraulica" with
                                // priority 3 gives the key "Idraulica - P03", and keys sort by
                                // priority within a sector.
                                string colonna = $"{saf.SettoreAttivita.Titolo} - P{saf.Priorita:00}";
                                // Within one condominium the first link for a key wins; later
                                // links with the same key are reported as errors and left out.
                                if (!esportazione.Settori.ContainsKey(colonna))
                                {
                                    esportazione.Settori.Add(colonna, saf.FornitoreCondominio.Fornitore.Denominazione);
                                    // A supplier enters the global list only when one of its
                                    // entries was actually accepted, and only once per Id.
                                    if (fornitori.All(x => x.Id != saf.FornitoreCondominio.Fornitore.Id))
                                    {
                                        fornitori.Add(saf.FornitoreCondominio.Fornitore);
                                    }
                                }
                                else
                                {
                                    this.AddSegnalazione(
                                        TormeRa.Common.Segnalazioni.LivelloSegnalazione.Errore,
                                        condominio.Denominazione,
                                        "ELEMENTO DUPLICATO NON ESPORTATO: Settore = {0} Priorità = {1} Fornitore = {2}",
                                        saf.SettoreAttivita.Titolo,
                                        saf.Priorita,
                                        saf.FornitoreCondominio.Fornitore.Denominazione);
                                }

                                // Skips the external-category loop, which only applies to sectors
                                // that have categories.
                                continue;
                            }

                            // ci pensano le categorie esterne
                            foreach (SettoreAttivitaCategoriaEsterna c in saf.SettoreAttivita.CategorieEsterne)
                            {
                                // One key per external category, so a sector mapped to two
                                // categories fills two columns with the same supplier.
                                string colonna = $"{c.CategoriaEsterna} - P{saf.Priorita:00}";
                                if (!esportazione.Settori.ContainsKey(colonna))
                                {
                                    esportazione.Settori.Add(colonna, saf.FornitoreCondominio.Fornitore.Denominazione);
                                    if (fornitori.All(x => x.Id != saf.FornitoreCondominio.Fornitore.Id))
                                    {
                                        fornitori.Add(saf.FornitoreCondominio.Fornitore);
                                    }
                                }
                                else
                                {
                                    // The message reports the sector title and priority, not the
                                    // external category whose key clashed.
                                    this.AddSegnalazione(
                                        TormeRa.Common.Segnalazioni.LivelloSegnalazione.Errore,
                                        condominio.Denominazione,
                                        "ELEMENTO DUPLICATO NON ESPORTATO: Settore = {0} Priorità = {1} Fornitore = {2}",
                                        saf.SettoreAttivita.Titolo,
                                        saf.Priorita,
                                        saf.FornitoreCondominio.Fornitore.Denominazione);
                                }
                            }
                        }

                        // IMPOSTIAMO ANAGRAFICA
                        // tutte le intestazioni delle unita a quella data
                        var intestazioni = new XPQuery<IntestatarioUnitaImmobiliare>(this._uow)
                            .Where(i => i.Gestione.Condominio.Id == condominio.Id &&
                                        !i.Gestione.Iniziale &&
                                        i.Gestione.Tipo == TipoGestione.Ordinaria &&
                                        i.Gestione.Fine >= dataRiferimento &&
                                        (i.SubentroUscita == null || i.SubentroUscita >= dataRiferimento)).ToList();

                        // The holders just loaded belong to ordinary, non-initial managements of
                        // this condominium that end on or after the reference date, and have no
                        // exit date or one on or after it.
                        this.Step("\tcreazione elenco soggetti");
                        foreach (IntestatarioUnitaImmobiliare unitaIntestata in intestazioni)
                        {
                            // The role is taken at today's date and is written later as the
                            // TIPO_CONDOMINO value.
                            RuoloIntestatario ruolo = unitaIntestata.GetRuoloAl(DateTime.Today);
                            // Duplicates are detected by anagrafica.Key, and the first entry for a
                            // key is kept.
                            EsportazioneAnagrafica anagrafica = new EsportazioneAnagrafica(unitaIntestata.Soggetto, unitaIntestata.UnitaImmobiliare, ruolo);
                            if (!esportazione.Anagrafiche.ContainsKey(anagrafica.Key))
                            {
                                // soggetto primario
                                esportazione.Anagrafiche.Add(anagrafica.Key, anagrafica);
                            }

                            // soggetti collegati
                            foreach (var collegato in unitaIntestata.Soggetto.SoggettiCollegati)
                            {
                                // Each linked subject is exported with the same unit and role as
                                // the primary holder, so it gets its own row for that unit.
                                anagrafica = new EsportazioneAnagrafica(collegato.Destinazione, unitaIntestata.UnitaImmobiliare, ruolo);
                                if (!esportazione.Anagrafiche.ContainsKey(anagrafica.Key))
                                {
                                    // soggetto secondario
                                    esportazione.Anagrafiche.Add(anagrafica.Key, anagrafica);
                                }
                            }
                        }

                        // The condominium is kept even when it has no holders; it then adds no
                        // rows, but its sector keys still add pivot columns.
                        esportazioni.Add(esportazione);
                    }
                }

                this.Step("generazione file excel");
                // GENERAZIONE FILE EXCEL
                var workbook = new Workbook();
                // The workbook's default first sheet is reused and renamed instead of adding a new
                // one.
                var worksheet = workbook.Worksheets[0];
                worksheet.Name = "Condominio";

                // The union of the sector keys of all condominiums, sorted. Each key becomes one
                // column from index 17 onward, because the fixed labels fill columns 0 to 16.
                List<string> colonnePivotCond = esportazioni.SelectMany(x => x.Settori.Keys).Distinct().OrderBy(x => x).ToList();

                int riga = 0, col = 0;


                this.Step("foglio CONDOMINIO");

                // VIENE CREATO IL FOGLIO CONDOMINIO
                this.Step("\tINTESTAZIONI");
                // gruppi di colonne
                worksheet.Cells[riga, 0].Value = "CONDOMINIO";
                // FromLTRB takes left column, top row, right column, bottom row, so the
                // "CONDOMINIO" group covers columns 0 to 6 of row 0.
                worksheet.MergeCells(worksheet.Range.FromLTRB(0, riga, 6, riga));

                worksheet.Cells[riga, 7].Value = "CONDOMINO";
                worksheet.MergeCells(worksheet.Range.FromLTRB(7, riga, 16, riga));

                worksheet.Cells[riga, 17].Value = "CATEGORIE e TECNICI";
                // The merge spans 17 to 17 + Count - 1; with no sector keys at all there is
                // nothing to merge and the merge is skipped.
                if (colonnePivotCond.Count > 0)
                {
                    // With three keys the "CATEGORIE e TECNICI" group spans columns 17 to 19.
                    worksheet.MergeCells(worksheet.Range.FromLTRB(17, riga, 17 + colonnePivotCond.Count - 1, riga));
                }

                this.Step("\tETICHETTE COLONNE");
                // intestazioni
                col = 0;
                // Row 1 holds the column labels, and data starts at row 2.
                riga++;

                worksheet.Cells[riga, col++].Value = "AZIENDA";

                // condominio
                worksheet.Cells[riga, col++].Value = "CONDOMINIO";
                worksheet.Cells[riga, col++].Value = "INDIRIZZO";
                worksheet.Cells[riga, col++].Value = "CAP";
                worksheet.Cells[riga, col++].Value = "COMUNE";
                worksheet.Cells[riga, col++].Value = "PROV";
                worksheet.Cells[riga, col++].Value = "NAZIONE";

                worksheet.Cells[riga, col++].Value = "CORPO";
                worksheet.Cells[riga, col++].Value = "UNITA";

                // condomini
                worksheet.Cells[riga, col++].Value = "CONDOMINO";
                worksheet.Cells[riga, col++].Value = "INDIRIZZO_CONDOMINO";
                worksheet.Cells[riga, col++].Value = "LOCALITA_CONDOMINO";
                worksheet.Cells[riga, col++].Value = "CAP_CONDOMINO";
                worksheet.Cells[riga, col++].Value = "COMUNE_CONDOMINO";
                worksheet.Cells[riga, col++].Value = "PROV_CONDOMINO";
                worksheet.Cells[riga, col++].Value = "NAZIONE_CONDOMINO";
                worksheet.Cells[riga, col++].Value = "TIPO_CONDOMINO";

                // The labels are written in the same order as colonnePivotCond; the row loop
                // depends on this order to put each value under its label.
                foreach (string col_pivot in colonnePivotCond)
                {
                    worksheet.Cells[riga, col++].Value = col_pivot;
                }

                // RIGHE FOGLIO CONDOMINIO
                this.Step("\tRIGHE");
                foreach (EsportazioneCondominio esportazione in esportazioni)
                {
                    // Within a condominium, rows are ordered by unit code and then by subject
                    // name.
                    foreach (EsportazioneAnagrafica anagrafica in esportazione.Anagrafiche.Values.OrderBy(x => x.Unita.Codice).ThenBy(x => x.Soggetto.Denominazione))
                    {
                        col = 0;
                        riga++;
                        // Counts sheet rows including the two header rows, so the first progress
                        // message comes at row index 100 after 98 data rows.
                        if (riga % 100 == 0)
                        {
                            // segnala ancora il progresso
                            this.Step("\triga {0}", riga);
                        }

                        // condominio
                        worksheet.Cells[riga, col++].Value = esportazione.Condominio.Studio.Denominazione;
                        worksheet.Cells[riga, col++].Value = esportazione.Condominio.Denominazione;
                        worksheet.Cells[riga, col++].Value = esportazione.Condominio.Indirizzo.TracciatiViaCivico;
                        worksheet.Cells[riga, col++].Value = esportazione.Condominio.Indirizzo.Cap;
                        worksheet.Cells[riga, col++].Value = esportazione.Condominio.Indirizzo.Comune;
                        worksheet.Cells[riga, col++].Value = esportazione.Condominio.Indirizzo.SiglaProvincia;
                        worksheet.Cells[riga, col++].Value = esportazione.Condominio.Indirizzo.Nazione;

                        // unita
                        worksheet.Cells[riga, col++].Value = anagrafica.Unita.Corpo != null ? anagrafica.Unita.Corpo.Descrizione : string.Empty;
                        worksheet.Cells[riga, col++].Value = anagrafica.Unita.Codice;

                        // condomino
                        worksheet.Cells[riga, col++].Value = anagrafica.Soggetto.Denominazione;
                        worksheet.Cells[riga, col++].Value = anagrafica.Soggetto.Indirizzo.Via;
                        worksheet.Cells[riga, col++].Value = anagrafica.Soggetto.Indirizzo.Localita;
                        worksheet.Cells[riga, col++].Value = anagrafica.Soggetto.Indirizzo.Cap;
                        worksheet.Cells[riga, col++].Value = anagrafica.Soggetto.Indirizzo.Comune ?? string.Empty;
                        worksheet.Cells[riga, col++].Value = anagrafica.Soggetto.Indirizzo.SiglaProvincia;
                        worksheet.Cells[riga, col++].Value = anagrafica.Soggetto.Indirizzo.Nazione;
                        worksheet.Cells[riga, col++].Value = anagrafica.Ruolo.GetDescrizioneBreve();

                        // scorre solo le colonne facoltative
                        // alcune settoriali sono le stesse, quindi scrive solo quando ci trova la cella giusta
                        foreach (string colSettore in colonnePivotCond)
                        {
                            // The column index moves on whether or not a value is written. With
                            // keys [A, B, C] and a condominium that has only B, column 17 is left
                            // empty, 18 gets B's supplier and 19 is left empty.
                            if (esportazione.Settori.Any(x => x.Key == colSettore))
                            {
                                worksheet.Cells[riga, col++].Value = esportazione.Settori[colSettore];
                            }
                            else
                            {
                                col++;
                            }
                        }
                    }
                }

                this.Step("foglio TECNICI");
                // CREAZIONE FOGLIO FORNITORI
                worksheet = workbook.Worksheets.Add("Tecnici");
                riga = 0;
                col = 0;

                this.Step("foglio ETICHETTE COLONNE");
                // intestazioni
                worksheet.Cells[riga, col++].Value = "AZIENDA";
                worksheet.Cells[riga, col++].Value = "TECNICO";
                worksheet.Cells[riga, col++].Value = "NOTE TECNICO";
                worksheet.Cells[riga, col++].Value = "TELEFONO 1";
                worksheet.Cells[riga, col++].Value = "NOTE TELEFONO 1";
                worksheet.Cells[riga, col++].Value = "TELEFONO 2";
                worksheet.Cells[riga, col++].Value = "NOTE TELEFONO 2";
                worksheet.Cells[riga, col++].Value = "TELEFONO 3";
                worksheet.Cells[riga, col++].Value = "NOTE TELEFONO 3";
                worksheet.Cells[riga, col++].Value = "TELEFONO 4";
                worksheet.Cells[riga, col++].Value = "NOTE TELEFONO 4";
                worksheet.Cells[riga, col++].Value = "CELLULARE 1";
                worksheet.Cells[riga, col++].Value = "NOTE CELLULARE 1";
                worksheet.Cells[riga, col++].Value = "CELLULARE 2";
                worksheet.Cells[riga, col++].Value = "NOTE CELLULARE 2";
                worksheet.Cells[riga, col++].Value = "CELLULARE 3";
                worksheet.Cells[riga, col++].Value = "NOTE CELLULARE 3";
                worksheet.Cells[riga, col++].Value = "CELLULARE 4";
                worksheet.Cells[riga, col++].Value = "NOTE CELLULARE 4";
                worksheet.Cells[riga, col++].Value = "CELLULARE 5";
                worksheet.Cells[riga, col++].Value = "NOTE CELLULARE 5";
                worksheet.Cells[riga, col++].Value = "FAX 1";
                worksheet.Cells[riga, col++].Value = "NOTE FAX 1";
                worksheet.Cells[riga, col++].Value = "FAX 2";
                worksheet.Cells[riga, col++].Value = "NOTE FAX 2";
                worksheet.Cells[riga, col++].Value = "EMAIL";

                // RIGHE FORNITORI
                foreach (Fornitore fornitore in fornitori.OrderBy(x => x.Denominazione))
                {
                    col = 0;
                    riga++;
                    if (riga % 100 == 0)
                    {
                        // segnala ancora il progresso
                        this.Step("\triga {0}", riga);
                    }

                    // azienda
                    worksheet.Cells[riga, col++].Value = string.Empty;

                    // fornitore
                    worksheet.Cells[riga, col++].Value = fornitore.Denominazione;
                    // The AZIENDA and NOTE TECNICO columns are written empty for every supplier.
                    worksheet.Cells[riga, col++].Value = string.Empty;

                    // A supplier with no contacts gets only its name; the contact columns stay
                    // empty.
                    if (fornitore.Contatti.Any())
                    {
                        // telefoni max 4
                        var telefoni = fornitore.Contatti.Where(x => x.Tipologia == TormeRa.Common.Enums.TipoContatto.Telefono).ToArray();
                        // Four phone slots of two cells each (number, note) fill columns 3 to 10.
                        // A missing slot skips its two cells, and phones beyond the fourth are not
                        // exported.
                        for (int i = 0; i < 4; i++)
                        {
                            if (telefoni.Length >= i + 1)
                            {
                                worksheet.Cells[riga, col++].Value = telefoni[i].Riferimento;
                                worksheet.Cells[riga, col++].Value = telefoni[i].Note;
                            }
                            else
                            {
                                col += 2;
                            }
                        }

                        // cellulari max 5
                        var cellulari = fornitore.Contatti.Where(x => x.Tipologia == TormeRa.Common.Enums.TipoContatto.Cellulare).ToArray();
                        // Five mobile slots fill columns 11 to 20 in the same way, and they start
                        // at 11 even when fewer than four phones exist.
                        for (int i = 0; i < 5; i++)
                        {
                            if (cellulari.Length >= i + 1)
                            {
                                worksheet.Cells[riga, col++].Value = cellulari[i].Riferimento;
                                worksheet.Cells[riga, col++].Value = cellulari[i].Note;
                            }
                            else
                            {
                                col += 2;
                            }
                        }

                        // fax max 2
                        var faxes = fornitore.Contatti.Where(x => x.Tipologia == TormeRa.Common.Enums.TipoContatto.Fax).ToArray();
                        // Two fax slots fill columns 21 to 24.
                        for (int i = 0; i < 2; i++)
                        {
                            if (faxes.Length >= i + 1)
                            {
                                worksheet.Cells[riga, col++].Value = faxes[i].Riferimento;
                                worksheet.Cells[riga, col++].Value = faxes[i].Note;
                            }
                            else
                            {
                                col += 2;
                            }
                        }

                        // max 1 email
                        var email = fornitore.Contatti.FirstOrDefault(x => x.Tipologia == TormeRa.Common.Enums.TipoContatto.Email);
                        // Only the first email contact is exported, and its address lands in
                        // column 25 under EMAIL.
                        if (email != null)
                        {
                            worksheet.Cells[riga, col++].Value = email.Riferimento;
                            worksheet.Cells[riga, col++].Value = email.Note;
                        }
                    }
                }

                // SALVATAGGIO FILE
                string tempFile = FileUtils.GetTempFile("xls");
                // The name carries the day, month, two-digit year and the time to the second, so
                // runs only collide when they fall in the same second.
                string outFile = System.IO.Path.Combine(FileUtils.DirectoryExport, $"esportazione SOL del {DateTime.Now:dd-MM-yy HHmmss}.xls");

                this.Step("esportazione documento in corso");
                // The legacy Xls format allows at most 65,536 rows and 256 columns per sheet. The
                // file is saved to a temporary path first and then passed to FileUtils.EsportaFile
                // with the export destination.
                workbook.SaveDocument(tempFile, DocumentFormat.Xls);
                FileUtils.EsportaFile(tempFile, outFile);
                this.Step("esportazione riuscita");
                this.Step("{0}", outFile);
            }
            catch (Exception ex)
            {
                // Any failure, whether in querying, writing or saving, is reported with this title
                // and goes no further.
                LogUI.ReportException(ex, "ESPORTAZIONE SOL");
            }
            finally
            {
                // Runs after success, cancellation or an exception, so the duplicate-sector
                // warnings collected so far are always shown.
                this.MostraSegnalazioni();
            }
        }

        #endregion
    }
}
