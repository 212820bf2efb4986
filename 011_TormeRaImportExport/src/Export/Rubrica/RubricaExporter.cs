/*
 * Builds an Excel address book of the people tied to the condomini of the studios the user picks,
 * and saves it to the export folder. Execute first collects one EsportazioneCondominio per active
 * condominio, filling its Anagrafiche with holders and their linked subjects. It then writes a
 * header row and one row per collected person into a single RUBRICA sheet. Progress goes through
 * Step, and the collected messages are shown at the end by MostraSegnalazioni. The column set
 * depends on the current user's rights, so header and data rows test the same condition.
 */
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.ConfigModel;
using TormeRa.CoreUI.Logging;
using TormeRa.Forms.Input;
using TormeRa.Model.Studi;
using TormeRa.Utils;
using DevExpress.Spreadsheet;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TormeRa.ImportExport.Export.Rubrica
{
    public class RubricaExporter : Utils.ProgressManager.ProgressManager
    {
        /// <summary>
        /// Unit of work used for the studio list and the holder queries; a new one is created on
        /// each Execute call.
        /// </summary>
        private UnitOfWork _uow;
        /// <summary>
        /// Opened on the configuration database to read the user's claims; being static, it is
        /// shared by every instance.
        /// </summary>
        static UnitOfWork srcUow;

        public RubricaExporter(Common.Interfaces.IProgressReporter progress) : base(progress)
        {
        }

        public void Execute()
        {
            try
            {
                _uow = new UnitOfWork();
                // Captured once so every condominio is filtered against the same day when closed
                // gestioni are excluded.
                var dataRiferimento = DateTime.Today;

                var studi = SuiteApp.GetQueryStudi(_uow).ToList();
                var lpStudi = new LookupItemMultiPcikerDialog<StudioAmministratori>("Selezione studi", studi);
                // Any result other than OK ends the export before anything is queried or written;
                // the finally block still runs.
                if (lpStudi.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    Step("operazione annullata dall'utente");
                    return;
                }

                // A yes keeps gestioni in any state and with any end date; a no keeps only
                // gestioni not marked Chiusa whose end date is today or later. Initial gestioni
                // are excluded in both cases.
                var includiChiuse= Msg.Confirm("Vuoi anche l'esportazione relativi alle gestioni chiuse?");

                var selectedStudi = lpStudi.GetElementiSelezionati();
                List<EsportazioneCondominio> esportazioniCondomini = new List<EsportazioneCondominio>();
                foreach (var s in selectedStudi)
                {
                    Step("Esportazione {0}", s.Denominazione);
                    // Disabled condomini are skipped and the rest are taken in name order, which
                    // is also the order of their blocks in the sheet.
                    foreach (var c in s.Condomini.Where(c=>!c.Disattivato).OrderBy(c=>c.Denominazione).ToList())
                    {
                        Step("\tesportazione {0}", c.Denominazione);
                        var esportazione = new EsportazioneCondominio();
                        esportazione.Condominio = c;
                        var lista = new List<Model.Gestioni.Intestatari.IntestatarioUnitaImmobiliare>();
                        if (includiChiuse)
                        {
                            lista = _uow.Query<Model.Gestioni.Intestatari.IntestatarioUnitaImmobiliare>().Where(i => i.Gestione.Condominio.Id == c.Id && !i.Gestione.Iniziale).ToList();
                        }
                        else
                        {
                            lista = _uow.Query<Model.Gestioni.Intestatari.IntestatarioUnitaImmobiliare>().Where(i => i.Gestione.Condominio.Id == c.Id && !i.Gestione.Iniziale && i.Gestione.Stato != Model.Gestioni.StatoGestione.Chiusa && i.Gestione.Fine >= dataRiferimento).ToList();
                        }
                        Step("\tcreazione elenco soggetti attivi = " + lista.Count);
                        foreach (var intestatario in lista)
                        {
                            // The role is taken as of today even when the holder belongs to a
                            // closed gestione.
                            var ruolo = intestatario.GetRuoloAl(DateTime.Today);
                            var esp = new EsportazioneAnagrafica(intestatario.Soggetto, intestatario.UnitaImmobiliare, ruolo);
                            // Entries are keyed by subject Id only, so a person who appears for
                            // several units or gestioni is exported once, with the role of the
                            // first holder row met; later occurrences are ignored.
                            if (!esportazione.Anagrafiche.ContainsKey(esp.Soggetto.Id))
                            {
                                esportazione.Anagrafiche.Add(esp.Soggetto.Id, esp);
                            }
                            // Each linked subject is added with the holder's role, unless the same
                            // Id is already present, for instance as a holder in its own right.
                            foreach (var altro in intestatario.Soggetto.SoggettiCollegati)
                            {
                                esp = new EsportazioneAnagrafica(altro.Destinazione, intestatario.UnitaImmobiliare, ruolo);
                                if (!esportazione.Anagrafiche.ContainsKey(esp.Soggetto.Id))
                                {
                                    esportazione.Anagrafiche.Add(esp.Soggetto.Id, esp);
                                }
                            }
                        }
                        // Added even when no holder was found, in which case the condominio
                        // produces no rows.
                        esportazioniCondomini.Add(esportazione);
                    }
                }

                Step("generazione file excel");
                Workbook xls = new Workbook();
                var sheet = xls.Worksheets[0];
                sheet.Name = "RUBRICA";
                // Row 0 holds the headers; colonna is post-incremented on every write, so the
                // fixed headers fill columns 0 to 18.
                int riga = 0, colonna = 0;

                //SCRITTURA INTESTAZIONI
                Step("foglio RUBRICA");
                Step("\tINTESTAZIONI");
                sheet.Cells[riga, colonna++].Value = "STUDIO";
                sheet.Cells[riga, colonna++].Value = "CONDOMINIO";
                sheet.Cells[riga, colonna++].Value = "DENOMINAZIONE";
                sheet.Cells[riga, colonna++].Value = "COGNOME";
                sheet.Cells[riga, colonna++].Value = "NOME";
                sheet.Cells[riga, colonna++].Value = "INDIRIZZO";
                sheet.Cells[riga, colonna++].Value = "LOCALITA";
                sheet.Cells[riga, colonna++].Value = "CAP";
                sheet.Cells[riga, colonna++].Value = "COMUNE";
                sheet.Cells[riga, colonna++].Value = "PR";
                sheet.Cells[riga, colonna++].Value = "NAZIONE";
                sheet.Cells[riga, colonna++].Value = "RUOLO";
                sheet.Cells[riga, colonna++].Value = "TELEFONO";
                sheet.Cells[riga, colonna++].Value = "CELLULARE";
                sheet.Cells[riga, colonna++].Value = "EMAIL";
                sheet.Cells[riga, colonna++].Value = "PEC";
                sheet.Cells[riga, colonna++].Value = "FAX";
                sheet.Cells[riga, colonna++].Value = "SKYPE";
                sheet.Cells[riga, colonna++].Value = "WEB";
                srcUow = SuiteApp.CreateConfigUow();
                // Reads the current user's claims for the Web claim from the configuration
                // database; only the first match is looked at below.
                var claimWeb = srcUow.Query<UtenteClaim>().Where(i => i.Utente.Id == SuiteApp.CurrentUtente.Id && i.ClaimId == Authorization.SuiteClaim.Web.Id).ToList();

                // Super administrators and users whose Web claim is at Amministrazione level get
                // two extra columns, so ALTRO lands in column 21 for them and in column 19
                // otherwise.
                if (SuiteApp.CurrentUtente.SuperAdmin || claimWeb.FirstOrDefault()?.Livello == ClaimLevel.Amministrazione)
                {
                    sheet.Cells[riga, colonna++].Value = "WEB User name";
                    sheet.Cells[riga, colonna++].Value = "WEB Password";
                }
                sheet.Cells[riga, colonna++].Value = "ALTRO";

                //SCRITTURA RIGHE
                Step("\tRIGHE");
                foreach (var cond in esportazioniCondomini)
                {
                    Step("\t " + cond.Condominio.Descrizione);
                    // Within a condominio, people are sorted by denomination, then surname, then
                    // first name.
                    foreach (var anag in cond.Anagrafiche.Values.OrderBy(x => x.Soggetto.Denominazione).ThenBy(x => x.Soggetto.Cognome).ThenBy(x => x.Soggetto.Nome))
                    {
                        colonna = 0;
                        // riga is incremented before writing, so the first data row is 1, right
                        // below the headers, and rows keep counting across condomini without gaps.
                        riga++;
                        // Reports progress every hundredth sheet row, counting the header row as
                        // row 0.
                        if (riga % 100 == 0) Step("\triga {0}", riga);

                        sheet.Cells[riga, colonna++].Value = cond.Condominio.Studio.Denominazione;
                        sheet.Cells[riga, colonna++].Value = cond.Condominio.Denominazione;
                        sheet.Cells[riga, colonna++].Value = anag.Soggetto.Denominazione;
                        sheet.Cells[riga, colonna++].Value = anag.Soggetto.Cognome;
                        sheet.Cells[riga, colonna++].Value = anag.Soggetto.Nome;
                        sheet.Cells[riga, colonna++].Value = anag.Soggetto.Indirizzo.StampeViaCivico;
                        sheet.Cells[riga, colonna++].Value = anag.Soggetto.Indirizzo.Localita;
                        sheet.Cells[riga, colonna++].Value = anag.Soggetto.Indirizzo.Cap;
                        sheet.Cells[riga, colonna++].Value = anag.Soggetto.Indirizzo.Comune;
                        sheet.Cells[riga, colonna++].Value = anag.Soggetto.Indirizzo.SiglaProvincia;
                        sheet.Cells[riga, colonna++].Value = anag.Soggetto.Indirizzo.Nazione;

                        sheet.Cells[riga, colonna++].Value = anag.Ruolo.GetDescrizione();
                        // Each contact type becomes one cell with all matching references joined
                        // by semicolons; an empty result gives an empty string.
                        sheet.Cells[riga, colonna++].Value = string.Join(";", anag.Soggetto.GetRiferimentiPerTipo(TipoContatto.Telefono));
                        sheet.Cells[riga, colonna++].Value = string.Join(";", anag.Soggetto.GetRiferimentiPerTipo(TipoContatto.Cellulare));
                        sheet.Cells[riga, colonna++].Value = string.Join(";", anag.Soggetto.GetRiferimentiPerTipo(TipoContatto.Email));
                        sheet.Cells[riga, colonna++].Value = string.Join(";", anag.Soggetto.GetRiferimentiPerTipo(TipoContatto.EmailPec));
                        sheet.Cells[riga, colonna++].Value = string.Join(";", anag.Soggetto.GetRiferimentiPerTipo(TipoContatto.Fax));
                        sheet.Cells[riga, colonna++].Value = string.Join(";", anag.Soggetto.GetRiferimentiPerTipo(TipoContatto.Skype));
                        sheet.Cells[riga, colonna++].Value = string.Join(";", anag.Soggetto.GetRiferimentiPerTipo(TipoContatto.Web));

                        // Same test as for the headers, so the credential cells line up under the
                        // credential header columns.
                        if (SuiteApp.CurrentUtente.SuperAdmin || claimWeb.FirstOrDefault()?.Livello == ClaimLevel.Amministrazione)
                        {
                            sheet.Cells[riga, colonna++].Value = string.Join(";", anag.Soggetto.WebUsername);
                            sheet.Cells[riga, colonna++].Value = string.Join(";", anag.Soggetto.WebPassword);
                        }
                        sheet.Cells[riga, colonna++].Value = string.Join(";", anag.Soggetto.GetRiferimentiPerTipo(TipoContatto.Altro));
                    }
                }

                // The workbook is saved to a temporary file first and then handed to
                // FileUtils.EsportaFile with the final path.
                string tempFile = FileUtils.GetTempFile("xls");
                // The name embeds the current time as day-month-two-digit-year followed directly
                // by hours, minutes and seconds, with no separator between year and hour.
                string fileEsportazione = Path.Combine(FileUtils.DirectoryExport, string.Format("EXPORT_RUBRICA_del_{0:dd-MM-yyHHmmss}.xls", DateTime.Now));

                Step("esportazione documento in corso");
                xls.SaveDocument(tempFile, DocumentFormat.Xls);
                FileUtils.EsportaFile(tempFile, fileEsportazione);
                Step("esportazione riuscita");
                Step("{0}", fileEsportazione);
            }
            catch (System.Exception ex)
            {
                // Any failure, including one while saving, is reported under this title instead of
                // being rethrown.
                LogUI.ReportException(ex, "ESPORTAZIONE RUBRICA");
            }
            finally
            {
                // Runs on success, on failure and on cancellation alike.
                MostraSegnalazioni();
            }
        }
    }
}
