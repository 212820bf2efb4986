/*
 * Reads an XML export deserialized into Root and copies its data into the XPO model, all inside
 * one UnitOfWork that is committed only at the end of Execute. Execute drives the work: depending
 * on the TipoImportazioneDanea flags it creates or picks a Condominio, asks which gestione of the
 * file to import, walks palazzine, unit groups and units to build corpi, units and their
 * intestatari, then loads tables, opening balances and suppliers. The private fields carry the
 * state the helpers share: the session, the target studio, condominio and gestione, the parsed
 * root and caches of suppliers and classifications. Helpers therefore only work after Execute has
 * set those fields. Gestioni, corpi, units, intestatari, tables and readings are looked up by an
 * OldId holding the file's ID before new ones are created, and any exception raised before
 * CommitChanges leaves nothing saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using TormeRa.CoreUI.Logging;
using TormeRa.Forms.Input;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Studi;
using TormeRa.Utils;
using TormeRa.Utils.ProgressManager;
using DevExpress.Xpo;
using MoreLinq;
using Newtonsoft.Json;
using TormeRa.Common.Interfaces;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.Letture;

namespace TormeRa.ImportExport.Import.Danea.DaneaXML
{
    /// <summary>
    /// Import job that reports progress through Step from its ProgressManager base; one instance
    /// keeps its working state in the fields below between the helper calls made by Execute.
    /// </summary>
    public class DaneaImport : ProgressManager
    {
        /// <summary>
        /// Only hands the progress reporter to the base class.
        /// </summary>
        public DaneaImport(IProgressReporter progress)
            : base(progress)
        {
        }

        #region Private Fields

        /// <summary>
        /// Session that owns every object created or changed by the import; nothing is written to
        /// the database until Execute calls CommitChanges after all steps have run.
        /// </summary>
        private UnitOfWork uow;
        /// <summary>
        /// Studio reloaded inside uow from the caller's instance, so its Condomini and Soggetti
        /// collections belong to the same session as the objects created here.
        /// </summary>
        private StudioAmministratori _studio;
        /// <summary>
        /// Target condominio, either picked by the user or built by GetCondominio; every corpo,
        /// unit, bank account and gestione lookup runs against it.
        /// </summary>
        private Condominio _condominio;
        /// <summary>
        /// Gestione chosen from the file; intestatari, tables, readings and balances are attached
        /// to it, and its Inizio is the fallback date used by GetDataPerGestione for a zero day
        /// count.
        /// </summary>
        private Gestione _gestione;
        /// <summary>
        /// Whole deserialized XML; GetSoggetto and GetClassificazioneUnita search its anagrafica
        /// and unit-type arrays by ID.
        /// </summary>
        private Root _root;
        /// <summary>
        /// All suppliers loaded once at start; CreaFornitore appends each new one so a later row of
        /// the same file matches it instead of creating a duplicate.
        /// </summary>
        private List<Fornitore> _fornitori;
        /// <summary>
        /// Unit classifications loaded once at start; GetClassificazioneUnita appends new ones so a
        /// type repeated across many units maps to a single record.
        /// </summary>
        private List<ClassificazioneUnita> _classificazioni;

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// Runs the whole import for one file and commits once at the end. The Condominio flag
        /// drives the building, unit, intestatario, table and balance steps; the Fornitori flag
        /// only adds suppliers. Both flags may be set in one call, in which case suppliers are
        /// created after the condominio data and saved in the same commit.
        /// </summary>
        public void Execute(string fileName, StudioAmministratori studioEx, TipoImportazioneDanea tipoImportazione)
        {
            try
            {
                // A fresh session for each call; the two caches are reloaded from it, so they hold
                // only objects of this session.
                this.uow = new UnitOfWork();
                // GetObjectByKey returns null for a missing key, which the check below turns into
                // an exception reported by the catch block.
                _studio = ((Session)uow).GetObjectByKey<StudioAmministratori>(studioEx.Id);
                _fornitori = ((Session)uow).Query<Fornitore>().ToList();
                _classificazioni = ((Session)uow).Query<ClassificazioneUnita>().ToList();
                if (_studio == null)
                {
                    throw new Exception("Studio inesistente");
                }
                // The file must match the Root class layout; a file that does not makes
                // Deserialize throw, and the catch reports it before any object is created.
                var xs = new XmlSerializer(typeof(Root));
                using (var fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    _root = (Root)xs.Deserialize(fileStream);
                }
                // Condominio step: everything from here to the clearing of SOldId depends on
                // _condominio and _gestione being set in this order.
                if (tipoImportazione.HasFlag(TipoImportazioneDanea.Condominio))
                {
                    // Stays true only when a new condominio is built from the file; the file's
                    // bank accounts are imported only in that case, never onto a condominio picked
                    // by the user.
                    bool datiNuovoCondominio = true;
                    // Answering yes opens a picker over the studio's condomini; if that picker is
                    // cancelled, _condominio keeps its current value, which on a new instance is
                    // null and stops the import below. Answering no builds a new condominio from
                    // the file header through GetCondominio.
                    if (Msg.Confirm("Importare dati su anagrafica condominio esistente ?")) {
                        var selCondominio = new LookupItemPickerDialog<Condominio>("Selezione condominio", _studio.Condomini, true, null, "nessuna selezione");
                        if (selCondominio.ShowDialog() == DialogResult.OK)
                        {
                            _condominio = selCondominio.GetElementoSelezionato();
                            datiNuovoCondominio = false;
                        }
                    }
                    else
                    {
                        _condominio = GetCondominio(_root.DomuStudio.T_Condomini_Generale);
                    }
                    if (_condominio == null)
                    {
                        throw new Exception("Condominio inesistente");
                    }
                    // Without any gestione in the file there is nothing to hang units and
                    // intestatari on, so the import stops here.
                    if (_root.DomuStudio.T_Condomini_Generale.T_Condomini == null)
                    {
                        throw new Exception("Nessuna gestione presente da importare");
                    }
                    // The picker lists every gestione of the file and preselects the last one
                    // listed.
                    var selGestione = new ObjectPickerDialog<RootDomuStudioT_Condomini_GeneraleT_Condomini>("Selezione gestione da importare", _root.DomuStudio.T_Condomini_Generale.T_Condomini.ToList(), true, _root.DomuStudio.T_Condomini_Generale.T_Condomini.ToList().LastOrDefault(), "nessuno");
                    // Cancelling returns before CommitChanges, so a condominio created just above
                    // is not saved; the finally block still shows the collected notes.
                    if (selGestione.ShowDialog() != DialogResult.OK)
                    {
                        Step("OPERAZIONE ANNULLATA DALL'UTENTE");
                        return;
                    }
                    var itemGestione = selGestione.GetElementoSelezionato();
                    // GetGestione returns the gestione with this item's ID in the condominio, or a
                    // new one; a null here is treated as a hard error.
                    _gestione = GetGestione(itemGestione);
                    if (_gestione == null)
                    {
                        throw new Exception("Gestione inesistente");
                    }
                    if (datiNuovoCondominio)
                    {
                        // Each payment row with complete bank coordinates becomes a condominio
                        // bank account; incomplete rows are skipped inside CreaContoCorrente.
                        if (itemGestione.T_Pagamenti != null)
                        {
                            foreach (var conto in itemGestione.T_Pagamenti)
                            {
                                CreaContoCorrente(conto);
                            }
                        }
                    }
                    // Counts palazzine, not groups: every corpo built from the same palazzina gets
                    // the same OrdinamentoGruppo, e.g. all groups of the second palazzina get 2.
                    int ordPalazzina = 1;
                    foreach (var palazzina in itemGestione.T_Palazzine)
                    {
                        foreach (var gruppo in palazzina.T_Unita_Gruppi)
                        {
                            // Each unit group becomes one corpo, found again by the group ID when
                            // it already exists in the condominio.
                            var corpo = GetCorpo(palazzina, gruppo, ordPalazzina);
                            if (corpo == null)
                            {
                                throw new Exception("Corpo inesistente");
                            }
                            if (gruppo.T_Unita != null)
                            {
                                foreach (var unita in gruppo.T_Unita)
                                {
                                    // GetUnita searches only inside this corpo, so the same unit
                                    // ID under another group would give a separate unit.
                                    var uu = GetUnita(palazzina, gruppo, corpo, unita);
                                    if (uu == null)
                                    {
                                        throw new Exception("Unità inesistente");
                                    }
                                    // The four holder kinds are handled in a fixed order for each
                                    // unit. CreaProprieta decides from the unit's intestatari
                                    // whether the owner also takes the conduzione share, so it
                                    // runs after the conduzione loop.
                                    if (unita.T_Unita_Usufrutto != null)
                                    {
                                        foreach (var usufrutto in unita.T_Unita_Usufrutto)
                                        {
                                            CreaUsufrutto(uu, usufrutto, unita.T_Unita_Usufrutto, unita.T_Unita_Anagr_Mult);
                                        }
                                    }
                                    if (unita.T_Unita_Conduzione != null)
                                    {
                                        // Sorted by DAL so earlier tenancies are written before
                                        // the ones that follow them; the usufrutto rows above are
                                        // taken in file order.
                                        foreach (var conduzione in unita.T_Unita_Conduzione.OrderBy(x => x.DAL))
                                        {
                                            CreaConduzione(uu, conduzione, unita.T_Unita_Conduzione, unita.T_Unita_Anagr_Mult);
                                        }
                                    }
                                    if (unita.T_Unita_Proprieta != null)
                                    {
                                        foreach (var proprieta in unita.T_Unita_Proprieta.OrderBy(x => x.DAL))
                                        {
                                            CreaProprieta(uu, proprieta, unita.T_Unita_Proprieta, unita.T_Unita_Anagr_Mult);
                                        }
                                    }
                                    if (unita.T_Unita_Leasing != null)
                                    {
                                        foreach (var leasing in unita.T_Unita_Leasing.OrderBy(x => x.DAL))
                                        {
                                            CreaLeasing(uu, leasing, unita.T_Unita_Leasing, unita.T_Unita_Anagr_Mult);
                                        }
                                    }
                                }
                            }
                        }
                        ordPalazzina++;
                    }
                    // Tables with PER_PERSONA_ON = 1 become consumption readings per intestatario,
                    // all others become millesimal tables per unit; both need the units and
                    // intestatari created above.
                    if (itemGestione.T_Tabelle != null)
                    {
                        foreach (var tabella in itemGestione.T_Tabelle)
                        {
                            if (tabella.PER_PERSONA_ON == 1)
                            {
                                ImportaTabellaConsumi(tabella);
                            }
                            else
                            {
                                ImportaTabellaUnita(tabella);
                            }
                        }
                    }
                    // Balances come after the unit loop because they are matched to intestatari by
                    // the file's unit ID and by the SOldId set on soggetti during that loop.
                    if (itemGestione.T_Saldi_UnitaAnagr != null)
                    {
                        foreach (var saldo in itemGestione.T_Saldi_UnitaAnagr)
                        {
                            CaricaSaldo(saldo);
                        }
                    }
                    // SOldId is a matching key for this run only: GetSoggetto, CaricaSaldo and
                    // ImportaTabellaConsumi use it to tie file anagrafica IDs to soggetti. It is
                    // cleared on every soggetto of the studio before the commit, so this loop must
                    // stay after the last lookup that reads it.
                    foreach(var soggetto in _studio.Soggetti)
                    {
                        soggetto.SOldId = null;
                    }
                }
                // Supplier step; it uses only the anagrafica list and the supplier cache, so it
                // can run with or without the condominio step.
                if (tipoImportazione.HasFlag(TipoImportazioneDanea.Fornitori))
                {
                    if(_root.DomuStudio.T_Anagrafica != null)
                    {
                        // Only rows flagged FORNITORE = 1 are imported; ToList fixes the list
                        // before any supplier is created.
                        foreach (var f in _root.DomuStudio.T_Anagrafica.Where(x => x.FORNITORE == 1).ToList()) {
                            CreaFornitore(f);
                        }
                    }
                }
                Step("Salvataggio");
                // The single commit point: everything created by the steps above is saved together
                // or not at all.
                this.uow.CommitChanges();
                Step("OPERAZIONE COMPLETATA!!!");
            }
            catch (Exception ex)
            {
                // Every failure, including the explicit checks above, ends here; CommitChanges has
                // not run, so no partial import is saved.
                LogUI.ReportException(ex, "Importazione DANEA", true, true);
            }
            finally
            {
                // Runs after success, failure and user cancel alike, showing the notes gathered
                // during the run.
                SegnalazioniUtils.ShowSegnalazioni(_segnalazioni, true);
            }
        }

        /// <summary>
        /// Maps a supplier's tax code to a withholding percentage: 1040 gives 20, 1019 and 1020
        /// give 4, a blank or any other code gives 0. CreaFornitore stores the result as
        /// PercentualeRitenuta.
        /// </summary>
        int GetRitenuta(string codiceTributo)
        {
            if (string.IsNullOrWhiteSpace(codiceTributo))
            {
                return 0;
            }
            switch (codiceTributo.SafeUpper())
            {
                case "1040":
                    return 20;
                case "1019":
                case "1020":
                    return 4;
            }
            return 0;
        }

        /// <summary>
        /// Adds a supplier from an anagrafica row unless one already matches; a matching supplier
        /// is returned from untouched, so its stored data is not refreshed from the file.
        /// </summary>
        void CreaFornitore(RootDomuStudioT_Anagrafica fornitore)
        {
            if (fornitore == null)
            {
                return;
            }
            Fornitore forn = null;
            // With neither tax code nor VAT number the name is the only key; otherwise both the
            // tax code and the VAT number must be equal to the stored ones, ignoring case.
            if (string.IsNullOrWhiteSpace(fornitore.CODFISC) && string.IsNullOrWhiteSpace(fornitore.PIVA))
            {
                forn = _fornitori.FirstOrDefault(x => string.Equals(x.Denominazione, fornitore.DESCR, StringComparison.InvariantCultureIgnoreCase));
            }
            else
            {
                forn = _fornitori.FirstOrDefault(x => string.Equals(StringUtils.FirstNotNullNotEmpty(x.CodiceFiscale), fornitore.CODFISC, StringComparison.InvariantCultureIgnoreCase) && string.Equals(StringUtils.FirstNotNullNotEmpty(x.PartitaIva), fornitore.PIVA, StringComparison.InvariantCultureIgnoreCase));
            }
            if (forn != null)
            {
                return;
            }
            forn = new Fornitore(uow);
            forn.SoggettoModello770 = true;
            // Added to the cache at once so a later row of the file with the same keys reuses this
            // supplier.
            _fornitori.Add(forn);
            // Each text goes through SizedValue with a length per field, e.g. 250 for the name, 16
            // for the tax code and 11 for the VAT number.
            forn.Denominazione = fornitore.DESCR.SizedValue(250);
            forn.CodiceFiscale = fornitore.CODFISC.SizedValue(16);
            forn.PartitaIva = fornitore.PIVA.SizedValue(11);
            forn.Cognome = fornitore.FORNITORECOGNOME.SizedValue(200);
            forn.Nome = fornitore.FORNITORENOME.SizedValue(200);
            // A zero birth-date number means no date; any other value is nonzero, so
            // GetDataPerGestione passes it straight to ImportUtils.GetDataGiorni and does not need
            // _gestione.
            forn.DataNascita = fornitore.FORNITORENASC_DATA == 0 ? null : (DateTime?)GetDataPerGestione(fornitore.FORNITORENASC_DATA);
            forn.SiglaPorivniciaNascita = fornitore.FORNITORENASC_PROV.SizedValue(2);
            forn.LuogoNascita = fornitore.FORNITORENASC_COMUNE.SizedValue(200);
            forn.Titolo = fornitore.TITOLO.SizedValue(30);
            forn.Presso = fornitore.SPEDDESC.SizedValue(50);
            // Only the text "1" sets SoggettoModelloAc; any other value, including null, clears
            // it.
            forn.SoggettoModelloAc = string.Equals(fornitore.FORNITOREANAGRTRIBUTARIA, "1", StringComparison.InvariantCultureIgnoreCase);
            // Defaults to the normal address; switched off below only when a complete domicile is
            // present.
            forn.IndirizzoFiscaleUsaIndirizzoNormale = true;
            forn.Indirizzo.Via = fornitore.INDIRIZZO.SizedValue(200);
            forn.Indirizzo.Cap = fornitore.CAP.SizedValue(10);
            forn.Indirizzo.SiglaProvincia = fornitore.PROV.SizedValue(2);
            forn.Indirizzo.Nazione = fornitore.NAZIONE.SizedValue(30);
            forn.Indirizzo.Comune = fornitore.CITTA.SizedValue(200);
            forn.CodiceTributo = fornitore.F24_COD_TRIBUTO.SizedValue(4);
            forn.Causale770 = fornitore.CAUSALEPUNTO18_770;
            forn.PercentualeRitenuta = GetRitenuta(forn.CodiceTributo);
            // Defaults the VAT rate to 21 only when the new supplier still has a rate of 0.
            if (forn.AliquotaIva == 0)
            {
                forn.AliquotaIva = 21;
            }
            // A separate fiscal address is used only when street, CAP, city and province of the
            // domicile are all filled; DOMICNAZIONE is copied but not required.
            if (!StringUtils.AnyNullOrEmpty(new[] { fornitore.DOMICINDIRIZZO, fornitore.DOMICCAP, fornitore.DOMICCITTA, fornitore.DOMICPROV }))
            {
                forn.IndirizzoFiscaleUsaIndirizzoNormale = false;
                forn.IndirizzoFiscale.Via = fornitore.DOMICINDIRIZZO.SizedValue(200);
                forn.IndirizzoFiscale.Cap = fornitore.DOMICCAP.SizedValue(10);
                forn.IndirizzoFiscale.SiglaProvincia = fornitore.DOMICPROV.SizedValue(2);
                forn.IndirizzoFiscale.Nazione = fornitore.DOMICNAZIONE.SizedValue(30);
                forn.IndirizzoFiscale.Comune = fornitore.DOMICCITTA.SizedValue(200);
            }
            // Every phone, fax and email field is passed to ImportUtils.AddContatto with its
            // contact type, blank ones included.
            ImportUtils.AddContatto(uow, forn, fornitore.TEL1, TipoContatto.Telefono);
            ImportUtils.AddContatto(uow, forn, fornitore.TEL2, TipoContatto.Telefono);
            ImportUtils.AddContatto(uow, forn, fornitore.TEL3, TipoContatto.Telefono);
            ImportUtils.AddContatto(uow, forn, fornitore.FAX, TipoContatto.Fax);
            ImportUtils.AddContatto(uow, forn, fornitore.EMAIL, TipoContatto.Email);
            // The IBAN is taken from free bank text: from the first "IBAN" found in any case to
            // the end, then "IBAN" and spaces are removed. Replace is case sensitive, so only an
            // upper-case marker is stripped. The result is accepted only at exactly 27 characters,
            // so any other text after the code makes the row get no account.
            if (!string.IsNullOrWhiteSpace(fornitore.FORNITOREBANCA) && fornitore.FORNITOREBANCA.IndexOf("IBAN", StringComparison.InvariantCultureIgnoreCase) != -1) {
                int startIndex = fornitore.FORNITOREBANCA.IndexOf("IBAN", StringComparison.InvariantCultureIgnoreCase);
                string iban = fornitore.FORNITOREBANCA.SafeSubstring(startIndex, fornitore.FORNITOREBANCA.Length - startIndex + 1).Replace("IBAN", "").Replace(" ", "");
                if (!string.IsNullOrWhiteSpace(iban) && iban.Length == 27)
                {
                    // Reuses the supplier's default account when there is one; otherwise a new
                    // account is created, linked and marked as default.
                    var cc = forn.ContoCorrentePredefinito;
                    if (cc == null)
                    {
                        cc = new ContoCorrenteFornitore(uow);
                        cc.Fornitore = forn;
                        cc.Predefinito = true;
                    }
                    // The lookups below read cc.Abi and cc.Cab after DecodificaCodiceIban has run
                    // on the extracted code.
                    cc.DecodificaCodiceIban(iban);

                    // The first search, by ABI alone, gives the bank; the second, by ABI and CAB,
                    // gives the branch. Either field stays as it was when its search finds
                    // nothing.
                    var sportello = TormeRa.Utils.SportelloBancarioHelper.SearchSportelloBancario(null, cc.Abi).FirstOrDefault();
                    if (sportello != null)
                    {
                        cc.Istituto = sportello.Istituto;
                    }
                    sportello = TormeRa.Utils.SportelloBancarioHelper.SearchSportelloBancario(null, cc.Abi, cc.Cab).FirstOrDefault();
                    if (sportello != null)
                    {
                        cc.Filiale = sportello.Filiale;
                    }
                }
            }
        }

        /// <summary>
        /// Creates or updates a condominio bank account from one payment row of the file. Rows
        /// missing ABI, CAB, account number, CIN, IBAN check digits or country code are skipped;
        /// SIA is copied but not required.
        /// </summary>
        void CreaContoCorrente(RootDomuStudioT_Condomini_GeneraleT_CondominiT_Pagamenti conto)
        {
            if (StringUtils.AnyNullOrEmpty(new[] { conto.ABI, conto.CAB, conto.CODICE_CC, conto.CIN, conto.IBAN_CHECK_DIGIT, conto.IBAN_COD_PAESE }))
            {
                return;
            }
            // Matched against the condominio's accounts by OldId equal to the row ID; a new
            // account is linked to the condominio, marked Predefinito and added to its collection.
            var cc = _condominio.ContiCorrenti.FirstOrDefault(x => x.OldId == conto.ID);
            if (cc == null)
            {
                cc = new ContoCorrenteCondominio(uow);
                cc.Condominio = _condominio;
                cc.Predefinito = true;
                _condominio.ContiCorrenti.Add(cc);
            }
            cc.Abi = conto.ABI;
            cc.Cab = conto.CAB;
            cc.CodiceSia = conto.SIA;
            cc.NumeroConto = conto.CODICE_CC;
            cc.Cin = conto.CIN;
            cc.CinNumerico = conto.IBAN_CHECK_DIGIT;
            cc.Paese = conto.IBAN_COD_PAESE;
            // Bank and branch names come from the same two-step ABI, then ABI and CAB, search used
            // for supplier accounts.
            var sportello = TormeRa.Utils.SportelloBancarioHelper.SearchSportelloBancario(null, cc.Abi).FirstOrDefault();
            if (sportello != null)
            {
                cc.Istituto = sportello.Istituto;
            }
            sportello = TormeRa.Utils.SportelloBancarioHelper.SearchSportelloBancario(null, cc.Abi, cc.Cab).FirstOrDefault();
            if (sportello != null)
            {
                cc.Filiale = sportello.Filiale;
            }
        }

        /// <summary>
        /// Writes the opening balance of one unit and anagrafica pair as the only previous-gestione
        /// balance of the matching intestatario.
        /// </summary>
        void CaricaSaldo(RootDomuStudioT_Condomini_GeneraleT_CondominiT_Saldi_UnitaAnagr saldo)
        {
            // Zero and unparsable amounts are skipped alike, since GetValue returns 0 for both.
            var importo = GetValue(saldo.IMPORTO);
            if (importo == 0)
            {
                return;
            }
            IntestatarioUnitaImmobiliare intestatario = null;
            // Pairs by the file's unit ID and anagrafica ID; a pair with no intestatario in this
            // gestione is dropped without a note.
            var intestatari = _gestione.Intestatari.Where(x => x.UnitaImmobiliare.OldId == saldo.UNITAID && x.Soggetto.SOldId == saldo.ANAGRID).ToList();
            if (intestatari.Count == 0)
            {
                return;
            }
            if (intestatari.Count == 1)
            {
                intestatario = intestatari.First();
            }
            else
            {
                // When the same person held the unit more than once, the record with the latest
                // GetDataUscita receives the balance.
                intestatario = intestatari.OrderByDescending(x => x.GetDataUscita()).FirstOrDefault();
            }
            if (intestatario != null)
            {
                // Existing balances are removed first, so a rerun replaces the balance instead of
                // adding a second one.
                while (intestatario.SaldiGestioniPrecedenti.Count > 0) {
                    intestatario.SaldiGestioniPrecedenti.Remove(intestatario.SaldiGestioniPrecedenti[0]);
                }
                var nuovo = new SaldoGestione(uow);
                nuovo.TipoSaldo = TipoSaldo.Ordinario;
                // The sign is inverted: an IMPORTO of "150,00" is stored as an Importo of -150.
                nuovo.Importo = -1 * importo;
                nuovo.Intestatario = intestatario;
                intestatario.SaldiGestioniPrecedenti.Add(nuovo);
            }
        }

        /// <summary>
        /// Turns a per-person table into a Lettura whose single CONSUMO voice receives each
        /// coefficient as the value of the matching intestatario. Tables with no coefficient rows
        /// are skipped.
        /// </summary>
        void ImportaTabellaConsumi(RootDomuStudioT_Condomini_GeneraleT_CondominiT_Tabelle tabella)
        {
            if (tabella.T_Tabelle_Coeff == null || tabella.T_Tabelle_Coeff.Length == 0)
            {
                return;
            }
            // Found again by table ID; a new Lettura gets one CONSUMO voice of type Consumo with
            // coefficient 1 and ordering 1.
            var letturaN = _gestione.Letture.FirstOrDefault(x => x.OldId == tabella.ID);
            if (letturaN == null)
            {
                Step("Creazione tabella {0}", tabella.DESCR);
                letturaN = new Lettura(uow);
                letturaN.OldId = tabella.ID;
                letturaN.Gestione = _gestione;
                var v = new LetturaVoce(uow);
                v.Ordinamento = 1;
                v.Codice = "CONSUMO";
                v.Descrizione = "Consumo";
                v.Tipo = TipoVoceLettura.Consumo;
                v.Coefficiente = 1;
                v.Lettura = letturaN;
                letturaN.Voci.Add(v);
                _gestione.Letture.Add(letturaN);
            }
            else
            {
                Step("Aggiornamento tabella {0}", letturaN.Descrizione);
            }
            // The description is refreshed and all intestatario readings are detached, so each run
            // rebuilds them from the file.
            letturaN.Descrizione = tabella.DESCR;
            while (letturaN.Intestatari.Count > 0) {
                letturaN.Intestatari.Remove(letturaN.Intestatari[0]);
            }
            foreach (var coeff in tabella.T_Tabelle_Coeff)
            {
                {
                    IntestatarioUnitaImmobiliare intestatario = null;
                    // Same pairing rule as CaricaSaldo: unit ID and anagrafica SOldId, latest exit
                    // date on ties, unmatched rows skipped.
                    var intestatari = _gestione.Intestatari.Where(x => x.UnitaImmobiliare.OldId == coeff.UNITAID && x.Soggetto.SOldId == coeff.ANAGRID).ToList();
                    if (intestatari.Count == 0)
                    {
                        continue;
                    }
                    if (intestatari.Count == 1)
                    {
                        intestatario = intestatari.First();
                    }
                    else
                    {
                        intestatario = intestatari.OrderByDescending(x => x.GetDataUscita()).FirstOrDefault();
                    }
                    if (intestatario == null)
                    {
                        continue;
                    }
                    // A second row for an intestatario already read in this table reuses its
                    // reading.
                    var lettura = letturaN.Intestatari.FirstOrDefault(x => x.Intestatario == intestatario);
                    if(lettura == null)
                    {
                        lettura = new LetturaIntestatario(uow);
                        lettura.Intestatario = intestatario;
                        lettura.Attivo = true;
                        intestatario.Letture.Add(lettura);
                        letturaN.Intestatari.Add(lettura);
                    }
                    var consumo = GetValue(coeff.COEFFICIENTE);
                    var voceConsumo = lettura.Voci.FirstOrDefault(x => x.Codice == "CONSUMO");
                    if (voceConsumo == null)
                    {
                        voceConsumo = new LetturaIntestatarioVoce(uow);
                        voceConsumo.Codice = "CONSUMO";
                        voceConsumo.LetturaIntestatario = lettura;
                        lettura.Voci.Add(voceConsumo);
                    }
                    // Values add up: two rows for the same intestatario with "1,5" and "2" leave a
                    // CONSUMO value of 3.5.
                    voceConsumo.Valore += consumo;
                }
            }
            // Totals are computed only after all rows are in, from the codes the Lettura names for
            // the total.
            var codici = letturaN.CodiciPerTotale;
            foreach (var intestatario in letturaN.Intestatari)
            {
                intestatario.Totale = intestatario.GetConsumo(codici);
            }
        }

        /// <summary>
        /// Turns a table without the per-person flag into a millesimal table holding one
        /// MillesimiUnita per listed unit. Tables with no coefficient rows are skipped.
        /// </summary>
        void ImportaTabellaUnita(RootDomuStudioT_Condomini_GeneraleT_CondominiT_Tabelle tabella)
        {
            if (tabella.T_Tabelle_Coeff == null || tabella.T_Tabelle_Coeff.Length == 0)
            {
                return;
            }
            // Found again by table ID; a new table is linked to the gestione and added to its
            // collection.
            var tabMillesimale = _gestione.TabelleMillesimali.FirstOrDefault(x => x.OldId == tabella.ID);
            if (tabMillesimale == null)
            {
                Step("Creazione tabella {0}", tabella.DESCR);
                tabMillesimale = new TabellaMillesimale(uow);
                tabMillesimale.OldId = tabella.ID;
                tabMillesimale.Gestione = _gestione;
                _gestione.TabelleMillesimali.Add(tabMillesimale);
            }
            else
            {
                Step("Aggiornamento tabella {0}", tabMillesimale.Descrizione);
            }
            // Ordering and description are taken from the file on every run, for new and existing
            // tables alike.
            tabMillesimale.Ordinamento = tabella.SORTID;
            tabMillesimale.Descrizione = tabella.DESCR;
            // Both per-unit and per-intestatario millesimi are cleared; only unit rows are added
            // back below, from this file.
            while (tabMillesimale.MillesimiUnita.Count > 0) {
                tabMillesimale.MillesimiUnita.Remove(tabMillesimale.MillesimiUnita[0]);
            }
            while (tabMillesimale.MillesimiIntestatari.Count > 0) {
                tabMillesimale.MillesimiIntestatari.Remove(tabMillesimale.MillesimiIntestatari[0]);
            }
            foreach (var coeff in tabella.T_Tabelle_Coeff)
            {
                // Coefficients for units not found in this condominio are skipped; SingleOrDefault
                // throws if two units share the same OldId.
                var unita = _condominio.UnitaImmobiliari.SingleOrDefault(x => x.OldId == coeff.UNITAID);
                if (unita != null)
                {
                    // Each row is attached on both sides, to the unit's Millesimi and to the
                    // table's MillesimiUnita.
                    var mill = new MillesimiUnita(uow);
                    mill.UnitaImmobiliare = unita;
                    mill.Millesimi = GetValue(coeff.COEFFICIENTE);
                    mill.TabellaMillesimale = tabMillesimale;
                    unita.Millesimi.Add(mill);
                    tabMillesimale.MillesimiUnita.Add(mill);
                }
            }
            // Recalculation runs once, after every unit row of the table is in place.
            tabMillesimale.RicalcolaQuote(false);
        }

        /// <summary>
        /// Parses a number written with dots for thousands and a comma for decimals: "1.234,56"
        /// becomes "1234.56" and then 1234.56. Blank or unparsable text gives 0. Because every dot
        /// is removed, "12.5" would read as 125.
        /// </summary>
        decimal GetValue(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return 0;
            }
            if(Decimal.TryParse(value.Replace(".", "").Replace(",", "."), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal val))
            {
                return val;
            }
            return 0;
        }

        /// <summary>
        /// Converts a day count from the file to a date; 0 means the start of the chosen gestione,
        /// so _gestione must already be set when a zero may come in.
        /// </summary>
        DateTime GetDataPerGestione(int giorni)
        {
            if(giorni == 0)
            {
                return _gestione.Inizio;
            }
            return ImportUtils.GetDataGiorni(giorni);
        }

        /// <summary>
        /// Creates the ownership intestatari of a unit from one proprietà row. With a
        /// multiple-share group and RIPARTIZIONE_SU_GEN not "1", each member gets an intestatario
        /// with its own share; otherwise one intestatario holds 100 percent, and a group becomes
        /// one virtual soggetto with the members' quotas. Rows without ANAGRID are skipped.
        /// </summary>
        void CreaProprieta(UnitaImmobiliare unita, RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Proprieta proprieta, RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Proprieta[] proprietari, RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Anagr_Mult[] anagraficheMultiple)
        {
            if (string.IsNullOrWhiteSpace(proprieta.ANAGRID))
            {
                return;
            }
            // True when any intestatario of the unit has a nonzero UltimoConduzione; when false
            // the owner also takes the conduzione share.
            bool isDiretta = unita.Intestatari.Any(x => x.UltimoConduzione != 0);
            // Group members are found by SUBENTROID equal to this row's ID; they split the row
            // among themselves only when the flag is not "1".
            if (proprieta.RIPARTIZIONE_SU_GEN != "1" && anagraficheMultiple != null && anagraficheMultiple.Any(x => x.SUBENTROID == proprieta.ID))
            {
                // anagrafiche multiple quote
                var totQuote = anagraficheMultiple.Where(x => x.SUBENTROID == proprieta.ID).Sum(x => GetValue(x.PERC));
                // Shares are scaled to 100: members with PERC 1, 1 and 1 give a total of 3,
                // divisione 33.33 and resto 100 - 99.99 = 0.01. A total of 0 makes the decimal
                // division throw DivideByZeroException.
                var divisione = (Decimal)Math.Round((100.00M / totQuote), 2);
                var resto = 100.00M - (totQuote * divisione);
                List<IntestatarioUnitaImmobiliare> inseriti = new List<IntestatarioUnitaImmobiliare>();
                foreach (var am in anagraficheMultiple.Where(x => x.SUBENTROID == proprieta.ID))
                {
                    var sogg = GetSoggetto(am.ANAGRID);
                    // Each member gets its own intestatario keyed by its own ID; a new one takes
                    // Codice one above the highest in the gestione, or 1 when there is none.
                    var intestatario = _gestione.Intestatari.SingleOrDefault(x => x.OldId == am.ID);
                    if (intestatario == null)
                    {
                        intestatario = new IntestatarioUnitaImmobiliare(uow);
                        intestatario.Codice = _gestione.Intestatari.MaxOrDefault(x => x.Codice, 0) + 1;
                        intestatario.OldId = am.ID;
                        intestatario.Gestione = _gestione;
                        _gestione.Intestatari.Add(intestatario);
                    }
                    intestatario.Soggetto = sogg;
                    intestatario.UnitaImmobiliare = unita;
                    // Previous registers are cleared so the shares below replace those written by
                    // an earlier run.
                    while (intestatario.RegistriPercentuali.Count > 0) {
                        intestatario.RegistriPercentuali.Remove(intestatario.RegistriPercentuali[0]);
                    }
                    var reg = new RegistroPercentuali(uow);
                    reg.Intestatario = intestatario;
                    // DAL 0 means the start of the gestione, any other value goes through
                    // ImportUtils.GetDataGiorni.
                    reg.DataRiferimento = (proprieta.DAL == 0 ? _gestione.Inizio : ImportUtils.GetDataGiorni(proprieta.DAL));
                    // With the example above each member gets 33.33 as both Proprieta and Ruolo.
                    reg.Proprieta = divisione * GetValue(am.PERC);
                    reg.TipoRuolo = RuoloIntestatario.Proprietario;
                    reg.Ruolo = divisione * GetValue(am.PERC);
                    // When no intestatario of the unit shows a conduzione, the owner also receives
                    // the share as Conduzione and is marked ProprietarioInquilino.
                    if (!isDiretta)
                    {
                        reg.Conduzione = divisione * GetValue(am.PERC);
                        reg.TipoRuolo = RuoloIntestatario.ProprietarioInquilino;
                    }
                    intestatario.RegistriPercentuali.Add(reg);
                    inseriti.Add(intestatario);
                }
                // The remainder goes to Proprieta of the last register created, so three equal
                // members end at 33.33, 33.33 and 33.34.
                var ii = inseriti.LastOrDefault();
                if (ii != null && resto != 0)
                {
                    var lastred = ii.RegistriPercentuali.LastOrDefault();
                    if (lastred != null)
                    {
                        lastred.Proprieta += resto;
                    }
                }
                // verifica se ci sono use successive
                var succ = proprietari.Where(x => x.SUBENTROID == proprieta.ID && GetDataPerGestione(x.DAL) > GetDataPerGestione(proprieta.DAL)).OrderBy(x => GetDataPerGestione(x.DAL)).FirstOrDefault();
                // A later row whose SUBENTROID points to this one and whose date is after this one
                // closes the ownership: each member gets a second register at that date with zero
                // shares.
                if (succ != null)
                {
                    foreach (var intestatario in inseriti)
                    {
                        var reg = new RegistroPercentuali(uow);
                        reg.Intestatario = intestatario;
                        reg.DataRiferimento = GetDataPerGestione(succ.DAL);
                        reg.Proprieta = 0;
                        reg.Ruolo = 0;
                        reg.TipoRuolo = RuoloIntestatario.Proprietario;
                        reg.NumeroRiga = 2;
                        intestatario.RegistriPercentuali.Add(reg);
                    }
                }
                // Dates of entry and exit are filled only after every register of the member is in
                // place.
                inseriti.ForEach(x => x.CompilaDateSubentro());
            }
            else
            {
                // diretta
                var intestatario = _gestione.Intestatari.SingleOrDefault(x => x.OldId == (proprieta.ID));
                // Direct path: one intestatario keyed by the row ID, created with the next free
                // Codice when missing.
                if (intestatario == null)
                {
                    intestatario = new IntestatarioUnitaImmobiliare(uow);
                    intestatario.Codice = _gestione.Intestatari.MaxOrDefault(x => x.Codice, 0) + 1;
                    intestatario.OldId = proprieta.ID;
                    intestatario.Gestione = _gestione;
                    _gestione.Intestatari.Add(intestatario);
                }
                RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Anagr_Mult[] multiple = null;
                // Members are collected here too; with them the holder becomes a virtual soggetto
                // linked to each member.
                if (anagraficheMultiple != null && anagraficheMultiple.Any(x => x.SUBENTROID == proprieta.ID))
                {
                    multiple = anagraficheMultiple.Where(x => x.SUBENTROID == proprieta.ID).ToArray();
                }
                var sogg = GetSoggetto(proprieta.ANAGRID, multiple);
                // Quotas of real members: PERC 1, 1 and 1 give divisione 33.33 and resto 0.01.
                // Without members divisione is 1 and resto 99, and neither is used.
                var divisione = multiple != null ? (Decimal)Math.Round((100.00M / multiple.Sum(x => GetValue(x.PERC))), 2) : 1.00M;
                var resto = 100.00M - (multiple != null ? (multiple.Sum(x => GetValue(x.PERC)) * divisione) : 1.00M);
                if (multiple != null)
                {
                    foreach (var m in multiple)
                    {
                        var s = new SoggettoRealeQuota(uow);
                        // The remainder goes to the first member only, then resto is zeroed:
                        // quotas 33.34, 33.33 and 33.33.
                        s.Quota = (divisione * GetValue(m.PERC)) + resto;
                        s.Soggetto = GetSoggetto(m.ANAGRID);
                        s.Intestatario = intestatario;
                        intestatario.QuoteSoggettiReali.Add(s);
                        resto = 0M;
                    }
                }
                intestatario.Soggetto = sogg;
                intestatario.UnitaImmobiliare = unita;
                // Previous registers are cleared so the single full-share register below replaces
                // earlier ones.
                while (intestatario.RegistriPercentuali.Count > 0) {
                    intestatario.RegistriPercentuali.Remove(intestatario.RegistriPercentuali[0]);
                }
                {
                    // Row 1 gives the holder 100 as Proprieta and Ruolo from the row date, and 100
                    // as Conduzione too under the same rule as the group path.
                    var reg = new RegistroPercentuali(uow);
                    reg.Intestatario = intestatario;
                    reg.DataRiferimento = GetDataPerGestione(proprieta.DAL);
                    reg.Proprieta = 100;
                    reg.Ruolo = 100;
                    reg.TipoRuolo = RuoloIntestatario.Proprietario;
                    if (!isDiretta)
                    {
                        reg.Conduzione = 100;
                        reg.TipoRuolo = RuoloIntestatario.ProprietarioInquilino;
                    }
                    reg.NumeroRiga = 1;
                    intestatario.RegistriPercentuali.Add(reg);
                }
                // dati per prossima gestione
                var succ = proprietari.Where(x => x.SUBENTROID == proprieta.ID && GetDataPerGestione(x.DAL) > GetDataPerGestione(proprieta.DAL)).OrderBy(x => GetDataPerGestione(x.DAL)).FirstOrDefault();
                // A later successor row adds register row 2 with zero shares at its date, marking
                // where this ownership ends.
                if (succ != null)
                {
                    var reg = new RegistroPercentuali(uow);
                    reg.Intestatario = intestatario;
                    reg.DataRiferimento = GetDataPerGestione(succ.DAL);
                    reg.Proprieta = 0;
                    reg.Ruolo = 0;
                    reg.TipoRuolo = RuoloIntestatario.Proprietario;
                    reg.NumeroRiga = 2;
                    intestatario.RegistriPercentuali.Add(reg);
                }
                // Entry and exit dates are derived after both registers are in place.
                intestatario.CompilaDateSubentro();
            }
        }

        /// <summary>
        /// Same structure as CreaProprieta for a tenancy: shares go to Conduzione and Ruolo with
        /// role Inquilino, and there is no owner-occupier check. Rows without ANAGRID are skipped.
        /// </summary>
        void CreaConduzione(UnitaImmobiliare unita, RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Conduzione conduzione, RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Conduzione[] conduttori, RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Anagr_Mult[] anagraficheMultiple)
        {
            if (string.IsNullOrWhiteSpace(conduzione.ANAGRID))
            {
                return;
            }
            // Group path only when RIPARTIZIONE_SU_GEN is not "1" and members with SUBENTROID
            // equal to this row's ID exist.
            if (conduzione.RIPARTIZIONE_SU_GEN != "1" && anagraficheMultiple != null && anagraficheMultiple.Any(x => x.SUBENTROID == conduzione.ID))
            {
                // anagrafiche multiple quote
                var totQuote = anagraficheMultiple.Where(x => x.SUBENTROID == conduzione.ID).Sum(x => GetValue(x.PERC));
                // Members with PERC 2 and 1 give a total of 3, divisione 33.33 and shares 66.66
                // and 33.33, with resto 0.01; a total of 0 throws DivideByZeroException.
                var divisione = (Decimal)Math.Round((100.00M / totQuote), 2);
                var resto = 100.00M - (totQuote * divisione);
                List<IntestatarioUnitaImmobiliare> inseriti = new List<IntestatarioUnitaImmobiliare>();
                foreach (var am in anagraficheMultiple.Where(x => x.SUBENTROID == conduzione.ID))
                {
                    var sogg = GetSoggetto(am.ANAGRID);
                    // Each member's intestatario is keyed by the member's ID and its registers are
                    // cleared before the new share is written.
                    var intestatario = _gestione.Intestatari.SingleOrDefault(x => x.OldId == am.ID);
                    if (intestatario == null)
                    {
                        intestatario = new IntestatarioUnitaImmobiliare(uow);
                        intestatario.Codice = _gestione.Intestatari.MaxOrDefault(x => x.Codice, 0) + 1;
                        intestatario.OldId = am.ID;
                        intestatario.Gestione = _gestione;
                        _gestione.Intestatari.Add(intestatario);
                    }
                    intestatario.Soggetto = sogg;
                    intestatario.UnitaImmobiliare = unita;
                    while (intestatario.RegistriPercentuali.Count > 0) {
                        intestatario.RegistriPercentuali.Remove(intestatario.RegistriPercentuali[0]);
                    }
                    var reg = new RegistroPercentuali(uow);
                    reg.Intestatario = intestatario;
                    // DAL 0 means the start of the gestione.
                    reg.DataRiferimento = (conduzione.DAL == 0 ? _gestione.Inizio : ImportUtils.GetDataGiorni(conduzione.DAL));
                    reg.Conduzione = divisione * GetValue(am.PERC);
                    reg.Ruolo = divisione * GetValue(am.PERC);
                    reg.TipoRuolo = RuoloIntestatario.Inquilino;
                    intestatario.RegistriPercentuali.Add(reg);
                    inseriti.Add(intestatario);
                }
                var ii = inseriti.LastOrDefault();
                if (ii != null && resto != 0)
                {
                    var lastred = ii.RegistriPercentuali.LastOrDefault();
                    if (lastred != null)
                    {
                        // The remainder lands on Conduzione of the last member's last register:
                        // 33.33 becomes 33.34 in the example above.
                        lastred.Conduzione += resto;
                    }
                }
                // verifica se ci sono use successive
                var succ = conduttori.Where(x => x.SUBENTROID == conduzione.ID && GetDataPerGestione(x.DAL) > GetDataPerGestione(conduzione.DAL)).OrderBy(x => GetDataPerGestione(x.DAL)).FirstOrDefault();
                // A later row pointing to this one by SUBENTROID ends the tenancy: each member
                // gets a zero register at the successor's date.
                if (succ != null)
                {
                    foreach (var intestatario in inseriti)
                    {
                        var reg = new RegistroPercentuali(uow);
                        reg.Intestatario = intestatario;
                        reg.DataRiferimento = GetDataPerGestione(succ.DAL);
                        reg.Conduzione = 0;
                        reg.Ruolo = 0;
                        reg.TipoRuolo = RuoloIntestatario.Inquilino;
                        reg.NumeroRiga = 2;
                        intestatario.RegistriPercentuali.Add(reg);
                    }
                }
                inseriti.ForEach(x => x.CompilaDateSubentro());
            }
            else
            {
                // diretta
                var intestatario = _gestione.Intestatari.SingleOrDefault(x => x.OldId == (conduzione.ID));
                // Direct path: one intestatario keyed by the row ID, with the next free Codice
                // when created.
                if (intestatario == null)
                {
                    intestatario = new IntestatarioUnitaImmobiliare(uow);
                    intestatario.Codice = _gestione.Intestatari.MaxOrDefault(x => x.Codice, 0) + 1;
                    intestatario.OldId = conduzione.ID;
                    intestatario.Gestione = _gestione;
                    _gestione.Intestatari.Add(intestatario);
                }
                RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Anagr_Mult[] multiple = null;
                if (anagraficheMultiple != null && anagraficheMultiple.Any(x => x.SUBENTROID == conduzione.ID))
                {
                    multiple = anagraficheMultiple.Where(x => x.SUBENTROID == conduzione.ID).ToArray();
                }
                // With members the holder is a virtual soggetto and each member gets a
                // SoggettoRealeQuota, the first one taking the rounding remainder.
                var sogg = GetSoggetto(conduzione.ANAGRID, multiple);
                var divisione = multiple != null ? (Decimal)Math.Round((100.00M / multiple.Sum(x => GetValue(x.PERC))), 2) : 1.00M;
                var resto = 100.00M - (multiple != null ? (multiple.Sum(x => GetValue(x.PERC)) * divisione) : 1.00M);
                if (multiple != null)
                {
                    foreach (var m in multiple)
                    {
                        var s = new SoggettoRealeQuota(uow);
                        s.Quota = (divisione * GetValue(m.PERC)) + resto;
                        s.Soggetto = GetSoggetto(m.ANAGRID);
                        s.Intestatario = intestatario;
                        intestatario.QuoteSoggettiReali.Add(s);
                        resto = 0M;
                    }
                }
                intestatario.Soggetto = sogg;
                intestatario.UnitaImmobiliare = unita;
                // Registers are rebuilt: row 1 with 100 percent conduzione from the row date, and
                // row 2 with zero when a successor exists.
                while (intestatario.RegistriPercentuali.Count > 0) {
                    intestatario.RegistriPercentuali.Remove(intestatario.RegistriPercentuali[0]);
                }
                {
                    var reg = new RegistroPercentuali(uow);
                    reg.Intestatario = intestatario;
                    reg.DataRiferimento = GetDataPerGestione(conduzione.DAL);
                    reg.Conduzione = 100;
                    reg.Ruolo = 100;
                    reg.TipoRuolo = RuoloIntestatario.Inquilino;
                    reg.NumeroRiga = 1;
                    intestatario.RegistriPercentuali.Add(reg);
                }
                // dati per prossima gestione
                var succ = conduttori.Where(x => x.SUBENTROID == conduzione.ID && GetDataPerGestione(x.DAL) > GetDataPerGestione(conduzione.DAL)).OrderBy(x => GetDataPerGestione(x.DAL)).FirstOrDefault();
                // Successor found by SUBENTROID and a later date; its date closes this tenancy.
                if (succ != null)
                {
                    var reg = new RegistroPercentuali(uow);
                    reg.Intestatario = intestatario;
                    reg.DataRiferimento = GetDataPerGestione(succ.DAL);
                    reg.Conduzione = 0;
                    reg.Ruolo = 0;
                    reg.TipoRuolo = RuoloIntestatario.Inquilino;
                    reg.NumeroRiga = 2;
                    intestatario.RegistriPercentuali.Add(reg);
                }
                intestatario.CompilaDateSubentro();
            }
        }

        /// <summary>
        /// Same structure as CreaProprieta for usufruct: shares go to Usufrutto and Ruolo with role
        /// Usufruttuario. Rows without ANAGRID are skipped; the caller passes rows in file order,
        /// while the successor search sorts by date itself.
        /// </summary>
        void CreaUsufrutto(UnitaImmobiliare unita, RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Usufrutto usufrutto, RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Usufrutto[] usufrutti, RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Anagr_Mult[] anagraficheMultiple)
        {
            if (string.IsNullOrWhiteSpace(usufrutto.ANAGRID))
            {
                return;
            }
            // Group path when the split flag is not "1" and members with SUBENTROID equal to this
            // row's ID exist.
            if (usufrutto.RIPARTIZIONE_SU_GEN != "1" && usufrutto.RIPARTIZIONE_SU_GEN != "1" && anagraficheMultiple != null && anagraficheMultiple.Any(x => x.SUBENTROID == usufrutto.ID))
            {
                // anagrafiche multiple quote
                var totQuote = anagraficheMultiple.Where(x => x.SUBENTROID == usufrutto.ID).Sum(x => GetValue(x.PERC));
                // Scaling as in the other holders: three members with PERC 1 get 33.33 each before
                // the remainder of 0.01; a total of 0 throws DivideByZeroException.
                var divisione = (Decimal)Math.Round((100.00M / totQuote), 2);
                var resto = 100.00M - (totQuote * divisione);
                List<IntestatarioUnitaImmobiliare> inseriti = new List<IntestatarioUnitaImmobiliare>();
                foreach (var am in anagraficheMultiple.Where(x => x.SUBENTROID == usufrutto.ID))
                {
                    var sogg = GetSoggetto(am.ANAGRID);
                    // Each member's intestatario is keyed by the member's ID and its registers are
                    // cleared before the new one is written.
                    var intestatario = _gestione.Intestatari.SingleOrDefault(x => x.OldId == am.ID);
                    if (intestatario == null)
                    {
                        intestatario = new IntestatarioUnitaImmobiliare(uow);
                        intestatario.Codice = _gestione.Intestatari.MaxOrDefault(x => x.Codice, 0) + 1;
                        intestatario.OldId = am.ID;
                        intestatario.Gestione = _gestione;
                        _gestione.Intestatari.Add(intestatario);
                    }
                    intestatario.Soggetto = sogg;
                    intestatario.UnitaImmobiliare = unita;
                    while (intestatario.RegistriPercentuali.Count > 0) {
                        intestatario.RegistriPercentuali.Remove(intestatario.RegistriPercentuali[0]);
                    }
                    var reg = new RegistroPercentuali(uow);
                    reg.Intestatario = intestatario;
                    reg.DataRiferimento = (usufrutto.DAL == 0 ? _gestione.Inizio : ImportUtils.GetDataGiorni(usufrutto.DAL));
                    reg.Usufrutto = divisione * GetValue(am.PERC);
                    reg.Ruolo = divisione * GetValue(am.PERC);
                    reg.TipoRuolo = RuoloIntestatario.Usufruttuario;
                    intestatario.RegistriPercentuali.Add(reg);
                    inseriti.Add(intestatario);
                }
                var ii = inseriti.LastOrDefault();
                if (ii != null && resto != 0)
                {
                    var lastred = ii.RegistriPercentuali.LastOrDefault();
                    if (lastred != null)
                    {
                        // The remainder is added to Usufrutto of the last member's register only.
                        lastred.Usufrutto += resto;
                    }
                }
                // verifica se ci sono use successive
                var succ = usufrutti.Where(x => x.SUBENTROID == usufrutto.ID && GetDataPerGestione(x.DAL) > GetDataPerGestione(usufrutto.DAL)).OrderBy(x => GetDataPerGestione(x.DAL)).FirstOrDefault();
                // A later row pointing here by SUBENTROID ends the usufruct: each member gets a
                // zero register at that date.
                if (succ != null)
                {
                    foreach (var intestatario in inseriti)
                    {
                        var reg = new RegistroPercentuali(uow);
                        reg.Intestatario = intestatario;
                        reg.DataRiferimento = GetDataPerGestione(succ.DAL);
                        reg.Usufrutto = 0;
                        reg.Ruolo = 0;
                        reg.TipoRuolo = RuoloIntestatario.Usufruttuario;
                        reg.NumeroRiga = 2;
                        intestatario.RegistriPercentuali.Add(reg);
                    }
                }
                inseriti.ForEach(x => x.CompilaDateSubentro());
            }
            else
            {
                // diretta
                var intestatario = _gestione.Intestatari.SingleOrDefault(x => x.OldId == (usufrutto.ID));
                // Direct path: one intestatario keyed by the row ID, with the next free Codice
                // when created.
                if (intestatario == null)
                {
                    intestatario = new IntestatarioUnitaImmobiliare(uow);
                    intestatario.Codice = _gestione.Intestatari.MaxOrDefault(x => x.Codice, 0) + 1;
                    intestatario.OldId = usufrutto.ID;
                    intestatario.Gestione = _gestione;
                    _gestione.Intestatari.Add(intestatario);
                }
                RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Anagr_Mult[] multiple = null;
                if (anagraficheMultiple != null && anagraficheMultiple.Any(x => x.SUBENTROID == usufrutto.ID))
                {
                    multiple = anagraficheMultiple.Where(x => x.SUBENTROID == usufrutto.ID).ToArray();
                }
                var sogg = GetSoggetto(usufrutto.ANAGRID, multiple);
                var divisione = multiple != null ? (Decimal)Math.Round((100.00M / multiple.Sum(x => GetValue(x.PERC))), 2) : 1.00M;
                var resto = 100.00M - (multiple != null ? (multiple.Sum(x => GetValue(x.PERC)) * divisione) : 1.00M);
                if (multiple != null)
                {
                    foreach (var m in multiple)
                    {
                        var s = new SoggettoRealeQuota(uow);
                        // The first member takes the rounding remainder, then resto is zeroed for
                        // the rest.
                        s.Quota = (divisione * GetValue(m.PERC)) + resto;
                        s.Soggetto = GetSoggetto(m.ANAGRID);
                        s.Intestatario = intestatario;
                        intestatario.QuoteSoggettiReali.Add(s);
                        resto = 0M;
                    }
                }
                intestatario.Soggetto = sogg;
                intestatario.UnitaImmobiliare = unita;
                while (intestatario.RegistriPercentuali.Count > 0) {
                    intestatario.RegistriPercentuali.Remove(intestatario.RegistriPercentuali[0]);
                }
                {
                    var reg = new RegistroPercentuali(uow);
                    reg.Intestatario = intestatario;
                    reg.DataRiferimento = GetDataPerGestione(usufrutto.DAL);
                    // Row 1 gives 100 as Usufrutto and Ruolo from the row date.
                    reg.Usufrutto = 100;
                    reg.Ruolo = 100;
                    reg.TipoRuolo = RuoloIntestatario.Usufruttuario;
                    reg.NumeroRiga = 1;
                    intestatario.RegistriPercentuali.Add(reg);
                }
                // dati per prossima gestione
                var succ = usufrutti.Where(x => x.SUBENTROID == usufrutto.ID && GetDataPerGestione(x.DAL) > GetDataPerGestione(usufrutto.DAL)).OrderBy(x => GetDataPerGestione(x.DAL)).FirstOrDefault();
                // A successor row adds register row 2 with zero shares at its date.
                if (succ != null)
                {
                    var reg = new RegistroPercentuali(uow);
                    reg.Intestatario = intestatario;
                    reg.DataRiferimento = GetDataPerGestione(succ.DAL);
                    reg.Usufrutto = 0;
                    reg.Ruolo = 0;
                    reg.TipoRuolo = RuoloIntestatario.Usufruttuario;
                    reg.NumeroRiga = 2;
                    intestatario.RegistriPercentuali.Add(reg);
                }
                intestatario.CompilaDateSubentro();
            }
        }

        /// <summary>
        /// Same structure as the other holders for leasing, but only Ruolo is filled, with role
        /// Leasing. Rows without ANAGRID are skipped.
        /// </summary>
        void CreaLeasing(UnitaImmobiliare unita, RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Leasing leasing, RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Leasing[] usufrutti, RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Anagr_Mult[] anagraficheMultiple)
        {
            if (string.IsNullOrWhiteSpace(leasing.ANAGRID))
            {
                return;
            }
            // Group path when the split flag is not "1" and members with SUBENTROID equal to this
            // row's ID exist.
            if (leasing.RIPARTIZIONE_SU_GEN != "1" && anagraficheMultiple != null && anagraficheMultiple.Any(x => x.SUBENTROID == leasing.ID))
            {
                // anagrafiche multiple quote
                var totQuote = anagraficheMultiple.Where(x => x.SUBENTROID == leasing.ID).Sum(x => GetValue(x.PERC));
                // Scaling as in the other holders; no remainder is added here, so three equal
                // members keep 33.33 each.
                var divisione = (Decimal)Math.Round((100.00M / totQuote), 2);
                var resto = 100.00M - (totQuote * divisione);
                List<IntestatarioUnitaImmobiliare> inseriti = new List<IntestatarioUnitaImmobiliare>();
                foreach (var am in anagraficheMultiple.Where(x => x.SUBENTROID == leasing.ID))
                {
                    var sogg = GetSoggetto(am.ANAGRID);
                    var intestatario = _gestione.Intestatari.SingleOrDefault(x => x.OldId == am.ID);
                    if (intestatario == null)
                    {
                        intestatario = new IntestatarioUnitaImmobiliare(uow);
                        intestatario.Codice = _gestione.Intestatari.MaxOrDefault(x => x.Codice, 0) + 1;
                        intestatario.OldId = am.ID;
                        intestatario.Gestione = _gestione;
                        _gestione.Intestatari.Add(intestatario);
                    }
                    intestatario.Soggetto = sogg;
                    intestatario.UnitaImmobiliare = unita;
                    while (intestatario.RegistriPercentuali.Count > 0) {
                        intestatario.RegistriPercentuali.Remove(intestatario.RegistriPercentuali[0]);
                    }
                    var reg = new RegistroPercentuali(uow);
                    reg.Intestatario = intestatario;
                    reg.DataRiferimento = (leasing.DAL == 0 ? _gestione.Inizio : ImportUtils.GetDataGiorni(leasing.DAL));
                    // Only Ruolo carries the member's share.
                    reg.Ruolo = divisione * GetValue(am.PERC);
                    reg.TipoRuolo = RuoloIntestatario.Leasing;
                    intestatario.RegistriPercentuali.Add(reg);
                    inseriti.Add(intestatario);
                }
                // A later row pointing here by SUBENTROID with a later date ends the leasing: each
                // member gets a zero Ruolo register at that date.
                var succ = usufrutti.Where(x => x.SUBENTROID == leasing.ID && GetDataPerGestione(x.DAL) > GetDataPerGestione(leasing.DAL)).OrderBy(x => GetDataPerGestione(x.DAL)).FirstOrDefault();
                if (succ != null)
                {
                    foreach (var intestatario in inseriti)
                    {
                        var reg = new RegistroPercentuali(uow);
                        reg.Intestatario = intestatario;
                        reg.DataRiferimento = GetDataPerGestione(succ.DAL);
                        reg.Ruolo = 0;
                        reg.TipoRuolo = RuoloIntestatario.Leasing;
                        reg.NumeroRiga = 2;
                        intestatario.RegistriPercentuali.Add(reg);
                    }
                }
                inseriti.ForEach(x => x.CompilaDateSubentro());
            }
            else
            {
                // diretta
                var intestatario = _gestione.Intestatari.SingleOrDefault(x => x.OldId == (leasing.ID));
                // Direct path: one intestatario keyed by the row ID, with the next free Codice
                // when created.
                if (intestatario == null)
                {
                    intestatario = new IntestatarioUnitaImmobiliare(uow);
                    intestatario.Codice = _gestione.Intestatari.MaxOrDefault(x => x.Codice, 0) + 1;
                    intestatario.OldId = leasing.ID;
                    intestatario.Gestione = _gestione;
                    _gestione.Intestatari.Add(intestatario);
                }
                RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Anagr_Mult[] multiple = null;
                if (anagraficheMultiple != null && anagraficheMultiple.Any(x => x.SUBENTROID == leasing.ID))
                {
                    multiple = anagraficheMultiple.Where(x => x.SUBENTROID == leasing.ID).ToArray();
                }
                var sogg = GetSoggetto(leasing.ANAGRID, multiple);
                var divisione = multiple != null ? (Decimal)Math.Round((100.00M / multiple.Sum(x => GetValue(x.PERC))), 2) : 1.00M;
                var resto = 100.00M - (multiple != null ? (multiple.Sum(x => GetValue(x.PERC)) * divisione) : 1.00M);
                if (multiple != null)
                {
                    foreach (var m in multiple)
                    {
                        var s = new SoggettoRealeQuota(uow);
                        // The first member takes the rounding remainder, then resto is zeroed.
                        s.Quota = (divisione * GetValue(m.PERC)) + resto;
                        s.Soggetto = GetSoggetto(m.ANAGRID);
                        s.Intestatario = intestatario;
                        intestatario.QuoteSoggettiReali.Add(s);
                        resto = 0M;
                    }
                }
                intestatario.Soggetto = sogg;
                intestatario.UnitaImmobiliare = unita;
                while (intestatario.RegistriPercentuali.Count > 0) {
                    intestatario.RegistriPercentuali.Remove(intestatario.RegistriPercentuali[0]);
                }
                {
                    var reg = new RegistroPercentuali(uow);
                    reg.Intestatario = intestatario;
                    reg.DataRiferimento = GetDataPerGestione(leasing.DAL);
                    // Row 1 gives 100 as Ruolo from the row date; row 2 with zero follows when a
                    // successor exists.
                    reg.Ruolo = 100;
                    reg.TipoRuolo = RuoloIntestatario.Leasing;
                    reg.NumeroRiga = 1;
                    intestatario.RegistriPercentuali.Add(reg);
                }
                // dati per prossima gestione
                var succ = usufrutti.Where(x => x.SUBENTROID == leasing.ID && GetDataPerGestione(x.DAL) > GetDataPerGestione(leasing.DAL)).OrderBy(x => GetDataPerGestione(x.DAL)).FirstOrDefault();
                if (succ != null)
                {
                    var reg = new RegistroPercentuali(uow);
                    reg.Intestatario = intestatario;
                    reg.DataRiferimento = GetDataPerGestione(succ.DAL);
                    reg.Ruolo = 0;
                    reg.TipoRuolo = RuoloIntestatario.Leasing;
                    reg.NumeroRiga = 2;
                    intestatario.RegistriPercentuali.Add(reg);
                }
                intestatario.CompilaDateSubentro();
            }
        }

        /// <summary>
        /// Finds or creates the studio soggetto for a file anagrafica ID and overwrites its data
        /// from the file. Passing group members makes it a virtual soggetto linked to each member,
        /// who is resolved by a nested call.
        /// </summary>
        Soggetto GetSoggetto(string id, RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Anagr_Mult[] anagraficheMultiple = null)
        {
            Soggetto sogg = null;
            // Virtual only when a non-empty member array is passed; members themselves are
            // resolved without one, so they are Reale.
            TipoSoggetto tipo = anagraficheMultiple != null && anagraficheMultiple.Length > 0 ? TipoSoggetto.Virtuale : TipoSoggetto.Reale;
            // A missing ID stops the whole import with this message; SingleOrDefault throws if the
            // file lists the same ID twice.
            var anagr = _root.DomuStudio.T_Anagrafica.SingleOrDefault(x => x.ID == id);
            if (anagr == null)
            {
                throw new Exception("Anagrafica non trasmessa nel file");
            }
            // First match is by SOldId set earlier in this run; it ignores Tipo, and Tipo is then
            // overwritten, so an ID first used as a single holder and later as the head of a group
            // ends up Virtuale.
            sogg = _studio.Soggetti.FirstOrDefault(x => string.Equals(x.SOldId, anagr.ID, StringComparison.InvariantCultureIgnoreCase));
            if (sogg == null)
            {
                // Fallback matches require the same Tipo: by name alone when the file has neither
                // tax code nor VAT number, otherwise by both codes.
                if (string.IsNullOrWhiteSpace(anagr.CODFISC) && string.IsNullOrWhiteSpace(anagr.PIVA))
                {
                    sogg = _studio.Soggetti.FirstOrDefault(x => x.Tipo == tipo && string.Equals(x.Denominazione, anagr.DESCR, StringComparison.InvariantCultureIgnoreCase));
                }
                else
                {
                    sogg = _studio.Soggetti.FirstOrDefault(x => x.Tipo == tipo && string.Equals(StringUtils.FirstNotNullNotEmpty(x.CodiceFiscale), StringUtils.FirstNotNullNotEmpty(anagr.CODFISC), StringComparison.InvariantCultureIgnoreCase) && string.Equals(StringUtils.FirstNotNullNotEmpty(x.PartitaIva), StringUtils.FirstNotNullNotEmpty(anagr.PIVA), StringComparison.InvariantCultureIgnoreCase));
                }
            }
            if (sogg == null)
            {
                sogg = new Soggetto(uow);
                sogg.Studio = _studio;
                _studio.Soggetti.Add(sogg);
            }
            // Every field below is overwritten from the file on each call, for found and new
            // soggetti alike.
            sogg.Tipo = tipo;
            sogg.SOldId = anagr.ID;
            sogg.Denominazione = anagr.DESCR.SizedValue(300);
            sogg.Titolo = anagr.TITOLO.SizedValue(30);
            sogg.CodiceFiscale = anagr.CODFISC.SizedValue(16);
            sogg.PartitaIva = anagr.PIVA.SizedValue(11);
            sogg.Presso = anagr.SPEDDESC.SizedValue(50);
            sogg.Note = anagr.NOTE.SizedValue(-1);
            // contatti anagrafica
            ImportUtils.AddContatto(uow, sogg, anagr.TEL1, TipoContatto.Telefono);
            ImportUtils.AddContatto(uow, sogg, anagr.TEL2, TipoContatto.Telefono);
            ImportUtils.AddContatto(uow, sogg, anagr.TEL3, TipoContatto.Telefono);
            ImportUtils.AddContatto(uow, sogg, anagr.FAX, TipoContatto.Fax);
            ImportUtils.AddContatto(uow, sogg, anagr.EMAIL, TipoContatto.Email);
            ImportUtils.AddContatto(uow, sogg, anagr.PEC, TipoContatto.EmailPec);
            sogg.Indirizzo.Via = anagr.INDIRIZZO.SizedValue(200);
            sogg.Indirizzo.Cap = anagr.CAP.SizedValue(10);
            sogg.Indirizzo.SiglaProvincia = anagr.PROV.SizedValue(2);
            sogg.Indirizzo.Nazione = anagr.NAZIONE.SizedValue(30);
            sogg.Indirizzo.Comune = anagr.CITTA.SizedValue(200);
            // The correspondence address is set only when street, CAP, city and province are all
            // present; the flag is not reset when they are missing.
            if (!StringUtils.AnyNullOrEmpty(new[] { anagr.SPEDINDIRIZZO, anagr.SPEDCAP, anagr.SPEDCITTA, anagr.SPEDPROV }))
            {
                sogg.UsaIndirizzoCorrispondenza = true;
                sogg.IndirizzoCorrispondenza.Via = anagr.SPEDINDIRIZZO.SizedValue(200);
                sogg.IndirizzoCorrispondenza.Cap = anagr.SPEDCAP.SizedValue(10);
                sogg.IndirizzoCorrispondenza.Comune = anagr.SPEDCITTA.SizedValue(200);
                sogg.IndirizzoCorrispondenza.SiglaProvincia = anagr.SPEDPROV.SizedValue(2);
                sogg.IndirizzoCorrispondenza.Nazione = anagr.SPEDNAZIONE.SizedValue(30);
            }
            // Web access is enabled only when both login and password are present; otherwise all
            // three fields are cleared.
            if (!StringUtils.AnyNullOrEmpty(new[] { anagr.PUBBLWEB_LOGIN, anagr.PUBBLWEB_PASSWORD }))
            {
                sogg.WebEnabled = true;
                sogg.WebUsername = anagr.PUBBLWEB_LOGIN.SizedValue(300);
                sogg.WebPassword = anagr.PUBBLWEB_PASSWORD.SizedValue(50);
            }
            else
            {
                sogg.WebEnabled = false;
                sogg.WebUsername = null;
                sogg.WebPassword = null;
            }
            if (anagraficheMultiple != null && anagraficheMultiple.Length > 0)
            {
                foreach (var altraAnagrafica in anagraficheMultiple)
                {
                    // The nested call passes no members, so the recursion goes only one level
                    // deep.
                    var altroSog = GetSoggetto(altraAnagrafica.ANAGRID);
                    // A link is added once per destination, so calling again for the same group
                    // adds none.
                    if (!sogg.SoggettiCollegati.Any(x => x.Destinazione == altroSog))
                    {
                        var col = new SoggettoCollegato(uow);
                        col.Origine = sogg;
                        col.Destinazione = altroSog;
                        col.SoggettoReale = true;
                        sogg.SoggettiCollegati.Add(col);
                    }
                }
            }
            return sogg;
        }

        /// <summary>
        /// Converts floor text to a number: blank or "T" gives 0, "I" gives -1, a number such as
        /// "3" gives 3, and anything else 0. TryParse here uses the current culture.
        /// </summary>
        decimal GetPianoUnita(string pianoL)
        {
            if (string.IsNullOrWhiteSpace(pianoL) || pianoL.Equals("T", StringComparison.InvariantCultureIgnoreCase))
            {
                return 0;
            }
            if (pianoL.Equals("I", StringComparison.InvariantCultureIgnoreCase))
            {
                return -1;
            }
            decimal val;
            if (decimal.TryParse(pianoL, out val))
            {
                return val;
            }
            return 0;
        }
        
        /// <summary>
        /// Maps a file unit-type ID to a ClassificazioneUnita by its TIPO text, creating one when
        /// no classification has that Tipologia; returns null when the type is missing or its text
        /// is blank.
        /// </summary>
        ClassificazioneUnita GetClassificazioneUnita(string id)
        {
            var tipo = _root.DomuStudio.TUnita_Tipi.FirstOrDefault(x => x.ID == id);
            if (tipo != null && !string.IsNullOrWhiteSpace(tipo.TIPO))
            {
                // Matched ignoring case, so "box" and "BOX" share one classification.
                var ex = _classificazioni.FirstOrDefault(x => string.Equals(x.Tipologia, tipo.TIPO, StringComparison.InvariantCultureIgnoreCase));
                if (ex == null)
                {
                    ex = new ClassificazioneUnita(uow);
                    ex.Tipologia = tipo.TIPO;
                    ex.Pertinenza = false;
                    // New classifications are created as non-pertinenza with the studi di settore
                    // mapping "Abitazione/Ufficio".
                    ex.MappaturaStudiSettore = "Abitazione/Ufficio";
                    _classificazioni.Add(ex);
                }
                return ex;
            }
            return null;

        }

        /// <summary>
        /// Finds a unit of the corpo by the file's unit ID or creates one, then refreshes code,
        /// description, subalterno, classification and floor from the file.
        /// </summary>
        UnitaImmobiliare GetUnita(RootDomuStudioT_Condomini_GeneraleT_CondominiT_Palazzine palazzina, RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_Gruppi gruppo, Corpo corpo, RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_Unita unita)
        {
            var uI = corpo.UnitaImmobiliari.SingleOrDefault(x => x.OldId == unita.ID);
            // A custom description wins; otherwise the code joins group code, subalterno and
            // extension, e.g. "A", "12" and "b" give "A12b".
            var codEs = !string.IsNullOrWhiteSpace(unita.DESC_CUSTOM) ? unita.DESC_CUSTOM : String.Format("{0}{1}{2}", gruppo.CODICE, unita.SUBALTERNO, unita.EST_SUB).SafeTrim();
            if (uI == null)
            {
                Step("\tcreazione UNITA' {0}", codEs);
                uI = new UnitaImmobiliare(uow);
                uI.OldId = unita.ID;
                uI.Corpo = corpo;
                uI.Condominio = _condominio;
                corpo.UnitaImmobiliari.Add(uI);
            }
            else
            {
                Step("\tutilizzo UNITA' esistente {0}", uI.Codice);
            }
            // These fields are overwritten for existing units too, so manual edits to them are
            // lost on a rerun.
            uI.Codice = codEs.SizedValue(20);
            uI.Descrizione = unita.DATI_CATASTALI.SizedValue(250);
            uI.Subalterno = unita.SUBALTERNO.SizedValue(100);
            uI.Classificazione = GetClassificazioneUnita(unita.TIPOID);
            uI.Piano = GetPianoUnita(unita.PIANO);
            return uI;
        }

        /// <summary>
        /// Finds the corpo for a unit group by the group's ID across the whole condominio, or
        /// creates it; an existing corpo is returned without changes.
        /// </summary>
        Corpo GetCorpo(RootDomuStudioT_Condomini_GeneraleT_CondominiT_Palazzine palazzina, RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_Gruppi gruppo, int ordPalazzina)
        {
            var corpo = _condominio.Corpi.SingleOrDefault(x => x.OldId == gruppo.ID);
            if (corpo == null)
            {
                // Without a group description the palazzina description and group code are joined,
                // e.g. "Scala A - 01".
                string descr = String.IsNullOrWhiteSpace(gruppo.DESCR) ? String.Format("{0} - {1}", palazzina.DESCR, gruppo.CODICE) : gruppo.DESCR;
                Step("Creazione CORPO {0}", descr);
                corpo = new Corpo(uow);
                corpo.OldId = gruppo.ID;
                corpo.Condominio = _condominio;
                corpo.Codice = gruppo.CODICE;
                corpo.Descrizione = descr;
                corpo.Gruppo = palazzina.DESCR;
                corpo.OrdinamentoGruppo = ordPalazzina;
                // A new corpo goes after the highest Ordinamento in the condominio, or gets 1 when
                // there is none.
                corpo.Ordinamento = _condominio.Corpi.MaxOrDefault(x => x.Ordinamento, 0) + 1;
                _condominio.Corpi.Add(corpo);
            }
            else
            {
                Step("Utilizzo CORPO esistente {0}", corpo.Descrizione);
            }
            return corpo;
        }

        /// <summary>
        /// Finds the condominio's gestione by the file item's ID, or creates an ordinary one; an
        /// existing gestione keeps its dates and descriptions.
        /// </summary>
        Gestione GetGestione(RootDomuStudioT_Condomini_GeneraleT_Condomini item)
        {
            var gestione = _condominio.Gestioni.SingleOrDefault(x => x.OldId == item.ID);
            if (gestione == null)
            {
                Step("Crezione GESTIONE");
                gestione = new Gestione(uow);
                gestione.OldId = item.ID;
                gestione.Condominio = _condominio;
                gestione.Tipo = TipoGestione.Ordinaria;
                gestione.Descrizione = item.DESCRIZIONE;
                gestione.DescrizioneBreve = item.DESCRIZIONE;
                // Start and end come from the file's day counts through ImportUtils.GetDataGiorni;
                // Inizio is later the fallback of GetDataPerGestione.
                gestione.Inizio = ImportUtils.GetDataGiorni(item.DATAAPERTURA);
                gestione.Fine = ImportUtils.GetDataGiorni(item.DATACHIUSURA);
                _condominio.Gestioni.Add(gestione);
            }
            else
            {
                Step("Utilizzo GESTIONE esistente");
            }
            return gestione;
        }

        /// <summary>
        /// Always creates a new condominio from the file header and adds it to the studio; no
        /// existing one is searched here.
        /// </summary>
        Condominio GetCondominio(RootDomuStudioT_Condomini_Generale item)
        {
            Step("Crezione CONDOMINIO");
            var cond = new Condominio(uow);
            cond.OldId = item.ID;
            cond.Denominazione = item.INTESTAZIONE;
            cond.Indirizzo.Via = item.INDIRIZZO;
            cond.Indirizzo.Cap = item.CAP;
            cond.Indirizzo.Comune = item.CITTA;
            cond.Indirizzo.SiglaProvincia = item.PROV;
            cond.CodiceFiscale = item.CODFISC;
            cond.Studio = _studio;
            _studio.Condomini.Add(cond);
            return (cond);
        }

        #endregion Public Methods

    }
}
