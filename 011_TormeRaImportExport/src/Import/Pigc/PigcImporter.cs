/*
 * Imports one condominium from a PIGC backup into the studio's archive. Execute copies the zip to
 * a new temporary folder, extracts the embedded SQLite file and opens it as a source session
 * (_pigcUow) next to a target session (_uow). Depending on the import type it builds the
 * condominio with its corpi and units, then a gestione with the unit holders, then the millesimal
 * tables, and/or the suppliers. Later steps find units through the OldId stamped in
 * CreaCondominio, so that order must be kept. Subjects are matched against, or added to, the
 * studio's list, so a person who appears on several units yields one Soggetto. Objects created in
 * _uow are committed only after the final confirmation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TormeRa.Common.Extensions;
using TormeRa.Common.Segnalazioni;
using TormeRa.Common.Utils;
using TormeRa.CoreUI.Logging;
using TormeRa.Forms.Input;
using TormeRa.ImportExport.Pigc;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Studi;
using TormeRa.Utils;
using DevExpress.Xpo;
using TormeRa.Common.Interfaces;
using System.IO;
using Ionic.Zip;
using TormeRa.Common.Enums;

namespace TormeRa.ImportExport.Import.Pigc
{
    /// <summary>
    /// Importatore PIGC
    /// </summary>
    public class PigcImporter : TormeRa.Utils.ProgressManager.ProgressManager
    {
        #region Variabili Private

        /// <summary>
        /// Target session: every created object and the reloaded studio live here, and only
        /// CommitChanges in Execute writes them.
        /// </summary>
        private UnitOfWork _uow;
        /// <summary>
        /// Source session on the extracted SQLite file; it is only queried, never committed.
        /// </summary>
        private UnitOfWork _pigcUow;
        /// <summary>
        /// Set by CreaGestione; CreaTabelleMillesimali and every intestatario creator attach their
        /// objects to it, so it must be built first.
        /// </summary>
        private Gestione _gestione;
        /// <summary>
        /// Set by CreaCondominio; its UnitaImmobiliari, matched by OldId, are how later steps map
        /// PIGC unit ids to new units.
        /// </summary>
        private Condominio _condominio;
        private StudioAmministratori _studio;
        /// <summary>
        /// Filled in CreaFornitori with every Fornitore of the archive; CreaFornitore appends the
        /// new ones, so later PIGC rows with the same keys update the same object.
        /// </summary>
        private List<Fornitore> _fornitori;
        /// <summary>
        /// Loaded in Execute and grown by GetClassificazione, so one tipologia yields a single
        /// ClassificazioneUnita per import.
        /// </summary>
        private List<ClassificazioneUnita> _classificazioni;
        /// <summary>
        /// Archive subjects already looked up by GetSoggetto, by ID_ANAGRAFICA.
        /// </summary>
        private Dictionary<int, Soggetto> _soggetti = new Dictionary<int, Soggetto>();
        /// <summary>
        /// Chooses which of the creation steps Execute runs.
        /// </summary>
        private TipoImportazionePigc _tipoImport;

        #endregion

        #region costruttori

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="progress"></param>
        public PigcImporter(IProgressReporter progress) : base(progress)
            { }

        #endregion

        #region Metodi Pubblici

        /// <summary>
        /// Esegue l'importazione dei dati gestionali
        /// </summary>
        /// <param name="fileName">Nome del file .dba</param>
        /// <param name="studio">Studio in cui effettuare l'importazione</param>
        /// <param name="tipoImportazione">Tipo di importazione</param>
        public void Execute(string fileName, StudioAmministratori studio, TipoImportazionePigc tipoImportazione)
        {
            // Stored before anything else so that every later step sees the chosen type.
            _tipoImport = tipoImportazione;
            try
            {
                Step("Copia dell'archivio");
                // A Guid-named folder per run, so concurrent or repeated imports never extract
                // over each other and the source file is only read by the copy.
                string tempPath = Path.Combine(FileUtils.UserTempFolder, Guid.NewGuid().ToString());
                FileUtils.CreaDirectory(tempPath);
                string tempFile = Path.Combine(tempPath, "pigc.zip");
                File.Copy(fileName, tempFile, true);

                Step("Estrazione dall'archivio del file pigc.sql");
                using (ZipFile zip = ZipFile.Read(tempFile))
                {
                    // The entry keeps its folder path when extracted, so the file lands under
                    // tempPath in pigc\pigc.tmf, which is the path opened below.
                    zip["pigc/pigc.tmf/pigc.sql"].Extract(tempPath, ExtractExistingFileAction.OverwriteSilently);
                }

                Step("Apertura connessione a database SQLite");
                _pigcUow = SQLiteConnectionHelper.GetUow(Path.Combine(tempPath, @"pigc\pigc.tmf\pigc.sql"));
                _uow = new UnitOfWork();
                // The studio is reloaded by Id inside _uow so that the new condominio, subjects
                // and suppliers reference an object of the same session; the instance passed in is
                // used only for its Id.
                _studio = _uow.GetObjectByKey<StudioAmministratori>(studio.Id);
                _classificazioni = _uow.Query<ClassificazioneUnita>().ToList();
                // With no studio in the target archive the method returns before any creation; the
                // finally block still runs and disposes both sessions.
                if (_studio == null)
                {
                    Step("Studio inesistente");
                    Step("Elaborazione itnerrotta!!!");
                    return;
                }

                // CreaCondominio must precede CreaGestione and CreaTabelleMillesimali: both look
                // units up in _condominio, and the tables are added to _gestione.
                if (_tipoImport == TipoImportazionePigc.Tutto || _tipoImport == TipoImportazionePigc.Condominio)
                {
                    CreaCondominio();

                    CreaGestione();

                    CreaTabelleMillesimali();
                }

                // Suppliers do not depend on the condominio, so this step also runs alone when
                // only suppliers are imported.
                if (_tipoImport == TipoImportazionePigc.Tutto || _tipoImport == TipoImportazionePigc.Fornitori)
                    CreaFornitori();

                // SOldId is set to null on every subject of the studio, both existing and newly
                // created, before the changes are committed.
                foreach (Soggetto soggetto in _studio.Soggetti)
                    soggetto.SOldId = null;

                SegnalazioniUtils.ShowSegnalazioni(_segnalazioni);

                // Commit needs two things: no segnalazione at Errore level and a positive answer
                // from the user. Otherwise nothing is committed and the created objects are
                // dropped with the session in the finally block.
                if (_segnalazioni.All(x => x.Livello != LivelloSegnalazione.Errore))
                {
                    if (Msg.Confirm("Confermare l'importazione ?"))
                    {
                        _uow.CommitChanges();
                        Step("Importazione terminata");
                    }
                    else
                    {
                        Step("Importazione annullata dall'utente");
                    }
                }
                else
                    Step("Importazione fallita");
            }
            catch (Exception exc)
            {
                // Every failure ends here, including the cancellations and archive checks raised
                // as exceptions by CreaGestione and CreaCondominio, so no partial import is ever
                // committed.
                LogUI.ReportException(exc, "Importazione Dati", true, true);
            }
            finally
            {
                // Runs on every path, including the early return and the exception path, so the
                // collected segnalazioni are always shown.
                SegnalazioniUtils.ShowSegnalazioni(_segnalazioni);
                // Errors while releasing the sessions are swallowed so that they cannot hide the
                // outcome reported above.
                try
                {
                    _uow.Disconnect();
                    _uow.Dispose();
                    _pigcUow.Disconnect();
                    _pigcUow.Dispose();
                }
                catch { }
            }
        }

        #endregion

        #region Procedure di importazione

        /// <summary>
        /// Reloads the full supplier list from the archive on each call, then maps every PIGC
        /// supplier row through CreaFornitore in the order the query returns them.
        /// </summary>
        private void CreaFornitori()
        {
            _fornitori = _uow.Query<Fornitore>().ToList();
            Step("CREAZIONE FORNITORI");
            foreach (PIGC_Fornitore fornitoreRow in _pigcUow.Query<PIGC_Fornitore>().ToList())
            {
                CreaFornitore(fornitoreRow);
            }
        }

        /// <summary>
        /// Creates one TabellaMillesimale per PIGC table that has at least one millesimi row.
        /// Ordinamento is consumed only by created tables: with tables A (no rows), B and C, B gets
        /// 1 and C gets 2.
        /// </summary>
        private void CreaTabelleMillesimali()
        {
            Step("CREO TABELLE MILLESIMALI");
            var lista = _pigcUow.Query<PIGC_TabellaMillesimale>().ToList();
            int ord = 1;
            foreach (var oldT in lista)
            {
                // All millesimi rows of the table are fetched first; an empty result skips the
                // table entirely, so no empty table is created.
                var msOldT = _pigcUow.Query<PIGC_MillesimiUnita>().Where(x => x.ID_TABELLA == oldT.ID_TABELLA).ToList();
                if (msOldT.Any())
                {
                    Step("\t TABELLA = {0}", oldT.Nome);

                    var nT = new TabellaMillesimale(_uow);
                    nT.Ordinamento = ord++;
                    nT.Descrizione = oldT.Nome;
                    _gestione.TabelleMillesimali.Add(nT);

                    foreach (var oldM in msOldT)
                    {
                        // Rows whose PIGC unit was not turned into a UnitaImmobiliare by
                        // CreaCondominio find no match and are dropped without a segnalazione.
                        var u = _condominio.UnitaImmobiliari.FirstOrDefault(x => x.OldId == oldM.ID_UNITA);
                        if (u != null)
                        {
                            var m = new MillesimiUnita(_uow);
                            m.UnitaImmobiliare = u;
                            m.TabellaMillesimale = nT;
                            m.Millesimi = oldM.Millesimi;
                            nT.MillesimiUnita.Add(m);
                        }
                    }
                    // Called once, after every MillesimiUnita of the table has been added.
                    nT.RicalcolaQuote(false);
                }
            }
        }

        /// <summary>
        /// Returns null when no row has this ID_ANAGRAFICA; CreaSoggetto then also returns null,
        /// which callers treat as an empty slot.
        /// </summary>
        private PIGC_Soggetto GetSoggettoPigc(int id)
        {
            return _pigcUow.Query<PIGC_Soggetto>().FirstOrDefault(x => x.ID_ANAGRAFICA == id);
        }

        private PIGC_SuddivisioneSpeseGestione GetSuddivisioneSpese(int idGestione, int idUnita)
        {
            return _pigcUow.Query<PIGC_SuddivisioneSpeseGestione>().FirstOrDefault(x => x.ID_GESTIONE == idGestione && x.ID_UNITA == idUnita);
        }

        /// <summary>
        /// Wraps CreaSoggetto with a per-import cache. A null result is cached too, so an id with
        /// no PIGC row is queried only once.
        /// </summary>
        private Soggetto GetSoggetto(int id)
        {
            if (_soggetti.ContainsKey(id))
                return _soggetti[id];

            return _soggetti[id] = CreaSoggetto(GetSoggettoPigc(id));
        }

        /// <summary>
        /// Picks the PIGC gestione, creates one ordinary gestione for the new condominio, then
        /// walks the PIGC units in ID order and creates intestatari: a tenant first, then the
        /// owner. Owners follow one of two models, chosen per unit by the expense split of the
        /// chosen gestione.
        /// </summary>
        private void CreaGestione()
        {
            var listaGest = _pigcUow.Query<PIGC_Gestione>().ToList();
            int idGes = -1;
            PIGC_Gestione gestionePigc = null;
            // Only a list with exactly one element skips the picker; an empty list still opens it.
            if (listaGest.Count == 1)
                gestionePigc = listaGest[0];
            else
            {
                var dlg = new ObjectPickerDialog<PIGC_Gestione>("Selezione gestione riferimento", listaGest, true, null, "nessuno");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    gestionePigc = dlg.GetElementoSelezionato();
                }
                else
                    throw new ApplicationException("Operazione annullata dall'utente");
            }

            Step("CREAZIONE GESTIONE");
            _gestione = new Gestione(_uow);
            _gestione.Condominio = _condominio;
            _gestione.Tipo = TipoGestione.Ordinaria;
            _gestione.Descrizione = "GESTIONE IMPORTATA";
            if (gestionePigc != null)
            {
                // Dates are stored as numbers in yyyyMMdd form; ToString("0") prints them without
                // decimals, so 20230101 becomes 1 January 2023. A value that does not print as
                // eight such digits makes ParseExact throw, which ends the import in Execute.
                _gestione.Inizio = DateTime.ParseExact(gestionePigc.Inizio.ToString("0"), "yyyyMMdd", CultureInfo.InvariantCulture);
                _gestione.Fine = DateTime.ParseExact(gestionePigc.Fine.ToString("0"), "yyyyMMdd", CultureInfo.InvariantCulture);
                // idGes is read by GetSuddivisioneSpese below; when no gestione was picked it
                // stays -1, and sAp is then true only if a split row with ID_GESTIONE -1 exists.
                idGes = gestionePigc.ID_GESTIONE;
            }
            else
            {
                // Without a chosen PIGC gestione the period falls back to these fixed dates.
                _gestione.Inizio = new DateTime(2001, 1, 1);
                _gestione.Fine = new DateTime(2001, 12, 31);
            }

            Step("CREAZIONE INTESTATARI");
            foreach (var oldU in _pigcUow.Query<PIGC_Unita>().OrderBy(x => x.ID_UNITA))
            {
                var u = _condominio.UnitaImmobiliari.FirstOrDefault(x => x.OldId == oldU.ID_UNITA);
                if (u != null)
                {
                    var suddivisione = GetSuddivisioneSpese(idGes, oldU.ID_UNITA);
                    // sAp selects the owner model. When true, one intestatario holds the whole
                    // property and the co-owners become quotas of linked real subjects. When
                    // false, each co-owner, usufruttuario and nudo proprietario slot becomes its
                    // own intestatario.
                    bool sAp = suddivisione != null && suddivisione.SuddivisioneSpese == 1;
                    // Zero means no tenant. A tenant intestatario takes the whole role and
                    // conduzione at 100.
                    if (oldU.Inquilino != 0)
                    {
                        var sog = CreaSoggetto(GetSoggettoPigc(oldU.Inquilino));
                        if (sog != null)
                        {
                            Step("\t UNITA' = {0} INQUILINO = {1}", u.Codice, sog.Denominazione);
                            var i = new IntestatarioUnitaImmobiliare(_uow);
                            i.Gestione = _gestione;
                            // CodIntestatario is shared and increments once per created
                            // intestatario, in creation order.
                            i.Codice = CodIntestatario++;
                            i.UnitaImmobiliare = u;
                            i.Soggetto = sog;
                            var r = new RegistroPercentuali(_uow);
                            r.NumeroRiga = i.GetNumeroRigaRegistroSuccessiva();
                            r.TipoRuolo = RuoloIntestatario.Inquilino;
                            r.Ruolo = new decimal(100);
                            r.DataRiferimento = _gestione.Inizio;
                            r.Conduzione = new decimal(100);
                            i.RegistriPercentuali.Add(r);
                            _gestione.Intestatari.Add(i);
                        }
                    }

                    if (oldU.Proprietario != 0)
                    {
                        // In this model the owner receives Proprieta 100, and the 20 co-owner
                        // slots, 6 usufruct slots and 2 bare-ownership slots only produce quotas.
                        if (sAp)
                        {
                            var sog = CreaSoggetto(GetSoggettoPigc(oldU.Proprietario));
                            if (sog == null)
                                continue;

                            List<QuotaSoggetto> reali = new List<QuotaSoggetto>();
                            // The owner is first marked as a real-subject group so that
                            // AggiungiSoggettoReale can link co-owners to it; it gets back the type
                            // it had before if nobody was linked.
                            var tipoPrecedente = sog.Tipo;
                            sog.Tipo = TipoSoggetto.Reale;
                            // Accoda drops the null results, so reali ends up holding only real
                            // quotas, in slot order.
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp01, oldU.Comp01Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp02, oldU.Comp02Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp03, oldU.Comp03Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp04, oldU.Comp04Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp05, oldU.Comp05Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp06, oldU.Comp06Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp07, oldU.Comp07Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp08, oldU.Comp08Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp09, oldU.Comp09Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp10, oldU.Comp10Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp11, oldU.Comp11Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp12, oldU.Comp12Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp13, oldU.Comp13Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp14, oldU.Comp14Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp15, oldU.Comp15Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp16, oldU.Comp16Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp17, oldU.Comp17Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp18, oldU.Comp18Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp19, oldU.Comp19Perc));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Comp20, oldU.Comp20Perc));

                            // Usufruct and bare-ownership holders are linked with percentage 0, so
                            // their quotas are always 0.
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Usufr01, 0));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Usufr02, 0));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Usufr03, 0));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Usufr04, 0));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Usufr05, 0));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Usufr06, 0));

                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Nudo01, 0));
                            Accoda(reali, AggiungiSoggettoReale(sog, oldU.Nudo02, 0));

                            Step("\t UNITA' = {0} PROPETIATRIO = {1}", u.Codice, sog.Denominazione);
                            var i = new IntestatarioUnitaImmobiliare(_uow);
                            i.Gestione = _gestione;
                            i.Codice = CodIntestatario++;
                            i.UnitaImmobiliare = u;
                            i.Soggetto = sog;
                            var r = new RegistroPercentuali(_uow);
                            r.NumeroRiga = i.GetNumeroRigaRegistroSuccessiva();
                            // With a tenant the owner is plain Proprietario with conduzione 0;
                            // without one the owner is ProprietarioInquilino with conduzione 100.
                            // For example, Inquilino 0 gives ProprietarioInquilino, Conduzione
                            // 100, Proprieta 100.
                            r.TipoRuolo = oldU.Inquilino != 0 ? RuoloIntestatario.Proprietario : RuoloIntestatario.ProprietarioInquilino;
                            r.Ruolo = new decimal(100);
                            r.DataRiferimento = _gestione.Inizio;
                            r.Conduzione = (oldU.Inquilino != 0 ? 0 : new decimal(100));
                            r.Proprieta = new decimal(100);
                            i.RegistriPercentuali.Add(r);

                            // No co-owner was linked, so the subject keeps its previous type and
                            // has no quotas.
                            if (!reali.Any())
                                sog.Tipo = tipoPrecedente;
                            else
                            {
                                // One SoggettoRealeQuota per collected quota. A subject that
                                // appears in two slots yields two quotas, because
                                // AggiungiSoggettoReale returns a quota on every call.
                                foreach (var q in reali)
                                {
                                    var sr = new SoggettoRealeQuota(_uow);
                                    sr.Intestatario = i;
                                    sr.Soggetto = q.Soggetto;
                                    sr.Quota = q.Percentuale;
                                    i.QuoteSoggettiReali.Add(sr);
                                }
                            }

                            _gestione.Intestatari.Add(i);
                        }
                        else
                        {
                            var sog = CreaSoggetto(GetSoggettoPigc(oldU.Proprietario));
                            if (sog != null)
                            {
                                Step("\t UNITA' = {0} PROPETIATRIO = {1}", u.Codice, sog.Denominazione);
                                var i = new IntestatarioUnitaImmobiliare(_uow);
                                i.Gestione = _gestione;
                                i.Codice = CodIntestatario++;
                                i.UnitaImmobiliare = u;
                                i.Soggetto = sog;
                                var r = new RegistroPercentuali(_uow);
                                r.NumeroRiga = i.GetNumeroRigaRegistroSuccessiva();
                                r.TipoRuolo = oldU.Inquilino != 0 ? RuoloIntestatario.Proprietario : RuoloIntestatario.ProprietarioInquilino;
                                r.Ruolo = new decimal(100);
                                r.DataRiferimento = _gestione.Inizio;
                                r.Conduzione = (oldU.Inquilino != 0 ? 0 : new decimal(100));
                                // When co-owner slots exist the owner starts at Proprieta 0 and
                                // the shares come from the CreaPropreitario calls below, which may
                                // add to this same register row if the owner also appears in a
                                // slot.
                                r.Proprieta = (oldU.HasCompreoprietari ? 0 : new decimal(100));
                                i.RegistriPercentuali.Add(r);
                                _gestione.Intestatari.Add(i);

                                // Each slot with id 0 or with a subject that is not in the archive
                                // is skipped inside the called method.
                                CreaPropreitario(u, oldU.Comp01, oldU.Comp01Perc);
                                CreaPropreitario(u, oldU.Comp02, oldU.Comp02Perc);
                                CreaPropreitario(u, oldU.Comp03, oldU.Comp03Perc);
                                CreaPropreitario(u, oldU.Comp04, oldU.Comp04Perc);
                                CreaPropreitario(u, oldU.Comp05, oldU.Comp05Perc);
                                CreaPropreitario(u, oldU.Comp06, oldU.Comp06Perc);
                                CreaPropreitario(u, oldU.Comp07, oldU.Comp07Perc);
                                CreaPropreitario(u, oldU.Comp08, oldU.Comp08Perc);
                                CreaPropreitario(u, oldU.Comp09, oldU.Comp09Perc);
                                CreaPropreitario(u, oldU.Comp10, oldU.Comp10Perc);
                                CreaPropreitario(u, oldU.Comp11, oldU.Comp11Perc);
                                CreaPropreitario(u, oldU.Comp12, oldU.Comp12Perc);
                                CreaPropreitario(u, oldU.Comp13, oldU.Comp13Perc);
                                CreaPropreitario(u, oldU.Comp14, oldU.Comp14Perc);
                                CreaPropreitario(u, oldU.Comp15, oldU.Comp15Perc);
                                CreaPropreitario(u, oldU.Comp16, oldU.Comp16Perc);
                                CreaPropreitario(u, oldU.Comp17, oldU.Comp17Perc);
                                CreaPropreitario(u, oldU.Comp18, oldU.Comp18Perc);
                                CreaPropreitario(u, oldU.Comp19, oldU.Comp19Perc);
                                CreaPropreitario(u, oldU.Comp20, oldU.Comp20Perc);
                                // Unlike the co-owner calls, these always create a new
                                // intestatario, even when the subject already holds one on the
                                // unit.
                                CreaUsufruttuario(u, oldU.Usufr01, oldU.Usufr01Perc);
                                CreaUsufruttuario(u, oldU.Usufr02, oldU.Usufr02Perc);
                                CreaUsufruttuario(u, oldU.Usufr03, oldU.Usufr03Perc);
                                CreaUsufruttuario(u, oldU.Usufr04, oldU.Usufr04Perc);
                                CreaUsufruttuario(u, oldU.Usufr05, oldU.Usufr05Perc);
                                CreaUsufruttuario(u, oldU.Usufr06, oldU.Usufr06Perc);
                                CreaNudoProprietario(u, oldU.Nudo01, oldU.Nudo01Perc);
                                CreaNudoProprietario(u, oldU.Nudo02, oldU.Nudo02Perc);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds only non-null elements, which lets the callers above pass the results of
        /// AggiungiSoggettoReale without checking them.
        /// </summary>
        private void Accoda<T>(List<T> elenco, T elemento)
        {
            if (elemento == null)
                return;

            elenco.Add(elemento);
        }

        /// <summary>
        /// Links the subject in a slot to the owner and returns its quota. It returns null for a
        /// null owner or a missing slot subject, and for the owner itself at 100, which is a sole
        /// owner with nothing to split. For example, owner X with Comp01 = X at 100 yields null and
        /// no link.
        /// </summary>
        private QuotaSoggetto AggiungiSoggettoReale(Soggetto soggetto, int idAnagrafica, decimal perc)
        {
            if (soggetto == null)
                return null;

            // This uses CreaSoggetto directly, bypassing the GetSoggetto cache; subjects are still
            // reused through the studio list that CreaSoggetto searches.
            var s = CreaSoggetto(GetSoggettoPigc(idAnagrafica));
            if (s == null || (soggetto == s && perc == 100))
                return null;

            // The link is added once per destination; later calls for the same subject only return
            // another quota.
            if (soggetto.SoggettiCollegati.All(x => x.Destinazione != s))
            {
                var sc = new SoggettoCollegato(_uow);
                sc.SoggettoReale = true;
                sc.Origine = soggetto;
                sc.Destinazione = s;
                soggetto.SoggettiCollegati.Add(sc);
            }
            
            return new QuotaSoggetto { Soggetto = s, Percentuale = perc };
        }

        /// <summary>
        /// Adds a co-owner share to the unit. An id of 0 or an unknown subject is skipped. If the
        /// unit already lists an intestatario for this subject with at least one register row, the
        /// percentage is added to that first row's Proprieta: 30 plus a slot of 20 gives 50.
        /// Otherwise a new Proprietario intestatario is created with Ruolo and Proprieta equal to
        /// the percentage.
        /// </summary>
        private void CreaPropreitario(UnitaImmobiliare unita, int idAnagrafica, decimal percentuale)
        {
            if (idAnagrafica == 0) return;
            var s = GetSoggetto(idAnagrafica);
            if (s == null) return;

            Step("\t UNITA' = {0} PROPETIATRIO = {1}", unita.Codice, s.Denominazione);
            var i = unita.Intestatari.FirstOrDefault(x => x.Soggetto == s);
            RegistroPercentuali r = null;
            if (i != null) r = i.RegistriPercentuali.FirstOrDefault();
            if (i == null || r == null)
            {
                i = new IntestatarioUnitaImmobiliare(_uow);
                i.Gestione = _gestione;
                i.Codice = CodIntestatario++;
                i.UnitaImmobiliare = unita;
                i.Soggetto = s;
                r = new RegistroPercentuali(_uow);
                r.NumeroRiga = i.GetNumeroRigaRegistroSuccessiva();
                r.TipoRuolo = RuoloIntestatario.Proprietario;
                r.Ruolo = percentuale;
                r.DataRiferimento = _gestione.Inizio;
                r.Proprieta = percentuale;
                i.RegistriPercentuali.Add(r);
                _gestione.Intestatari.Add(i);
            }
            else
                r.Proprieta += percentuale;
        }

        /// <summary>
        /// Always creates a new Usufruttuario intestatario, with Ruolo and Usufrutto both set to
        /// the slot percentage; id 0 or an unknown subject adds nothing.
        /// </summary>
        private void CreaUsufruttuario(UnitaImmobiliare unita, int idAnagrafica, decimal percentuale)
        {
            if (idAnagrafica == 0) return;
            var s = GetSoggetto(idAnagrafica);
            if (s == null) return;

            Step("\t UNITA' = {0} USUFRUTTUARIO = {1}", unita.Codice, s.Denominazione);
            var i = new IntestatarioUnitaImmobiliare(_uow);
            i.Gestione = _gestione;
            i.Codice = CodIntestatario++;
            i.UnitaImmobiliare = unita;
            i.Soggetto = s;
            var r = new RegistroPercentuali(_uow);
            r.NumeroRiga = i.GetNumeroRigaRegistroSuccessiva();
            r.TipoRuolo = RuoloIntestatario.Usufruttuario;
            r.Ruolo = percentuale;
            r.DataRiferimento = _gestione.Inizio;
            r.Usufrutto = percentuale;
            i.RegistriPercentuali.Add(r);
            _gestione.Intestatari.Add(i);
        }

        /// <summary>
        /// Same as CreaUsufruttuario but with role NudoProprietario and NudaProprieta set to the
        /// slot percentage.
        /// </summary>
        private void CreaNudoProprietario(UnitaImmobiliare unita, int idAnagrafica, decimal percentuale)
        {
            if (idAnagrafica == 0) return;
            var s = GetSoggetto(idAnagrafica);
            if (s == null) return;

            Step("\t UNITA' = {0} NUDO PROPRIETARIO = {1}", unita.Codice, s.Denominazione);
            var i = new IntestatarioUnitaImmobiliare(_uow);
            i.Gestione = _gestione;
            i.Codice = CodIntestatario++;
            i.UnitaImmobiliare = unita;
            i.Soggetto = s;
            var r = new RegistroPercentuali(_uow);
            r.NumeroRiga = i.GetNumeroRigaRegistroSuccessiva();
            r.TipoRuolo = RuoloIntestatario.NudoProprietario;
            r.Ruolo = percentuale;
            r.DataRiferimento = _gestione.Inizio;
            r.NudaProprieta = percentuale;
            i.RegistriPercentuali.Add(r);
            _gestione.Intestatari.Add(i);
        }

        /// <summary>
        /// Creates the condominio from the single PIGC condominio row, then its bank accounts,
        /// corpi and units. Units are stamped with their PIGC id in OldId, which CreaGestione and
        /// CreaTabelleMillesimali rely on.
        /// </summary>
        private void CreaCondominio()
        {
            var listaC = _pigcUow.Query<PIGC_Condominio>().ToList();
            // Both checks throw, so an archive with zero or several condomini stops the import in
            // Execute before anything is committed.
            if (listaC.Count > 1)
                throw new ApplicationException("L'archivio contiene condomini multipli");

            var condominioPigc = listaC.FirstOrDefault();
            if (condominioPigc == null)
                throw new Exception("Nessun condominio presente in archivio");

            Step("CREAZIONE CONDOMINIO: {0} - {1}", condominioPigc.Denominazione, condominioPigc.CodiceFiscale);
            _condominio = new Condominio(_uow);
            _condominio.Studio = _studio;
            _condominio.Denominazione = condominioPigc.Denominazione;
            _condominio.CodiceFiscale = condominioPigc.CodiceFiscale;
            _condominio.Indirizzo.Via = condominioPigc.Indirizzo;
            _condominio.Indirizzo.SiglaProvincia = condominioPigc.Provincia;
            // CapComune is expected as "cap/comune". Only a split into exactly two parts sets both
            // fields: "00100/Roma" gives Cap 00100 and Comune Roma, while a value with no slash or
            // with two slashes leaves both unset.
            var cc = condominioPigc.CapComune.Split('/');
            if (cc.Length == 2)
            {
                _condominio.Indirizzo.Cap = cc[0];
                _condominio.Indirizzo.Comune = cc[1];
            }
            _condominio.Note = condominioPigc.Note;

            var cc2 = _pigcUow.Query<PIGC_ContoCorrente>().ToList();
            // pr is true only until the first account with an IBAN is created, so exactly that one
            // is Predefinito; rows with a blank IBAN are skipped and do not consume the flag.
            bool pr = true;
            foreach (var x in cc2)
            {
                if (!string.IsNullOrWhiteSpace(x.Iban))
                {
                    var cont = new ContoCorrenteCondominio(_uow);
                    cont.Istituto = x.Banca;
                    cont.DecodificaCodiceIban(x.Iban);
                    cont.Condominio = _condominio;
                    cont.Predefinito = pr;
                    pr = false;
                    _condominio.ContiCorrenti.Add(cont);
                }
            }

            Step("CREAZIONE CORPI");
            var corpiPigc = _pigcUow.Query<PIGC_Corpo>().OrderBy(x => x.ID_SCALA).ToList();
            // Units are matched to corpi by position, not by any key: the ID-ordered list is
            // consumed sequentially, NumeroUnita units per corpo.
            var unitaPigc = _pigcUow.Query<PIGC_Unita>().OrderBy(x => x.ID_UNITA).ToList();

            int ord = 1;
            int ii = 0;
            foreach (var corpoPigc in corpiPigc.OrderBy(x => x.ID_SCALA))
            {
                Step("\tCORPO {0} {1}", corpoPigc.Tipologia, corpoPigc.Codice);
                var corpo = new Corpo(_uow);
                corpo.Codice = corpoPigc.Codice;
                // Ordinamento follows ID_SCALA order, starting at 1.
                corpo.Ordinamento = ord++;
                corpo.Descrizione = string.Format("{0} {1}", corpoPigc.Tipologia, corpoPigc.Codice).SafeTrim();
                corpo.Gruppo = corpoPigc.Gruppo;
                corpo.OldId = corpoPigc.ID_SCALA;
                corpo.Classificazione = GetClassificazione(corpoPigc.Tipologia);

                // The check runs before the Add below, so a corpo never matches itself. Corpi
                // sharing a Gruppo reuse the first one's OrdinamentoGruppo.
                if (_condominio.Corpi.Any(x => x.Gruppo == corpo.Gruppo))
                    corpo.OrdinamentoGruppo = _condominio.Corpi.First(x => x.Gruppo == corpo.Gruppo).OrdinamentoGruppo;
                else
                {
                    // A new group gets the value MaxOrDefault returns over the corpi already
                    // added, with 1 passed as the default.
                    corpo.OrdinamentoGruppo = _condominio.Corpi.MaxOrDefault(x => x.OrdinamentoGruppo, 1);
                }
                _condominio.Corpi.Add(corpo);

                // Worked example: corpo A with NumeroUnita 2 and corpo B with 3, and units with
                // ids 5, 7, 9, 11, 12. A gets 5 and 7 (codes 001 and 002); B gets 9, 11 and 12
                // (codes 003 to 005). Requests beyond the list are ignored, and units left over
                // are never created.
                for (int i = 0; i < corpoPigc.NumeroUnita; i++)
                {
                    if (ii < unitaPigc.Count)
                    {
                        var un = unitaPigc[ii++];
                        Step("\t\tUNITA {0:000}", ii);
                        var unita = new UnitaImmobiliare(_uow);
                        unita.OldId = un.ID_UNITA;
                        unita.Condominio = _condominio;
                        unita.Corpo = corpo;
                        // ii has already been incremented, so codes start at 001 and run on across
                        // corpi instead of restarting in each one.
                        unita.Codice = string.Format("{0:000}", ii);
                        // Units take the classification of their corpo, which GetClassificazione
                        // derived from the corpo's tipologia.
                        unita.Classificazione = corpo.Classificazione;
                        unita.Foglio = un.FolgioUI20;
                        unita.Mappale = un.MappUI21;
                        unita.Subalterno = un.SubUI22;
                        unita.Categoria = un.CatUI24;

                        _condominio.UnitaImmobiliari.Add(unita);
                        corpo.UnitaImmobiliari.Add(unita);
                    }
                }
            }
        }

        /// <summary>
        /// Finds or creates the archive subject for a PIGC row, returning null for a null row. A
        /// match found is returned unchanged, with none of its fields updated from the row.
        /// </summary>
        private Soggetto CreaSoggetto(PIGC_Soggetto row)
        {
            if (row == null) return null;

            Soggetto s = null;
            // With neither fiscal code nor VAT number the match is on Denominazione alone,
            // ignoring case. Otherwise Denominazione, CodiceFiscale and PartitaIva must all match,
            // each passed through StringUtils.FirstNotNullNotEmpty and compared ignoring case.
            if (string.IsNullOrWhiteSpace(row.CodiceFiscale) && string.IsNullOrWhiteSpace(row.PartitaIva))
                s = _studio.Soggetti.FirstOrDefault(x => string.Equals(x.Denominazione, row.Denominazione, StringComparison.InvariantCultureIgnoreCase));
            else
                s = _studio.Soggetti.FirstOrDefault(x => 
                    string.Equals(StringUtils.FirstNotNullNotEmpty(x.Denominazione), StringUtils.FirstNotNullNotEmpty(row.Denominazione), StringComparison.InvariantCultureIgnoreCase) &&
                    string.Equals(StringUtils.FirstNotNullNotEmpty(x.CodiceFiscale), StringUtils.FirstNotNullNotEmpty(row.CodiceFiscale), StringComparison.InvariantCultureIgnoreCase) && 
                    string.Equals(StringUtils.FirstNotNullNotEmpty(x.PartitaIva), StringUtils.FirstNotNullNotEmpty(row.PartitaIva), StringComparison.InvariantCultureIgnoreCase));

            if (s == null)
            {
                s = new Soggetto(_uow);
                s.Studio = _studio;
                s.OldId = row.ID_ANAGRAFICA;
                s.Denominazione = row.Denominazione;
                s.Titolo = row.Titolo;
                s.CodiceFiscale = row.CodiceFiscale;
                s.PartitaIva = row.PartitaIva;
                s.Presso = row.Presso;
                s.Note = row.Note;

                // A contact type code of 4 maps to Cellulare, and any other value to Telefono.
                ImportUtils.AddContatto(_uow, s, row.Contatto1, row.Contatto1Tipo == 4 ? TormeRa.Common.Enums.TipoContatto.Cellulare : TormeRa.Common.Enums.TipoContatto.Telefono);
                ImportUtils.AddContatto(_uow, s, row.Contatto2, row.Contatto2Tipo == 4 ? TormeRa.Common.Enums.TipoContatto.Cellulare : TormeRa.Common.Enums.TipoContatto.Telefono);
                ImportUtils.AddContatto(_uow, s, row.Contatto3, row.Contatto3Tipo == 4 ? TormeRa.Common.Enums.TipoContatto.Cellulare : TormeRa.Common.Enums.TipoContatto.Telefono);
                ImportUtils.AddContatto(_uow, s, row.Email, TormeRa.Common.Enums.TipoContatto.Email);
                ImportUtils.AddContatto(_uow, s, row.EmailPec, TormeRa.Common.Enums.TipoContatto.EmailPec);
                ImportUtils.AddContatto(_uow, s, row.Fax, TormeRa.Common.Enums.TipoContatto.Fax);

                s.Indirizzo.Via = row.DomicilioIndirizzo;
                s.Indirizzo.Cap = row.DomicilioCap;
                s.Indirizzo.SiglaProvincia = row.DomicilioProvincia;
                s.Indirizzo.Comune = row.DomicilioComune;

                // The correspondence address is used only when StringUtils.AnyNullOrEmpty is false
                // for all four of its fields; otherwise only the domicile is kept.
                if (!StringUtils.AnyNullOrEmpty(row.CorrispondenzaIndirizzo, row.CorrispondenzaCap, row.CorrispondenzaComune, row.CorrispondenzaProvincia))
                {
                    s.UsaIndirizzoCorrispondenza = true;
                    s.IndirizzoCorrispondenza.Via = row.CorrispondenzaIndirizzo;
                    s.IndirizzoCorrispondenza.Cap = row.CorrispondenzaCap;
                    s.IndirizzoCorrispondenza.SiglaProvincia = row.CorrispondenzaProvincia;
                    s.IndirizzoCorrispondenza.Comune = row.CorrispondenzaComune;
                }

                // Adding the new subject to the studio list lets later rows for the same person
                // match it instead of creating duplicates.
                _studio.Soggetti.Add(s);
            }
            return s;
        }
        
        /// <summary>
        /// Finds or creates a supplier, then overwrites its data from the PIGC row. Unlike
        /// CreaSoggetto, a matched supplier is updated, and its contacts and IBAN account are added
        /// again.
        /// </summary>
        private void CreaFornitore(PIGC_Fornitore fornitore)
        {
            if (fornitore == null)
                return;

            Step("\t{0}", fornitore.Denominazione);

            Fornitore f = null;
            // With fiscal code or VAT number present, both must match and Denominazione is not
            // compared; only the archive side goes through FirstNotNullNotEmpty.
            if (string.IsNullOrWhiteSpace(fornitore.CodiceFiscale) && string.IsNullOrWhiteSpace(fornitore.PartitaIva))
                f = _fornitori.FirstOrDefault(x => string.Equals(x.Denominazione, fornitore.Denominazione, StringComparison.InvariantCultureIgnoreCase));
            else
                f = _fornitori.FirstOrDefault(x =>
                    string.Equals(StringUtils.FirstNotNullNotEmpty(x.CodiceFiscale), fornitore.CodiceFiscale, StringComparison.InvariantCultureIgnoreCase) &&
                    string.Equals(StringUtils.FirstNotNullNotEmpty(x.PartitaIva), fornitore.PartitaIva, StringComparison.InvariantCultureIgnoreCase));

            if (f == null)
            {
                f = new Fornitore(_uow);
                // Both flags are set only when the supplier is created, so a matched supplier
                // keeps its own values.
                f.SoggettoModello770 = true;
                f.SoggettoModelloAc = true;
                _fornitori.Add(f);
            }
            // Each text field goes through SizedValue with the length of its target field.
            f.Denominazione = fornitore.Denominazione.SizedValue(250);
            f.CodiceFiscale = fornitore.CodiceFiscale.SizedValue(16);
            f.PartitaIva = fornitore.PartitaIva.SizedValue(11);
            f.Cognome = fornitore.Congome.SizedValue(200);
            f.Nome = fornitore.Nome.SizedValue(200);
            // Dates are numeric yyyyMMdd, and the threshold lets only values from year 1800 on
            // through: 19750312 becomes 12 March 1975, while 0 is skipped. A value that still
            // fails to parse leaves DataNascita as it was.
            if (fornitore.DataNascita > 18000000)
            {
                try
                {
                    f.DataNascita = DateTime.ParseExact(fornitore.DataNascita.ToString("0"), "yyyyMMdd", CultureInfo.InvariantCulture);
                }
                catch { }
            }

            f.SiglaPorivniciaNascita = fornitore.ProvinciaNascita.SizedValue(2);
            f.LuogoNascita = fornitore.ComuneNascita.SizedValue(200);
            f.Titolo = fornitore.Titolo.SizedValue(30);

            f.IndirizzoFiscaleUsaIndirizzoNormale = true;
            f.Indirizzo.Via = fornitore.Indirizzo.SizedValue(200);
            f.Indirizzo.SiglaProvincia = fornitore.Provincia.SizedValue(2);
            var cc = fornitore.CapCitta.Split('/');
            if (cc.Length == 2)
            {
                f.Indirizzo.Cap = cc[0];
                f.Indirizzo.Comune = cc[1];
            }
            f.PercentualeRitenuta = fornitore.Ritenuta;
            // The VAT rate is set to 22 for every imported supplier, new or matched.
            f.AliquotaIva = 22;

            ImportUtils.AddContatto(_uow, f, fornitore.Telefono01, TormeRa.Common.Enums.TipoContatto.Telefono);
            ImportUtils.AddContatto(_uow, f, fornitore.Telefono02, TormeRa.Common.Enums.TipoContatto.Telefono);
            ImportUtils.AddContatto(_uow, f, fornitore.Telefono03, TormeRa.Common.Enums.TipoContatto.Telefono);
            ImportUtils.AddContatto(_uow, f, fornitore.Telefono04, TormeRa.Common.Enums.TipoContatto.Telefono);
            ImportUtils.AddContatto(_uow, f, fornitore.Fax, TormeRa.Common.Enums.TipoContatto.Fax);
            ImportUtils.AddContatto(_uow, f, fornitore.Email, TormeRa.Common.Enums.TipoContatto.Email);
            ImportUtils.AddContatto(_uow, f, fornitore.Pec, TormeRa.Common.Enums.TipoContatto.EmailPec);
            ImportUtils.AddContatto(_uow, f, fornitore.Web, TormeRa.Common.Enums.TipoContatto.Web);

            if (!string.IsNullOrWhiteSpace(fornitore.IBAN))
            {
                var c = new ContoCorrenteFornitore(_uow);
                c.Fornitore = f;
                c.DecodificaCodiceIban(fornitore.IBAN);
                f.ContiCorrenti.Add(c);
                // Each supplier row with an IBAN adds a new default account, including on a
                // supplier that was matched.
                c.Predefinito = true;

                // The bank is looked up first by ABI alone for the Istituto, then by ABI and CAB
                // for the Filiale. Codes are read from the account after DecodificaCodiceIban, and
                // when no result is found the field stays unset.
                var s = TormeRa.Utils.SportelloBancarioHelper.SearchSportelloBancario(null, c.Abi, null).FirstOrDefault();
                if (s != null)
                    c.Istituto = s.Istituto;

                s = TormeRa.Utils.SportelloBancarioHelper.SearchSportelloBancario(null, c.Abi, c.Cab).FirstOrDefault();
                if (s != null)
                    c.Filiale = s.Filiale;
            }
        }

        /// <summary>
        /// Returns null for a null or empty tipologia. Otherwise it matches an existing
        /// classification ignoring case, or creates one and caches it, so later corpi with the same
        /// tipologia share it.
        /// </summary>
        private ClassificazioneUnita GetClassificazione(string classificazione)
        {
            if (string.IsNullOrEmpty(classificazione)) return null;
            var c = _classificazioni.FirstOrDefault(x => string.Equals(x.Tipologia, classificazione, StringComparison.InvariantCultureIgnoreCase));
            if (c != null) return c;
            c = new ClassificazioneUnita(_uow);
            c.Tipologia = classificazione;
            _classificazioni.Add(c);
            return c;
        }

        #endregion

        /// <summary>
        /// Static, so it is shared by every instance and is never reset in this class: intestatario
        /// codes continue from one import to the next within the same process.
        /// </summary>
        private static int CodIntestatario = 1;
    }
}
