/*
 * Imports one condominium from an Excel workbook with the sheets CONDOMINIO, GESTIONE, CORPI,
 * UNITA and INTESTATARI. Execute first parses every sheet into row objects held in fields,
 * collecting messages as it goes. If no error-level message was raised, it builds the XPO objects
 * in one UnitOfWork: the condominio (new, or found by codice fiscale), a new gestione, corpi,
 * unità with their millesimi, and intestatari with percentage registers, balances and millesimi.
 * It then shows the messages, asks the user to confirm, and only then commits.
 * GetTabellaMillesimale needs _gestione to be set, so it is only called after the gestione has
 * been created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TormeRa.CoreUI.Logging;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Studi;
using TormeRa.Common.Extensions;
using TormeRa.Common.Segnalazioni;
using TormeRa.Utils;
using DevExpress.Xpo;
using MoreLinq;
using OfficeOpenXml;

namespace TormeRa.ImportExport.Import.Excel
{
    /// <summary>
    /// Step and AddSegnalazione are inherited from the ProgressManager base. The state here belongs
    /// to a single import: Execute only appends to the row lists and never clears them.
    /// </summary>
    public class ExcelImporter : Utils.ProgressManager.ProgressManager
    {
        /// <summary>
        /// Set to true when a Condominio with the sheet's CodiceFiscale already exists in the
        /// database. It decides between creating and updating, and which confirmation prompt is
        /// shown.
        /// </summary>
        public bool _EsisteCondominio;
        /// <summary>
        /// Holds the Id of the first matching condominio. It is only assigned when a match exists.
        /// </summary>
        public Guid _IdCondominio;
        #region Private Fields

        #region XLS data

        /// <summary>
        /// Built from row 3 of CONDOMINIO. It stays null when the sheet has no used cells.
        /// </summary>
        CondominioXls _condominioXls;
        /// <summary>
        /// Built from row 2 of GESTIONE. It stays null when the sheet has no used cells.
        /// </summary>
        GestioneXls _gestioneXls;

        /// <summary>
        /// Holds one entry per non-blank CORPI row. Duplicated codes are kept in the list but
        /// flagged as errors.
        /// </summary>
        readonly List<CorpoXls> _corpi;

        readonly List<UnitaXls> _unita;

        /// <summary>
        /// Kept in sheet order, which matters because each intestatario is written using the result
        /// of the previous one.
        /// </summary>
        List<IntestatarioXls> _intestatari;
        /// <summary>
        /// Loaded from the database only in the writing phase, and passed to the corpo and unità
        /// writers.
        /// </summary>
        List<ClassificazioneUnita> _classificazioni;

        #endregion XLS data

        #region XPO data

        /// <summary>
        /// Every object is created in this single unit of work, so nothing reaches the database
        /// unless CommitChanges runs after confirmation.
        /// </summary>
        UnitOfWork _uow;
        Gestione _gestione;
        Condominio _condominio;
        /// <summary>
        /// Reloaded by Id inside _uow so that all related objects belong to the same session as the
        /// new ones.
        /// </summary>
        StudioAmministratori _studio;

        #endregion XPO data

        #endregion Private Fields

        public ExcelImporter(Common.Interfaces.IProgressReporter progress) : base(progress)
        {
            _corpi = new List<CorpoXls>();
            _unita = new List<UnitaXls>();
            _intestatari = new List<IntestatarioXls>();
        }

        /// <summary>
        /// Any exception is caught and reported through LogUI, and the finally block shows the
        /// collected messages even after an early return.
        /// </summary>
        public void Execute(string fileName, StudioAmministratori studio)
        {
            try
            {
                // The workbook is always read from a temporary copy. Files ending in .xls are
                // converted; any other extension is copied as is, overwriting an earlier temp
                // file.
                var fullPathTemp = FileUtils.GetFullPathTempFile("import.xlsx");
                if (fileName.EndsWith(".xls", StringComparison.OrdinalIgnoreCase))
                {
                    // Convert from XLS
                    ImportUtils.ConvertXlsToXlsx(fileName, fullPathTemp);
                }
                else
                {
                    File.Copy(fileName, fullPathTemp, true);
                }

                // ----------------------------------------
                _uow = new UnitOfWork();
                _studio = _uow.GetObjectByKey<StudioAmministratori>(studio.Id);
                // A studio missing from the database stops the import before any sheet is read.
                if (_studio == null)
                {
                    Step("Studio inesistente");
                    Step("Elaborazione interrotta!!!");
                    return;
                }

                // --------------------------------------------------------------------------------------------------------
                Step("Lettura");
                var excelReaderUtils = new ExcelReaderUtils();

                using (var file = new ExcelPackage(new FileInfo(fullPathTemp)))
                {

                    Step("Elaborazione CONDOMINIO");
                    Step("Verifica struttura file");
                    // Any message from the structure check, whatever its level, aborts the import;
                    // the finally block still shows those messages.
                    List<Segnalazione> segnalazioni = excelReaderUtils.VerifyData(file);
                    if (segnalazioni.Any())
                    {
                        AddSegnalazione(segnalazioni);
                        return;
                    }
                    ExcelWorksheet ws = file.Workbook.Worksheets["CONDOMINIO"];
                    if (ws.Dimension != null)
                        _condominioXls = new CondominioXls(ws, 3);

                    // ---------------------
                    Step("Elaborazione GESTIONE");
                    ws = file.Workbook.Worksheets["GESTIONE"];
                    if (ws.Dimension != null)
                        _gestioneXls = new GestioneXls(ws, 2);

                    // A missing start or end date adds an error, but parsing continues so that
                    // every problem in the workbook is reported together.
                    if ((_gestioneXls.Inizio == DateTime.MinValue || _gestioneXls.Fine == DateTime.MinValue))
                    {
                        AddSegnalazione(LivelloSegnalazione.Errore, "GESTIONE", "Date gestione errate");
                    }
                    // ---------------------
                    Step("Elaborazione CORPI");
                    ws = file.Workbook.Worksheets["CORPI"];
                    if (ws.Dimension != null)
                    {
                        // Row 1 is the header and data starts at row 2. A row whose first column
                        // is blank is skipped, not treated as the end of data.
                        for (var i = 2; i <= ws.Dimension.End.Row; i++)
                        {
                            if (string.IsNullOrWhiteSpace(ws.Get<string>(i, 1)))
                                continue;

                            var row = new CorpoXls(ws, i);
                            // A duplicate code is recorded as an error while the row is still
                            // added, so the count logged below includes duplicates.
                            if (_corpi.Any(x => x.Codice == row.Codice))
                            {
                                AddSegnalazione(LivelloSegnalazione.Errore, "CORPI", "Codice corpo duplicato alla riga {0}", row.RowNumber);
                            }
                            _corpi.Add(row);
                        }

                    }
                    Step("Elaborazione CORPI: {0} elementi", _corpi.Count);

                    // ---------------------
                    Step("Elaborazione UNITA");
                    ws = file.Workbook.Worksheets["UNITA"];

                    List<string> millesimiTabelleList = new List<string>();
                    if (ws.Dimension != null)
                    {
                        // Prima colonne per le tabelle millesimali
                        for (var col = 12; col <= ws.Dimension.End.Column; col++)
                        {
                            var tabella = ws.Get<string>(1, col);
                            // Empty headers are not checked for duplicates; only repeated
                            // non-empty names raise an error.
                            if (!string.IsNullOrEmpty(tabella) && millesimiTabelleList.Any(x => x == tabella))
                            {
                                AddSegnalazione(LivelloSegnalazione.Errore, "TABELLE MILLESIMALI", "Nome tabella duplicato {0}", tabella);
                            }
                            millesimiTabelleList.Add(tabella);
                        }

                        for (var i = 2; i <= ws.Dimension.End.Row; i++)
                        {
                            if (string.IsNullOrWhiteSpace(ws.Get<string>(i, 1)))
                                continue;

                            var row = new UnitaXls(ws, i, millesimiTabelleList);
                            if (_unita.Any(x => x.Codice == row.Codice))
                            {
                                AddSegnalazione(LivelloSegnalazione.Errore, "UNITA", "Codice unità duplicato alla riga {0}", row.RowNumber);
                            }
                            _unita.Add(row);
                        }
                    }
                    Step("Elaborazione UNITA: {0} unità, {1} tabelle millesimali", _unita.Count, millesimiTabelleList.Count);

                    // ---------------------
                    Step("Elaborazione INTESTATARI");
                    var intestatariMillesimiTabelleList = new List<string>();
                    ws = file.Workbook.Worksheets["INTESTATARI"];
                    if (ws.Dimension != null)
                    {
                        // Prima colonne per le tabelle millesimali
                        for (var col = 44; col <= ws.Dimension.End.Column; col++)
                        {
                            var tabella = ws.Get<string>(2, col);
                            if (!string.IsNullOrEmpty(tabella) && intestatariMillesimiTabelleList.Any(x => x == tabella))
                            {
                                AddSegnalazione(LivelloSegnalazione.Errore, "TABELLE MILLESIMALI", "Nome tabella duplicato {0}", tabella);
                            }
                            intestatariMillesimiTabelleList.Add(tabella);
                        }

                        for (var i = 3; i <= ws.Dimension.End.Row; i++)
                        {
                            if (string.IsNullOrWhiteSpace(ws.Get<string>(i, 1)))
                                continue;

                            var row = new IntestatarioXls(ws, i, intestatariMillesimiTabelleList, false);
                            _intestatari.Add(row);
                        }
                    }
                    Step("Elaborazione INTESTATARI: {0} elementi", _intestatari.Count);

                    // A workbook without any intestatario is an error, which blocks the whole
                    // writing phase.
                    if (_intestatari.Count == 0)
                    {
                        AddSegnalazione(LivelloSegnalazione.Errore, "INTESTATARI", "Nessun intestatario individuato");
                    }
                }

                var dbWriterUtils = new ExcelDbWriterUtils(_uow);
                // Only error-level messages block writing; warnings let the import proceed.
                if (_segnalazioni.All(x => x.Livello != LivelloSegnalazione.Errore))
                {
                    _classificazioni = _uow.Query<ClassificazioneUnita>().ToList();

                    //Verifico se ho già un condominio presente
                    _EsisteCondominio = false;
                    // Existing condominia are matched by CodiceFiscale only. If several match, the
                    // first one returned is used.
                    var TabCondominio = _uow.Query<Condominio>().Where(x => x.CodiceFiscale == _condominioXls.CodiceFiscale).Select(x => x.Id);
                    if (TabCondominio.Count() != 0)
                    {
                        _EsisteCondominio = true;
                        _IdCondominio = TabCondominio.FirstOrDefault();
                    }
                    if (!_EsisteCondominio)
                    {
                        Step("Creazione Condominio");
                        _condominio = new Condominio(_uow);
                    }
                    else
                    {
                        Step("Aggiorno Condominio");
                        _condominio = _uow.GetObjectByKey<Condominio>(_IdCondominio);
                    }
                    // For an existing condominio its fields are overwritten with the sheet data.
                    // The gestione, corpi and unità below are created new in both cases.
                    dbWriterUtils.UpdateCondominioData(_condominio, _condominioXls);
                    _condominio.Studio = _studio;
                    // A current account is added only when the IBAN is exactly 27 characters long;
                    // any other non-empty value is silently ignored. Each run adds a new account.
                    if (!string.IsNullOrWhiteSpace(_condominioXls.IBAN) && _condominioXls.IBAN.Length == 27)
                    {
                        var cc = new ContoCorrenteCondominio(_uow);
                        dbWriterUtils.UpdateContoCorrenteData(cc, _condominioXls);
                        cc.Condominio = _condominio;
                        _condominio.ContiCorrenti.Add(cc);
                    }
                    _studio.Condomini.Add(_condominio);

                    // ----------
                    // -- Creo la gestione
                    Step("Creazione Gestione");
                    // A new Gestione is created on every import, including for an existing
                    // condominio.
                    _gestione = new Gestione(_uow);
                    dbWriterUtils.UpdateGestioneData(_gestione, _gestioneXls);
                    _gestione.Condominio = _condominio;
                    _condominio.Gestioni.Add(_gestione);

                    // --------
                    // -- Creo i corpi

                    Step("Creazione corpi");
                    foreach (var row in _corpi)
                    {
                        Step("\t{0}", row.Descrizione);

                        var depCorp = new Corpo(_uow);
                        dbWriterUtils.UpdateCorpoData(depCorp, row, _classificazioni);
                        depCorp.Condominio = _condominio;
                        _condominio.Corpi.Add(depCorp);
                    }

                    // ----------------
                    // -- Creo le unità

                    Step("Creazione unità immobiliari");
                    foreach (var row in _unita)
                    {
                        Step("\t{0} - {1}", row.Codice, row.Descrizione);

                        var unitaImmobiliare = new UnitaImmobiliare(_uow);
                        dbWriterUtils.UpdateUnitaImmobiliareData(unitaImmobiliare, row, _classificazioni, _condominio);
                        // creo i vari millesimi
                        foreach (var tabellaMillesimi in row.Millesimi.Keys)
                        {
                            // Tables are found or created by name without regard to case, so the
                            // headers "Generale" and "GENERALE" share one table. An empty name
                            // returns null, and that column is skipped.
                            var tabella = GetTabellaMillesimale(tabellaMillesimi);
                            if (tabella != null)
                            {
                                // An entry for this unit is reused when two keys resolve to the
                                // same table (for example "A" and "a"); the later key's value then
                                // overwrites the earlier one.
                                var mu = tabella.MillesimiUnita.FirstOrDefault(y => y.UnitaImmobiliare == unitaImmobiliare);
                                if (mu == null)
                                {
                                    mu = new MillesimiUnita(_uow);
                                    mu.UnitaImmobiliare = unitaImmobiliare;
                                    mu.TabellaMillesimale = tabella;
                                    tabella.MillesimiUnita.Add(mu);
                                }
                                mu.Millesimi = row.Millesimi[tabellaMillesimi];
                            }
                        }
                        _condominio.UnitaImmobiliari.Add(unitaImmobiliare);
                    }

                    // ---------------------------
                    // -- Creo gli intestatari 

                    Step("Creazione intestatari");
                    // Carries the return value of each UpdateIntestatarioData call into the next
                    // call, so intestatari rows are not independent of their order.
                    IntestatarioUnitaImmobiliare ultimo = null;
                    foreach (var intestatario in _intestatari)
                    {
                        Step("\t{0} - {1}", intestatario.CodiceUnita, intestatario.Denominazione);

                        var intestatarioGestione = new IntestatarioUnitaImmobiliare(_uow);
                        ultimo = dbWriterUtils.UpdateIntestatarioData(intestatarioGestione, intestatario, ultimo, _condominio, _studio);
                        intestatarioGestione.Gestione = _gestione;
                        _gestione.Intestatari.Add(intestatarioGestione);

                        // Dati percentuali

                        RegistroPercentuali registroPercentuali = null;
                        // Writes an active register row unless the intestatario left on or before
                        // the gestione start. It is dated at the entry date, or at the gestione
                        // start when there is none. For example, with Uscita before Inizio only
                        // the zeroed exit row below is added.
                        if (!intestatario.Uscita.HasValue || intestatario.Uscita.Value > _gestione.Inizio)
                        {
                            registroPercentuali = new RegistroPercentuali(_uow);
                            // Row numbers come from the registers already added, so the active row
                            // is always numbered before the exit row.
                            registroPercentuali.NumeroRiga = intestatarioGestione.GetNumeroRigaRegistroSuccessiva();
                            registroPercentuali.TipoRuolo = intestatario.RuoloTipo;
                            registroPercentuali.Ruolo = intestatario.RuoloPercentuale;
                            registroPercentuali.DataRiferimento = intestatario.Ingresso.GetValueOrDefault(_gestione.Inizio);
                            registroPercentuali.Conduzione = intestatario.Conduzione;
                            registroPercentuali.Proprieta = intestatario.Proprieta;
                            registroPercentuali.Usufrutto = intestatario.Usufrutto;
                            registroPercentuali.NudaProprieta = intestatario.NudaProprieta;

                            intestatarioGestione.RegistriPercentuali.Add(registroPercentuali);
                        }

                        // An exit date adds a second register row dated at the exit, with role and
                        // all percentages set to zero.
                        if (intestatario.Uscita.HasValue)
                        {
                            registroPercentuali = new RegistroPercentuali(_uow);
                            registroPercentuali.NumeroRiga = intestatarioGestione.GetNumeroRigaRegistroSuccessiva();
                            registroPercentuali.TipoRuolo = RuoloIntestatario.Nessuno;
                            registroPercentuali.Ruolo = 0M;
                            registroPercentuali.DataRiferimento = intestatario.Uscita.Value;
                            registroPercentuali.Conduzione = 0M;
                            registroPercentuali.Proprieta = 0M;
                            registroPercentuali.Usufrutto = 0M;
                            registroPercentuali.NudaProprieta = 0M;

                            intestatarioGestione.RegistriPercentuali.Add(registroPercentuali);
                        }

                        // Saldi
                        if (intestatario.Saldo != 0)
                        {
                            var sa = new SaldoGestione(_uow);
                            sa.TipoSaldo = TipoSaldo.Ordinario;
                            sa.Importo = intestatario.Saldo;
                            sa.Intestatario = intestatarioGestione;
                            intestatarioGestione.SaldiGestioniPrecedenti.Add(sa);
                        }

                        // Runs after the registers have been added, so it sees both the entry row
                        // and the exit row.
                        intestatarioGestione.CompilaDateSubentro();


                        // A null unit means the row's unit code could not be resolved. The loop
                        // continues so that all bad rows are reported, and the error later blocks
                        // the commit.
                        if (intestatarioGestione.UnitaImmobiliare == null)
                        {
                            AddSegnalazione(LivelloSegnalazione.Errore, "INTESTATARI", "Codice unità immobiliare errato alla riga {0}", intestatario.RowNumber);
                        }
                        else {
                            // ------------------
                            intestatarioGestione.CodiceUnitaInGestione = intestatarioGestione.UnitaImmobiliare.Codice.SafeLeft(typeof(IntestatarioUnitaImmobiliare).GetPropertySize("CodiceUnitaInGestione"));
                            intestatarioGestione.DescrizioneUnitaInGestione = intestatarioGestione.UnitaImmobiliare.Descrizione.SafeLeft(typeof(IntestatarioUnitaImmobiliare).GetPropertySize("DescrizioneUnitaInGestione"));

                            // Tabelle millesimali
                            foreach (var tabellaMillesimi in intestatario.Millesimi.Keys)
                            {
                                var tabella = GetTabellaMillesimale(tabellaMillesimi);
                                if (tabella != null)
                                {
                                    var mi = tabella.MillesimiIntestatari.FirstOrDefault(y => y.Intestatario == intestatarioGestione);
                                    if (mi == null)
                                    {
                                        mi = new MillesimiIntestatario(_uow);
                                        mi.Intestatario = intestatarioGestione;
                                        mi.TabellaMillesimale = tabella;
                                        tabella.MillesimiIntestatari.Add(mi);
                                    }
                                    var millesimi = intestatario.Millesimi[tabellaMillesimi];

                                    // Each quota is the table's millesimi multiplied by the sign
                                    // of the matching percentage, not by its value. With millesimi
                                    // = 120, Proprieta = 50 gives QuotaProprieta = 120, Proprieta
                                    // = -50 gives -120, and Proprieta = 0 gives 0.
                                    mi.QuotaConduzione = intestatario.Conduzione != 0 ? Math.Sign(intestatario.Conduzione) * millesimi : 0M;
                                    mi.QuotaProprieta = intestatario.Proprieta != 0 ? Math.Sign(intestatario.Proprieta) * millesimi : 0M;
                                    mi.QuotaUsufrutto = intestatario.Usufrutto != 0 ? Math.Sign(intestatario.Usufrutto) * millesimi : 0M;
                                    mi.QuotaNudaProprieta = intestatario.NudaProprieta != 0 ? Math.Sign(intestatario.NudaProprieta) * millesimi : 0M;
                                }
                            }
                        }
                    }
                }

                // Messages are shown before the confirmation prompt so the user sees any warnings
                // before deciding.
                SegnalazioniUtils.ShowSegnalazioni(_segnalazioni, true);

                // ----------------------------------------------------------------
                if (_segnalazioni.All(x => x.Livello != LivelloSegnalazione.Errore))
                {
                    if (!_EsisteCondominio)
                    {
                        if (Msg.Confirm("Confermare l'importazione?"))
                        {
                            Step("Ricalcolo quote millesimi");
                            // Quotas are recalculated only when no intestatario row carried any
                            // millesimi value; otherwise the values from the sheet are kept.
                            if (_intestatari.All(x => x.Millesimi.Count == 0))
                            {
                                _gestione.TabelleMillesimali.ForEach(x => x.RicalcolaQuote(true));
                            }
                            // The condominio, gestione, tables, unità and intestatari are all
                            // persisted in this single commit.
                            _uow.CommitChanges();
                            Step("Importazione terminata");
                        }
                        else
                        {
                            Step("Importazione annullata dall'utente");
                        }
                    }
                    else
                    {
                        // Updating an existing condominio gets its own warning prompt; the rest of
                        // the flow matches the creation path.
                        if (Msg.Confirm(" *** ATTENZIONE *** condominio esistente aggiorno dati -- Confermare l'importazione?"))
                        {
                            if (_intestatari.All(x => x.Millesimi.Count == 0))
                            {
                                Step("Ricalcolo quote millesimali");
                                _gestione.TabelleMillesimali.ForEach(x => x.RicalcolaQuote(true));
                            }
                            _uow.CommitChanges();
                            Step("Importazione terminata");
                        }
                        else
                        {
                            Step("Importazione annullata dall'utente");
                        }
                    }
                }
                else
                {
                    // With errors present nothing is committed, and the objects built in _uow are
                    // discarded.
                    Step("Importazione fallita");
                }
            }
            catch (Exception ex)
            {
                // The exception is reported and the unit of work is left uncommitted.
                LogUI.ReportException(ex, "Importazione Dati", true, true);
            }
            finally
            {
                SegnalazioniUtils.ShowSegnalazioni(_segnalazioni, true);
            }
        }
        /// <summary>
        /// Finds a table of the current gestione by description, ignoring case, or creates one and
        /// adds it to _gestione so that later calls find it. Returns null for an empty name.
        /// </summary>
        private TabellaMillesimale GetTabellaMillesimale(string nomeTabella)
        {
            if (string.IsNullOrEmpty(nomeTabella))
                return null;

            var tabella = _gestione.TabelleMillesimali.FirstOrDefault(x => string.Equals(x.Descrizione, nomeTabella, StringComparison.InvariantCultureIgnoreCase));
            if (tabella != null)
                return tabella;

            tabella = new TabellaMillesimale(_uow);
            tabella.Gestione = _gestione;
            tabella.Descrizione = nomeTabella;
            _gestione.TabelleMillesimali.Add(tabella);
            return tabella;
        }

    }
}
