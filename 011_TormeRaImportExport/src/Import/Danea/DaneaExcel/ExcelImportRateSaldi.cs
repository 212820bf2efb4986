/*
 * Imports each holder's opening balance and ordinary instalment amounts from a worksheet into a
 * budget's holder statements. Execute walks the rows and matches each one to a statement through
 * GetProspetto. It can replace the balance through SetSaldo. It can also clear the ordinary
 * instalments and spread the previous balance over them as adjustments in SuddividiSaldo. Each
 * instalment amount is then set so that amount plus adjustment equals the sheet value. The config
 * and budget are kept in fields for the length of a call. Failures are reported through LogUI and
 * not rethrown, and nothing here commits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Extensions;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using OfficeOpenXml;
using System.IO;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Utils;
using TormeRa.CoreUI.Logging;
using TormeRa.Utils.ProgressManager;
using TormeRa.Common.Interfaces;
using DevExpress.Xpo;
using TormeRa.Common;

namespace TormeRa.ImportExport.Import.Danea.DaneaExcel
{
    public class ExcelImportRateSaldi : ProgressManager
    {
        /// <summary>
        /// Set at the start of each Execute and read by the helper methods.
        /// </summary>
        Preventivo _preventivo;
        ConfigImportRateSaldi _cfg;

        public ExcelImportRateSaldi(IProgressReporter progress) : base(progress)
        {

        }

        public void Execute(ConfigImportRateSaldi config, Preventivo preventivo)
        {
            _cfg = config;
            _preventivo = preventivo;
            try
            {
                // The package opens a copy in a temp file, overwritten on every run, so
                // config.File itself is never opened by ExcelPackage.
                string exportFile = FileUtils.GetFullPathTempFile("import.xlsx");
                File.Copy(config.File, exportFile, true);

                using (var excelPackage = new ExcelPackage(new FileInfo(exportFile)))
                {
                    ExcelWorksheet excelWorkSheet = excelPackage.Workbook.Worksheets[1];
                    // Dimension is null for an empty sheet, which then imports nothing.
                    if (excelWorkSheet.Dimension != null)
                    {
                        // Reads up to the last used row; a row matching no statement is only
                        // logged.
                        for (int nRiga = _cfg.PrimaRigaProspetti; nRiga <= excelWorkSheet.Dimension.End.Row; nRiga++)
                        {
                            var soggetto = excelWorkSheet.Cells[nRiga, _cfg.ColonnaSoggetto].GetValue<string>().SafeTrim();
                            var codiceUnita = excelWorkSheet.Cells[nRiga, _cfg.ColonnaCodiceUnita].GetValue<string>().SafeTrim();
                            Step("Elaborazione riga {0} {1}", soggetto, codiceUnita);
                            var prospetto = GetProspetto(soggetto, codiceUnita);
                            if (prospetto != null)
                            {
                                if (_cfg.ImportaSaldi)
                                {
                                    // Removes every existing balance entry from the statement
                                    // before the new value is applied.
                                    while (prospetto.Saldi.Count > 0)
                                    {
                                        prospetto.Saldi.Remove(prospetto.Saldi[0]);
                                    }

                                    // An empty cell counts as 0.
                                    decimal saldo = excelWorkSheet.Cells[nRiga, _cfg.ColonnaSaldo].GetValue<decimal?>() ?? 0;
                                    if (_cfg.InvertiSaldo)
                                    {
                                        saldo *= -1;
                                    }
                                    SetSaldo(prospetto.Intestatario, saldo);

                                    // Runs after SetSaldo, so it sees the balance just written.
                                    prospetto.Intestatario.CompilaSaldiPreventivo(prospetto);
                                }

                                if (_cfg.ImportaRate)
                                {

                                    // Clears amount, adjustment and rounding of every ordinary
                                    // instalment so redistribution starts from zero.
                                    foreach (var r in GetRateTipo((prospetto), TipoRata.Ordinaria))
                                    {
                                        r.Conguaglio = 0;
                                        r.Arrotondamento = 0;
                                        r.ImportoRata = 0;
                                    }

                                    SuddividiSaldo(prospetto);

                                    var rateItems = GetRateTipo(prospetto, TipoRata.Ordinaria);
                                    // Example: columns 7 to 9 give nRata 1 to 3, reading columns
                                    // 7, 8 and 9.
                                    for (int nRata = 1; nRata <= (_cfg.ColonnaUltimaRata - _cfg.ColonnaPrimaRata + 1); nRata++)
                                    {
                                        var valoreColonna =  excelWorkSheet.Cells[nRiga, _cfg.ColonnaPrimaRata+ nRata -1].GetValue<decimal?>() ?? 0m;

                                        var rata = rateItems.FirstOrDefault(x=>x.NumeroRata == nRata);
                                        // Sheet columns with no instalment of that number are
                                        // ignored.
                                        if (rata != null)
                                        {
                                            // Subtracts the adjustment so amount plus adjustment
                                            // equals the sheet value; sheet 300 with adjustment
                                            // -50 gives ImportoRata 350.
                                            rata.ImportoRata = valoreColonna - rata.Conguaglio;
                                        }
                                    }
                                }

                            }
                            else
                            {
                                Step("\tprospetto non individuato");
                            }
                            
                        }
                    }
                }
            }catch(Exception e)
            {
                // The exception is reported and swallowed; rows handled before it stay modified in
                // memory.
                LogUI.ReportException(e, "Importazione Rate/Saldi", true, true);
            }
        }

        /// <summary>
        /// Returns a new list, so callers can change the instalments while iterating.
        /// </summary>
        List<ProspettoRata> GetRateTipo(ProspettoIntestatario prospetto, TipoRata tipo)
        {
            return prospetto.Rate.Where(x => x.TipoRata == tipo).ToList();
        }

        /// <summary>
        /// Spreads SaldoGestionePrecedente over the ordinary instalments as Conguaglio. It uses the
        /// instalment parameters flagged for the balance's sign and the budget's chosen method. Any
        /// rounding remainder goes to the lowest-numbered flagged instalment. A zero balance leaves
        /// the adjustments as they are.
        /// </summary>
        void SuddividiSaldo(ProspettoIntestatario prospetto)
        {
            if(prospetto.SaldoGestionePrecedente == 0)
            {
                return;
            }
            decimal perc;
            int div = 0;
            
            // div counts the flagged parameters and perc sums their percentages, both 0 when none
            // are flagged.
            if(prospetto.SaldoGestionePrecedente > 0)
            {
                var pRate = _preventivo.Parametri.ParametriRate.Where(p => p.SaldoPositivo == true).ToList();
                div = pRate.Count;
                perc = pRate.Count > 0 ? pRate.Sum(x => x.PercentualeSuddivisione) : 0;
            }
            else
            {
                var pRate = _preventivo.Parametri.ParametriRate.Where(p => p.SaldoNegativo == true).ToList();
                div = pRate.Count;
                perc = pRate.Count > 0 ? pRate.Sum(x => x.PercentualeSuddivisione) : 0;
            }


            // Example: a balance of 100 over 3 flagged instalments with Arrotondamento 2 gives
            // 33.33 each.
            decimal importoRataDefault = div == 0 ? 0 : Math.Round(prospetto.SaldoGestionePrecedente / div, _preventivo.Parametri.Arrotondamento);
            // Only the Scalare branch lowers this; elsewhere it stays equal to the full balance.
            decimal importoResiduo = prospetto.SaldoGestionePrecedente;


            foreach (var param in _preventivo.Parametri.ParametriRate)
            {
                var rata = GetRateTipo(prospetto, TipoRata.Ordinaria).FirstOrDefault(x => x.NumeroRata == param.NumeroRata);
                // Parameters with no matching ordinary instalment are skipped.
                if (rata == null) continue;

                if (prospetto.SaldoGestionePrecedente > 0 && param.SaldoPositivo)
                {
                    switch (_preventivo.Parametri.UtilizzoSaldoPositivo)
                    {
                        case UtilizzoSaldoPositivo.PartiUguali:
                            rata.Conguaglio = (importoRataDefault).Round(2, MidpointRounding.AwayFromZero);
                            break;
                        case UtilizzoSaldoPositivo.QuotaRata:
                            if (perc != 0)
                            {
                                // Share by percentage: a balance of 100 with percentages 30 and 70
                                // (perc 100) gives 30 and 70.
                                rata.Conguaglio = Math.Round(importoResiduo / perc * param.PercentualeSuddivisione, _preventivo.Parametri.Arrotondamento).Round(2, MidpointRounding.AwayFromZero);
                            }
                            break;
                    }
                }
                
                if (prospetto.SaldoGestionePrecedente < 0 && param.SaldoNegativo)
                {
                    switch (_preventivo.Parametri.UtilizzoSaldoNegativo)
                    {
                        case UtilizzoSaldoNegativo.PartiUguali:
                            rata.Conguaglio = (importoRataDefault).Round(2, MidpointRounding.AwayFromZero);
                            break;
                        case UtilizzoSaldoNegativo.Scalare:
                            // Uses up a negative balance against instalment amounts in parameter
                            // order. For example, -250 against amounts 100 and 200 gives -100
                            // (leaving -150) and then -150.
                            if(importoResiduo < 0 && rata.ImportoRata > 0)
                            {
                                if ((rata.ImportoRata + importoResiduo) < 0)
                                {
                                    rata.Conguaglio = -rata.ImportoRata.Round(2, MidpointRounding.AwayFromZero);
                                    importoResiduo += rata.ImportoRata;
                                }
                                else
                                {
                                    rata.Conguaglio = importoResiduo.Round(2, MidpointRounding.AwayFromZero);
                                    importoResiduo = 0;
                                }
                            }
                            break;
                        case UtilizzoSaldoNegativo.QuotaRata:
                            if(perc != 0)
                            {
                                rata.Conguaglio = Math.Round(prospetto.SaldoGestionePrecedente / perc * param.PercentualeSuddivisione, _preventivo.Parametri.Arrotondamento).Round(2, MidpointRounding.AwayFromZero);
                            }
                           break;
                    }
                }
            }

            // Example: 100 split as 33.33 three times sums to 99.99, so 0.01 is added to the first
            // flagged instalment, making 33.34.
            var diff = prospetto.SaldoGestionePrecedente - GetRateTipo(prospetto, TipoRata.Ordinaria).Sum(x => x.Conguaglio);
            if (diff != 0)
            {
                ParametriRata pRataDest = null;
                if (prospetto.SaldoGestionePrecedente < 0)
                {
                    pRataDest = _preventivo.Parametri.ParametriRate.Where(p => p.SaldoNegativo == true).OrderBy(p=>p.NumeroRata).FirstOrDefault();
                }else
                {
                    pRataDest = _preventivo.Parametri.ParametriRate.Where(p => p.SaldoPositivo == true).OrderBy(p => p.NumeroRata).FirstOrDefault();
                }
                
                // With no flagged parameter or no matching instalment, the remainder is left
                // unassigned.
                if (pRataDest != null)
                {
                    var rata = GetRateTipo(prospetto, TipoRata.Ordinaria).FirstOrDefault(p => p.NumeroRata == pRataDest.NumeroRata);
                    if (rata != null)
                    {
                        rata.Conguaglio += diff.Round(2, MidpointRounding.AwayFromZero);
                    }
                }
            }

        }
        /// <summary>
        /// Matches the trimmed subject name ignoring case under the current culture, and the
        /// trimmed unit code exactly. SingleOrDefault throws when several statements match, and
        /// Execute's catch then ends the import.
        /// </summary>
        ProspettoIntestatario GetProspetto(string soggetto, string codiceUnita)
        {
            return _preventivo.ProspettiIntestatari.SingleOrDefault(x => x.Intestatario.Soggetto.Denominazione.SafeTrim().Equals(soggetto, StringComparison.CurrentCultureIgnoreCase) &&
                x.Intestatario.UnitaImmobiliare.Codice.SafeTrim().Equals(codiceUnita, StringComparison.InvariantCulture));
        }

        /// <summary>
        /// Writes the value into the holder's single previous-management balance, creating it when
        /// there is none. Holders with several balances, any transfer in either direction, or a
        /// balance tied to a management or of another type are left unchanged.
        /// </summary>
        void SetSaldo(IntestatarioUnitaImmobiliare intestatario, decimal value)
        {
            if (intestatario.SaldiGestioniPrecedenti.Count > 1 ||
                intestatario.TrasferimentiSaldoDaAltri.Count > 0 ||
                intestatario.TrasferimentiSaldoVersoAltri.Count > 0 || intestatario.SaldiGestioniPrecedenti.Any(x => x.Gestione != null || x.TipoSaldo != Gestione.GetTipoSaldo(intestatario.Gestione.Tipo)))
            {
                return;
            }

            var saldo = intestatario.SaldiGestioniPrecedenti.FirstOrDefault();
            if (saldo == null)
            {
                // The new balance is created in the holder's own session and typed for the
                // holder's management kind.
                saldo = new SaldoGestione(intestatario.Session)
                {
                    Intestatario = intestatario,
                    TipoSaldo = Gestione.GetTipoSaldo(intestatario.Gestione.Tipo)
                };
                intestatario.SaldiGestioniPrecedenti.Add(saldo);
            }

            saldo.Importo = value;
        }
    }
}
