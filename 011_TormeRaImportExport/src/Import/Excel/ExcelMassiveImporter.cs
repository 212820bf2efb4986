/*
 * Imports condomini, gestioni, corpi, units and their holders from an Excel workbook into the
 * database for one StudioAmministratori. Execute copies or converts the file to a temporary .xlsx
 * and validates its structure. It then reads the CONDOMINIO, GESTIONE, CORPI, UNITA and
 * INTESTATARI sheets into row objects kept in the instance lists, recording each problem as a
 * segnalazione. Only when no error-level segnalazione exists does it build the objects in a single
 * UnitOfWork, condominio by condominio, linking every sheet row to its condominio through the
 * Denominazione text. Nothing is saved until the user confirms and CommitChanges runs.
 */
using TormeRa.Common.Interfaces;
using TormeRa.Common.Segnalazioni;
using TormeRa.Common.Utils;
using TormeRa.CoreUI.Logging;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Studi;
using TormeRa.Utils;
using DevExpress.Xpo;
using MoreLinq;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TormeRa.ImportExport.Import.Excel
{
    public class ExcelMassiveImporter : Utils.ProgressManager.ProgressManager
    {
        #region Fields

        /// <summary>
        /// Row lists filled while reading the sheets; they are never cleared, so calling Execute
        /// twice on one instance accumulates the rows of both files.
        /// </summary>
        private readonly List<CorpoXls> _corpi;
        private readonly List<UnitaXls> _unita;
        private List<IntestatarioXls> _intestatari;
        /// <summary>
        /// Loaded once from the database before the creation loop and shared by every condominio;
        /// GetClassificazione appends new entries to it.
        /// </summary>
        private List<ClassificazioneUnita> _classificazioni;
        /// <summary>
        /// Single unit of work used for every object created during the run, so one commit saves
        /// the whole import or nothing.
        /// </summary>
        private UnitOfWork _uow;
        /// <summary>
        /// Current gestione of the creation loop; GetTabellaMillesimale reads it, so it must be set
        /// before any millesimi are attached.
        /// </summary>
        private Gestione _gestione;
        /// <summary>
        /// Current condominio of the creation loop, read by GetCorpo.
        /// </summary>
        private Condominio _condominio;
        /// <summary>
        /// The studio reloaded inside _uow, so that new objects and the studio belong to the same
        /// session.
        /// </summary>
        private StudioAmministratori _studio;
        private CondominioXls _condominioXls;
        private List<CondominioXls> _condominiXls;
        private GestioneXls _gestioneXls;
        private List<GestioneXls> _gestioniXls;

        #endregion

        #region Constructors

        /// <summary>
        /// Only the row lists are created here; the unit of work, studio and classifications are
        /// set up inside Execute.
        /// </summary>
        public ExcelMassiveImporter(IProgressReporter progress)
            : base(progress)
        {
            _corpi = new List<CorpoXls>();
            _unita = new List<UnitaXls>();
            _intestatari = new List<IntestatarioXls>();
            _condominiXls = new List<CondominioXls>();
            _gestioniXls = new List<GestioneXls>();
        }

        #endregion

        #region Execute

        /// <summary>
        /// Reads the workbook at fileName, validates it and, after user confirmation, creates the
        /// data under the given studio. Exceptions are reported through LogUI, and the collected
        /// segnalazioni are shown in every case by the finally block.
        /// </summary>
        public void Execute(string fileName, StudioAmministratori studio)
        {
            try
            {
                var fileNameXlsx = FileUtils.GetFullPathTempFile("import.xlsx");
                // The extension test is case-sensitive: a name ending in ".xlsx" does not end in
                // ".xls", so it is copied unchanged, overwriting any earlier temporary file.
                if (fileName.EndsWith(".xls"))
                    ImportUtils.ConvertXlsToXlsx(fileName, fileNameXlsx);
                else
                    File.Copy(fileName, fileNameXlsx, true);
                _uow = new UnitOfWork();
                // The studio passed in is looked up again by Id in the new unit of work; if no
                // record is found the run stops here, and the finally block still shows the
                // segnalazioni.
                _studio = _uow.GetObjectByKey<StudioAmministratori>(studio.Id);
                if (_studio == null)
                {
                    Step("Studio inesistente");
                    Step("Elaborazione interrotta!!!");
                    return;
                }

                Step("Lettura");
                var _utils = new ExcelReaderUtils();
                using (var package = new ExcelPackage(new FileInfo(fileNameXlsx)))
                {
                    ExcelWorksheet ws;
                    Step("Elaborazione CONDOMINIO");
                    Step("Verifica struttura file");
                    // Any structural problem returns before a single row is read, so none of the
                    // sheet loops below ever sees a malformed workbook.
                    var segnalazioniValidazione = _utils.VerifyData(package);
                    if (segnalazioniValidazione.Any())
                    {
                        AddSegnalazione(segnalazioniValidazione);
                        return;
                    }
                    ws = package.Workbook.Worksheets["CONDOMINIO"];
                    //3 perchè 1 = intestazioni, 2 = esempio
                    if (ws.Dimension.End.Row >= 3)
                    {
                        // Each row from 3 to the last used row becomes a CondominioXls, including
                        // rows whose cells are blank.
                        for (int i = 3; i <= ws.Dimension.End.Row; i++)
                        {
                            // Item  
                            _condominioXls = new CondominioXls(ws, i);
                            _condominiXls.Add(_condominioXls);
                        }
                    }
                    Step("Elaborazione GESTIONE");
                    ws = package.Workbook.Worksheets["GESTIONE"];
                    //2 perchè 1 = intestazioni
                    if (ws.Dimension.End.Row >= 2)
                    {
                        // GESTIONE has a single header row, so data starts at row 2.
                        for (int i = 2; i <= ws.Dimension.End.Row; i++)
                        {
                            // Item  
                            _gestioneXls = new GestioneXls(ws, i, true);
                            _gestioniXls.Add(_gestioneXls);
                            // A start or end date equal to DateTime.MinValue is recorded as an
                            // error, but the row is still added, so the import stops later at the
                            // error check rather than here.
                            if (_gestioneXls.Inizio == DateTime.MinValue || _gestioneXls.Fine == DateTime.MinValue)
                                AddSegnalazione(LivelloSegnalazione.Errore, "GESTIONE", "Date gestione errate");
                        }
                    }
                    Step("Elaborazione CORPI");
                    ws = package.Workbook.Worksheets["CORPI"];
                    if (ws.Dimension != null)
                    {
                        for (int i = 2; i <= ws.Dimension.End.Row; i++)
                        {
                            // Rows with a blank first column are skipped, so empty rows in the
                            // middle of the sheet are harmless.
                            if (String.IsNullOrWhiteSpace(ws.Get<string>(i, 1)))
                                continue;
                            // Item  
                            var item = new CorpoXls(ws, i, true);
                            // A duplicate is the same Codice within the same condominio; the row
                            // is still added, and the error blocks the whole import at the check
                            // after reading. For example, two rows with code "A" for condominio
                            // "X" report the second row, while code "A" used for both "X" and "Y"
                            // is accepted.
                            if (_corpi.Any(x => x.Codice == item.Codice && x.Condominio == item.Condominio))
                                AddSegnalazione(LivelloSegnalazione.Errore, "CORPI", "Codice corpo duplicato alla riga {0}", item.RowNumber);
                            _corpi.Add(item);
                        }
                    }
                    Step("Elaborazione CORPI: {0} elementi", _corpi.Count);

                    Step("Elaborazione UNITA");
                    ws = package.Workbook.Worksheets["UNITA"];
                    var nomiTabelle = new List<string>();
                    if (ws.Dimension != null)
                    {
                        // Millesimal table names are the row-1 headers from column 13 onwards.
                        // Every column is added, empty ones included, so list positions keep
                        // matching the columns. For example, headers "A", "", "A" give the list
                        // ["A", "", "A"], one duplicate error and a count of 3.
                        for (int i = 13; i <= ws.Dimension.End.Column; i++)
                        {
                            var nomeTabella = ws.Get<string>(1, i);
                            if (!String.IsNullOrEmpty(nomeTabella) && nomiTabelle.Any(x => x == nomeTabella))
                                AddSegnalazione(LivelloSegnalazione.Errore, "TABELLE MILLESIMALI", "Nome tabella duplicato {0}", nomeTabella);
                            nomiTabelle.Add(nomeTabella);
                        }
                        // The same table-name list is passed to each UnitaXls, which uses it to
                        // map the millesimi columns of its row.
                        for (int i = 2; i <= ws.Dimension.End.Row; i++)
                        {
                            if (String.IsNullOrWhiteSpace(ws.Get<string>(i, 1)))
                                continue;
                            // Item  
                            var item = new UnitaXls(ws, i, nomiTabelle, true);
                            // A unit is a duplicate when Codice, CodiceCorpo and Condominio all
                            // match, so the same unit code may appear under different corpi.
                            if (_unita.Any(x => x.Codice == item.Codice && x.CodiceCorpo == item.CodiceCorpo && x.Condominio == item.Condominio))
                                AddSegnalazione(LivelloSegnalazione.Errore, "UNITA", "Codice unità duplicato alla riga {0}", item.RowNumber);
                            _unita.Add(item);
                        }
                    }
                    Step("Elaborazione UNITA: {0} unità, {1} tabelle millesimali", _unita.Count, nomiTabelle.Count);

                    Step("Elaborazione INTESTATARI");
                    var nomiTabelleInt = new List<string>();
                    ws = package.Workbook.Worksheets["INTESTATARI"];
                    if (ws.Dimension != null)
                    {
                        // Owner share tables start at column 46 with names in row 2, since this
                        // sheet has two header rows; data therefore starts at row 3.
                        for (int i = 46; i <= ws.Dimension.End.Column; i++)
                        {
                            var nomeTabella = ws.Get<string>(2, i);
                            if (!String.IsNullOrEmpty(nomeTabella) && nomiTabelleInt.Any(x => x == nomeTabella))
                                AddSegnalazione(LivelloSegnalazione.Errore, "TABELLE MILLESIMALI", "Nome tabella duplicato {0}", nomeTabella);
                            nomiTabelleInt.Add(nomeTabella);
                        }
                        // Holder rows follow sheet order, and that order matters later, because
                        // each row is written with the holder created before it.
                        for (int i = 3; i <= ws.Dimension.End.Row; i++)
                        {
                            if (String.IsNullOrWhiteSpace(ws.Get<string>(i, 1)))
                                continue;
                            // Item  
                            var item = new IntestatarioXls(ws, i, nomiTabelleInt, true);
                            _intestatari.Add(item);
                        }
                    }
                    Step("Elaborazione INTESTATARI: {0} elementi", _intestatari.Count);
                    // A workbook without holders is an error, which prevents any creation below.
                    if (_intestatari.Count == 0)
                        AddSegnalazione(LivelloSegnalazione.Errore, "INTESTATARI", "Nessun intestatario individuato");
                }
                var _dbUtils = new ExcelDbWriterUtils(_uow);
                // Warnings do not stop the import; any single error-level segnalazione skips
                // creation entirely and leads to "Importazione fallita".
                if (_segnalazioni.All(x => x.Livello != LivelloSegnalazione.Errore))
                {
                    _classificazioni = new XPQuery<ClassificazioneUnita>(_uow).ToList();
                    // Collects the gestioni created in this run so that only these are
                    // recalculated before commit.
                    var gestioniImportate = new List<Gestione>();
                    foreach (var _condominioXls in _condominiXls)
                    {
                        Step("Creazione Condomino " + _condominioXls.Denominazione);
                        _condominio = new Condominio(_uow);
                        _dbUtils.UpdateCondominioData(_condominio, _condominioXls);
                        _condominio.Studio = _studio;
                        // A bank account is created only for a non-blank IBAN of exactly 27
                        // characters, the length of an Italian IBAN; any other value is ignored
                        // without a segnalazione.
                        if (!string.IsNullOrWhiteSpace(_condominioXls.IBAN) && _condominioXls.IBAN.Length == 27)
                        {
                            var cco = new ContoCorrenteCondominio(_uow);
                            _dbUtils.UpdateContoCorrenteData(cco, _condominioXls);
                            cco.Condominio = _condominio;
                            _condominio.ContiCorrenti.Add(cco);
                        }
                        _studio.Condomini.Add(_condominio);
                        Step("Creazione Gestione");
                        _gestione = new Gestione(_uow);
                        // Takes the first GESTIONE row whose Condominio text equals this
                        // denominazione exactly; later matching rows are ignored, and when none
                        // matches, null is passed on.
                        _gestioneXls = _gestioniXls.Where(g => g.Condominio == _condominioXls.Denominazione).FirstOrDefault();
                        _dbUtils.UpdateGestioneData(_gestione, _gestioneXls);
                        _gestione.Condominio = _condominio;
                        _condominio.Gestioni.Add(_gestione);
                        gestioniImportate.Add(_gestione);
                        Step("Creazione corpi");
                        // Corpi, units and holders are matched to the condominio by exact,
                        // case-sensitive text equality with its denominazione.
                        foreach (var _corpo in _corpi.Where(c => c.Condominio == _condominioXls.Denominazione))
                        {
                            Step("\t{0}", _corpo.Descrizione);
                            var c = new Corpo(_uow);
                            _dbUtils.UpdateCorpoData(c, _corpo, _classificazioni);
                            c.Condominio = _condominio;
                            _condominio.Corpi.Add(c);
                        }
                        Step("Creazione unità immobiliari");
                        foreach (var _uii in _unita.Where(u => u.Condominio == _condominioXls.Denominazione))
                        {
                            Step("\t{0} - {1}", _uii.Codice, _uii.Descrizione);
                            var item = new UnitaImmobiliare(_uow);
                            _dbUtils.UpdateUnitaImmobiliareData(item, _uii, _classificazioni, _condominio);

                            // GetTabellaMillesimale creates the table in the current gestione the
                            // first time a name is seen and returns null for an empty name, so
                            // empty header columns are skipped. An existing share of this unit in
                            // the table is reused, and its value is overwritten.
                            foreach (var nomeTabella in _uii.Millesimi.Keys)
                            {
                                TabellaMillesimale t = GetTabellaMillesimale(nomeTabella);
                                if (t != null)
                                {
                                    var m = t.MillesimiUnita.FirstOrDefault(y => y.UnitaImmobiliare == item);
                                    if (m == null)
                                    {
                                        m = new MillesimiUnita(_uow);
                                        m.UnitaImmobiliare = item;
                                        m.TabellaMillesimale = t;
                                        t.MillesimiUnita.Add(m);
                                    }
                                    m.Millesimi = _uii.Millesimi[nomeTabella];
                                }
                            }
                            _condominio.UnitaImmobiliari.Add(item);
                        }

                        Step("Creazione intestatari");

                        // UpdateIntestatarioData receives the holder produced for the previous row
                        // and returns the value carried to the next row, which is reset for each
                        // condominio.
                        IntestatarioUnitaImmobiliare iiPrec = null;
                        foreach (var _int in _intestatari.Where(i => i.Condominio == _condominioXls.Denominazione))
                        {
                            Step("\t{0} - {1}", _int.CodiceUnita, _int.Denominazione);
                            var item = new IntestatarioUnitaImmobiliare(_uow);
                            iiPrec = _dbUtils.UpdateIntestatarioData(item, _int, iiPrec, _condominio, _studio);
                            item.Gestione = _gestione;
                            _gestione.Intestatari.Add(item);

                            RegistroPercentuali rpInit = null;
                            // An opening register row is written unless the holder left on or
                            // before the start of the gestione. A holder with no exit date gets
                            // only this row; one who leaves after the start gets both rows; one
                            // who left before the start gets only the closing row.
                            if (!_int.Uscita.HasValue || _int.Uscita.Value > _gestione.Inizio)
                            {
                                rpInit = new RegistroPercentuali(_uow);
                                rpInit.NumeroRiga = item.GetNumeroRigaRegistroSuccessiva();
                                rpInit.TipoRuolo = _int.RuoloTipo;
                                rpInit.Ruolo = _int.RuoloPercentuale;
                                // With no entry date, the opening row takes the start date of the
                                // gestione.
                                rpInit.DataRiferimento = _int.Ingresso.GetValueOrDefault(_gestione.Inizio);
                                rpInit.Conduzione = _int.Conduzione;
                                rpInit.Proprieta = _int.Proprieta;
                                rpInit.Usufrutto = _int.Usufrutto;
                                rpInit.NudaProprieta = _int.NudaProprieta;
                                item.RegistriPercentuali.Add(rpInit);
                            }
                            if (_int.Uscita.HasValue)
                            {
                                // The closing row sets role and every percentage to zero at the
                                // exit date.
                                RegistroPercentuali rpOut = new RegistroPercentuali(_uow);
                                rpOut.NumeroRiga = item.GetNumeroRigaRegistroSuccessiva();
                                rpOut.TipoRuolo = RuoloIntestatario.Nessuno;
                                rpOut.Ruolo = 0M;
                                rpOut.DataRiferimento = _int.Uscita.Value;
                                rpOut.Conduzione = 0M;
                                rpOut.Proprieta = 0M;
                                rpOut.Usufrutto = 0M;
                                rpOut.NudaProprieta = 0M;
                                item.RegistriPercentuali.Add(rpOut);
                            }

                            // A non-zero balance becomes an ordinary carried-over balance; a zero
                            // balance creates nothing.
                            if (_int.Saldo != 0)
                            {
                                SaldoGestione sg = new SaldoGestione(_uow);
                                sg.TipoSaldo = TipoSaldo.Ordinario;
                                sg.Importo = _int.Saldo;
                                sg.Intestatario = item;
                                item.SaldiGestioniPrecedenti.Add(sg);
                            }

                            // This runs before the unit check below, so it also runs for holders
                            // whose unit code did not resolve.
                            item.CompilaDateSubentro();

                            //-- Importante per l'importazione di alcune date
                            if (item.UnitaImmobiliare == null)
                            {
                                // The holder has already been added to the gestione, but this
                                // error is checked again before confirmation, so nothing is
                                // committed; its millesimi are skipped.
                                AddSegnalazione(LivelloSegnalazione.Errore, "INTESTATARI", "Codice unità immobiliare errato alla riga {0}", _int.RowNumber);
                                continue;
                            }
                            item.CodiceUnitaInGestione = item.UnitaImmobiliare.Codice;
                            item.DescrizioneUnitaInGestione = item.UnitaImmobiliare.Descrizione;

                            foreach (var nomeTabella in _int.Millesimi.Keys)
                            {
                                TabellaMillesimale t = GetTabellaMillesimale(nomeTabella);
                                if (t != null)
                                {
                                    var m = t.MillesimiIntestatari.FirstOrDefault(y => y.Intestatario == item);
                                    if (m == null)
                                    {
                                        m = new MillesimiIntestatario(_uow);
                                        m.Intestatario = item;
                                        m.TabellaMillesimale = t;
                                        t.MillesimiIntestatari.Add(m);
                                    }
                                    var mi = _int.Millesimi[nomeTabella];
                                    // Each quota is the table millesimi carrying the sign of the
                                    // matching percentage, or zero when that percentage is zero.
                                    // For example, with mi = 120, Proprieta 50 gives 120,
                                    // Conduzione -10 gives -120, and Usufrutto 0 gives 0.
                                    m.QuotaConduzione = _int.Conduzione != 0 ? Math.Sign(_int.Conduzione) * mi : 0;
                                    m.QuotaProprieta = _int.Proprieta != 0 ? Math.Sign(_int.Proprieta) * mi : 0;
                                    m.QuotaUsufrutto = _int.Usufrutto != 0 ? Math.Sign(_int.Usufrutto) * mi : 0;
                                    m.QuotaNudaProprieta = _int.NudaProprieta != 0 ? Math.Sign(_int.NudaProprieta) * mi : 0;
                                }
                            }
                        }
                    }

                    // Shows the warnings collected so far, including those raised during creation,
                    // before the user is asked to confirm.
                    SegnalazioniUtils.ShowSegnalazioni(_segnalazioni, true);
                    // Re-checked because the creation loop can add errors, such as an unresolved
                    // unit code.
                    if (_segnalazioni.All(x => x.Livello != LivelloSegnalazione.Errore))
                        if (Msg.Confirm("Confermare l'importazione?"))
                        {
                            // Recalculation runs only when no holder row in the whole file carries
                            // millesimi; if even one does, no table is recalculated.
                            if (_intestatari.All(x => x.Millesimi.Count == 0)) //-- se i millesimi di gestione non sono stati inseriti nel file li ricalcolo
                            {
                                Step("Ricalcolo quote millesimali");
                                // Every period created in the loop above is recalculated.
                                gestioniImportate.ForEach(g => g.TabelleMillesimali.ForEach(x =>
                                {
                                    x.RicalcolaQuote(true);
                                }));
                            }
                            // The single commit for every condominio; on cancellation or failure
                            // nothing reaches the database.
                            _uow.CommitChanges();
                            Step("Importazione terminata");
                        }
                        else
                            Step("Importazione annullata dall'utente");
                    else
                        Step("Importazione fallita");
                }
            }
            catch (Exception ex)
            {
                LogUI.ReportException(ex, "Importazione Dati", true, true);
            }
            finally
            {
                SegnalazioniUtils.ShowSegnalazioni(_segnalazioni, true);
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Finds a subject of the studio, or creates one from a holder row. With neither tax code
        /// nor VAT number, it matches on Denominazione ignoring case; otherwise tax code and VAT
        /// number must both match, ignoring case. A new subject gets its details, contacts and main
        /// address, plus a correspondence address only when that part of the row is compiled.
        /// </summary>
        private Soggetto GetSoggetto(IntestatarioXls row)
        {
            Soggetto s = null;
            if (String.IsNullOrWhiteSpace(row.CodiceFiscale) && String.IsNullOrWhiteSpace(row.PartitaIva))
                s = _studio.Soggetti.FirstOrDefault(x => string.Equals(x.Denominazione, row.Denominazione, StringComparison.InvariantCultureIgnoreCase));
            else
                s = _studio.Soggetti.FirstOrDefault(x =>
                    string.Equals(StringUtils.FirstNotNullNotEmpty(x.CodiceFiscale), StringUtils.FirstNotNullNotEmpty(row.CodiceFiscale), StringComparison.InvariantCultureIgnoreCase) &&
                    string.Equals(StringUtils.FirstNotNullNotEmpty(x.PartitaIva), StringUtils.FirstNotNullNotEmpty(row.PartitaIva), StringComparison.InvariantCultureIgnoreCase));
            if (s == null)
            {
                s = new Soggetto(_uow);
                s.Studio = _studio;
                s.Denominazione = row.Denominazione;
                s.Titolo = row.Titolo;
                s.CodiceFiscale = row.CodiceFiscale;
                s.PartitaIva = row.PartitaIva;
                s.Presso = row.Presso;
                s.Note = row.Note;

                foreach (var item in row.Contatti)
                    ImportUtils.AddContatto(_uow, s, item.Riferimento, item.Tipo);

                s.Indirizzo.Via = row.Indirizzo.Via;
                s.Indirizzo.Cap = row.Indirizzo.Cap;
                s.Indirizzo.Civico = row.Indirizzo.Civico;
                s.Indirizzo.SiglaProvincia = row.Indirizzo.Provincia;
                s.Indirizzo.Localita = row.Indirizzo.Localita;
                s.Indirizzo.Comune = row.Indirizzo.Comune;
                // UsaIndirizzoCorrispondenza is switched on only together with a copied
                // correspondence address.
                if (row.IndirizzoCorrispondenza.IsCompilato())
                {
                    s.UsaIndirizzoCorrispondenza = true;
                    s.IndirizzoCorrispondenza.Via = row.IndirizzoCorrispondenza.Via;
                    s.IndirizzoCorrispondenza.Civico = row.IndirizzoCorrispondenza.Civico;
                    s.IndirizzoCorrispondenza.Cap = row.IndirizzoCorrispondenza.Cap;
                    s.IndirizzoCorrispondenza.SiglaProvincia = row.IndirizzoCorrispondenza.Provincia;
                    s.IndirizzoCorrispondenza.Localita = row.IndirizzoCorrispondenza.Localita;
                    s.IndirizzoCorrispondenza.Comune = row.IndirizzoCorrispondenza.Comune;
                }
                // Adding the subject to the studio lets later rows for the same person find it
                // instead of creating a duplicate.
                _studio.Soggetti.Add(s);
            }
            return s;
        }

        /// <summary>
        /// Returns the table of the current gestione named nomeTabella, ignoring case, creating it
        /// on first use; null for an empty name. Names such as "Generale" and "GENERALE" pass the
        /// duplicate header check, which compares exactly, yet resolve to one table here.
        /// </summary>
        private TabellaMillesimale GetTabellaMillesimale(string nomeTabella)
        {
            if (String.IsNullOrEmpty(nomeTabella))
                return null;
            TabellaMillesimale t = _gestione.TabelleMillesimali.FirstOrDefault(x => string.Equals(x.Descrizione, nomeTabella, StringComparison.InvariantCultureIgnoreCase));
            if (t != null)
                return t;
            t = new TabellaMillesimale(_uow);
            t.Gestione = _gestione;
            t.Descrizione = nomeTabella;
            _gestione.TabelleMillesimali.Add(t);
            return t;
        }

        /// <summary>
        /// Looks up a corpo of the current condominio by code, then by description, both ignoring
        /// case; returns null for an empty value or when nothing matches, without creating one.
        /// </summary>
        private Corpo GetCorpo(string codiceCorpo)
        {
            if (String.IsNullOrEmpty(codiceCorpo))
                return null;
            Corpo c = _condominio.Corpi.FirstOrDefault(x => string.Equals(x.Codice, codiceCorpo, StringComparison.InvariantCultureIgnoreCase));
            if (c != null)
                return c;
            c = _condominio.Corpi.FirstOrDefault(x => string.Equals(x.Descrizione, codiceCorpo, StringComparison.InvariantCultureIgnoreCase));
            return c;
        }

        /// <summary>
        /// Matches a classification by Tipologia, ignoring case; an unknown value creates a new one
        /// and adds it to the cached list, so the same text later reuses that object.
        /// </summary>
        private ClassificazioneUnita GetClassificazione(string classificazione)
        {
            if (String.IsNullOrEmpty(classificazione))
                return null;
            var c = _classificazioni.FirstOrDefault(x => string.Equals(x.Tipologia, classificazione, StringComparison.InvariantCultureIgnoreCase));
            if (c != null)
                return c;
            c = new ClassificazioneUnita(_uow);
            c.Tipologia = classificazione;
            _classificazioni.Add(c);
            return c;
        }

        #endregion


    }
}
