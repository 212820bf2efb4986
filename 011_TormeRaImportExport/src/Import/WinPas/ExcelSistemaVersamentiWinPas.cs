/*
 * Reads a three-sheet Excel workbook from WinPas and uses it to rebuild the splits of existing
 * Versamento records. The sheet rows are first copied into in-memory lists of instalments,
 * movement headers and movement lines. Then, inside one UnitOfWork, the headers are grouped by
 * building and management period and matched to a Condominio and its Gestione by OldId. Each
 * qualifying movement's lines are mapped to Intestatari and grouped by Soggetto. A Versamento with
 * the same condominium, date, subject and total gets new Rata or Acconto Ripartizioni built from
 * those lines, and all changes are committed once at the end.
 */
using TormeRa.Common.Interfaces;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Utils;
using TormeRa.Utils.ProgressManager;
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Utils;
using DevExpress.Spreadsheet;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Rate;

namespace TormeRa.ImportExport.Import.WinPas
{
    /// <summary>
    /// Progress messages go through the Step method inherited from ProgressManager, which reports
    /// to the IProgressReporter given to the constructor.
    /// </summary>
    public class ExcelSistemaVersamentiWinPas : ProgressManager
    {
        /// <summary>
        /// Ids of versamenti that have already received new splits; a versamento in this list is
        /// never matched again, so two movements with the same date, subject and total map to two
        /// different versamenti. It lives on the instance, so it also carries over between Execute
        /// calls on the same object.
        /// </summary>
        private List<Guid> _versamentiElaborati = new List<Guid>();

        public ExcelSistemaVersamentiWinPas(IProgressReporter progress) : base(progress)
        {
        }


        /// <summary>
        /// Runs in two phases: the workbook is read fully and closed before the UnitOfWork opens. A
        /// missing file only reports an error step and returns without touching the database.
        /// </summary>
        public void Execute(string fileExcel)
        {
            this.Step("Verifica esistenza file...");

            if (!FileUtils.EsisteFile(fileExcel))
            {
                this.Step("File inesistente....ERRORE!");
                return;
            }


            var righe = new List<WinPasRataPreventivo>();
            var testate = new List<WinPasIncassoTestata>();
            var righeMov = new List<WinPasIncassoRiga>();

            this.Step("Caricamento dati...");

            using (var workbook = new Workbook())
            {
                workbook.LoadDocument(fileExcel);

                // The used range of the first sheet bounds the loop below through its RowCount.
                var range = workbook.Worksheets[0].GetUsedRange();

                this.Step("\tcaricamento rate");

                // Row 0 is skipped as a header. Cells are read by fixed column index (columns 2
                // and 3 are not read), so the export must keep this column order. Convert.ToInt32
                // rounds the cell's double to the nearest integer.
                for (var r = 1; r < range.RowCount; r++)
                {
                    var wpr = new WinPasRataPreventivo();
                    wpr.IdImmobile = Convert.ToInt32(range[r, 0].Value.NumericValue);
                    wpr.IdGestione = Convert.ToInt32(range[r, 1].Value.NumericValue);
                    wpr.IdRata = Convert.ToInt32(range[r, 4].Value.NumericValue);
                    wpr.Anticipata = range[r, 5].Value.TextValue;
                    wpr.Scadenza = range[r, 6].Value.DateTimeValue;

                    // Reports progress every 1000 rows, for example at rows 1000 and 2000, but not
                    // at the last row.
                    if (r % 1000 == 0) this.Step("\tcaricate {0} righe...", r);

                    righe.Add(wpr);
                }

                // The second sheet holds one row per movement header, keyed by building,
                // registration date and movement id.
                range = workbook.Worksheets[1].GetUsedRange();

                this.Step("\tcaricamento testate movimenti");

                for (var r = 1; r < range.RowCount; r++)
                {
                    var wpm = new WinPasIncassoTestata();
                    wpm.IdImmobile = Convert.ToInt32(range[r, 0].Value.NumericValue);
                    wpm.DataRegistrazione = range[r, 1].Value.DateTimeValue;
                    wpm.IdMovimento = Convert.ToInt32(range[r, 2].Value.NumericValue);
                    wpm.IdGestione = Convert.ToInt32(range[r, 4].Value.NumericValue);

                    if (r % 1000 == 0) this.Step("\tcaricate {0} righe...", r);

                    testate.Add(wpm);
                }

                // The third sheet holds the movement lines; their Dare and Avere are later netted
                // as Avere minus Dare.
                range = workbook.Worksheets[2].GetUsedRange();

                this.Step("\tcaricamento righe movimenti");

                for (var r = 1; r < range.RowCount; r++)
                {
                    var wpm = new WinPasIncassoRiga();
                    wpm.IdImmobile = Convert.ToInt32(range[r, 0].Value.NumericValue);
                    wpm.DataRegistrazione = range[r, 1].Value.DateTimeValue;
                    wpm.IdMovimento = Convert.ToInt32(range[r, 2].Value.NumericValue);
                    wpm.IdMovimentoRiga = Convert.ToInt32(range[r, 3].Value.NumericValue);
                    wpm.Tipo = range[r, 4].Value.TextValue;
                    wpm.IdUnitaImmobiliare = Convert.ToInt32(range[r, 6].Value.NumericValue);
                    wpm.IdDatiUnitaImmobiliare = Convert.ToInt32(range[r, 7].Value.NumericValue);
                    wpm.TipoUi = range[r, 8].Value.TextValue;
                    wpm.Dare = Convert.ToDecimal(range[r, 9].Value.NumericValue);
                    wpm.Avere = Convert.ToDecimal(range[r, 10].Value.NumericValue);
                    wpm.IdRata = Convert.ToInt32(range[r, 11].Value.NumericValue);

                    if (r % 1000 == 0) this.Step("\tcaricate {0} righe...", r);

                    righeMov.Add(wpm);
                }
            }

            this.Step("Aggiornamento versamenti...");

            // Everything queried or created below stays in this unit of work and is saved only by
            // the CommitChanges at the end.
            using (var uow = new UnitOfWork())
            {
                // ragruppamenti per condominio
                foreach (var rds in testate.OrderBy(x => x.IdImmobile).ThenBy(x => x.IdGestione).GroupBy(x => new { x.IdImmobile, x.IdGestione }).Select(xG => xG).ToList())
                {
                    // condominio cercato
                    var condomini = uow.Query<Condominio>().Where(x => x.OldId == rds.Key.IdImmobile).ToList();

                    // A group is processed only when exactly one Condominio has its OldId; zero or
                    // several matches skip the whole group without a message.
                    if (condomini.Count == 1)
                    {
                        var condominio = condomini.First();

                        var gest = condominio.Gestioni.FirstOrDefault(x => x.OldId == rds.Key.IdGestione);

                        // A group whose Gestione OldId is not found in the condominium is skipped
                        // the same way.
                        if (gest != null)
                        {
                            this.Step("{0} -> {1}", condominio.Denominazione, gest.Descrizione);

                            // ripartizioni rate
                            var rateWp = righe.Where(x => x.IdImmobile == rds.Key.IdImmobile && x.IdGestione == rds.Key.IdGestione).ToList();

                            // movimenti 
                            var testateIncasso = rds.ToList();

                            // righe movimenti
                            var righeIncasso = righeMov.Where(x => x.IdImmobile == rds.Key.IdImmobile).ToList();

                            // carica testata incasso
                            foreach (var mov in testateIncasso.OrderBy(x => x.DataRegistrazione))
                            {
                                // The lines were selected by building only, so matching both the
                                // registration date and the movement id is what ties them to this
                                // header.
                                var movRighe = righeIncasso.Where(x => x.DataRegistrazione == mov.DataRegistrazione && x.IdMovimento == mov.IdMovimento).ToList();

                                // Skips a movement unless its lines include at least one of type B
                                // and at least one of type U; lines of types B and C only, for
                                // example, are skipped.
                                if (movRighe.All(x => x.Tipo != "B") || movRighe.All(x => x.Tipo != "U"))
                                {
                                    continue;
                                }

                                // Lines are grouped per unit and occupant key so the Intestatario
                                // lookup runs once per group.
                                var righeMovimenti = movRighe
                                    .GroupBy(x => new { x.IdUnitaImmobiliare, x.IdDatiUnitaImmobiliare, x.TipoUi })
                                    .Select(xG => xG).ToList();


                                var ripMovimenti = new List<WinPasRipartizioneVersamento>();

                                foreach (var vw in righeMovimenti)
                                {
                                    // An Intestatario must match on OldId, its unit's OldId and
                                    // SOldId. Lines whose group finds none are dropped and do not
                                    // count toward the subject's total.
                                    var ui = gest.Intestatari.FirstOrDefault(x => x.OldId == vw.Key.IdDatiUnitaImmobiliare && x.UnitaImmobiliare.OldId == vw.Key.IdUnitaImmobiliare && x.SOldId == vw.Key.TipoUi);

                                    if (ui != null)
                                    {
                                        foreach (var zz in vw.ToList())
                                        {
                                            var aaa = new WinPasRipartizioneVersamento();
                                            aaa.Intestatario = ui;
                                            aaa.IdRata = zz.IdRata;
                                            // Net amount of the line: Avere 150 and Dare 0 give
                                            // 150; Avere 0 and Dare 20 give -20.
                                            aaa.Importo = zz.Avere - zz.Dare;

                                            ripMovimenti.Add(aaa);
                                        }
                                    }
                                }

                                // ragruppata per soggetti
                                foreach (var rsg in ripMovimenti.GroupBy(x => x.Intestatario.Soggetto).Select(xG => xG).ToList())
                                {
                                    // ripartizione versamento
                                    var totVersamento = rsg.Sum(x => x.Importo);

                                    // versamento trovato? (per confronto importo, data e soggetto)
                                    var versamento = uow.Query<Versamento>()
                                        .Where(v => v.Condominio.Id == condominio.Id && v.Data == mov.DataRegistrazione && v.Soggetto.Id == rsg.Key.Id && v.ImportoComplessivo == totVersamento).ToList()
                                        .FirstOrDefault(x => !_versamentiElaborati.Contains(x.Id));

                                    if (versamento != null)
                                    {
                                        // The current Ripartizioni are passed to RimuoviRelazione
                                        // before the new splits are built, so the lines below
                                        // determine this versamento's split.
                                        versamento.RimuoviRelazione(versamento.Ripartizioni);

                                        foreach (var riga in rsg.ToList())
                                        {
                                            // rata trovata corrispondente
                                            var rataWp = rateWp.FirstOrDefault(x => x.IdRata == riga.IdRata);

                                            // The WinPas instalment is found by IdRata, but the
                                            // Intestatario's own instalment is chosen by equal due
                                            // date rather than by id; the first one with that date
                                            // is used.
                                            var rata = rataWp != null ? riga.Intestatario.Rate.FirstOrDefault(x => x.DataScadenza == rataWp.Scadenza) : null;

                                            if (rataWp == null || rata == null)
                                            {
                                                // versamento di acconto assimilato a somma residua delle rate di spese
                                                var rpv = versamento.Ripartizioni.FirstOrDefault(x => x.Intestatario == riga.Intestatario && x.TipoVersamento == TipoVersamento.Acconto);

                                                // Unmatched lines of one Intestatario go into a
                                                // single Acconto split: an Acconto entry already on
                                                // the versamento is reused, otherwise a new one is
                                                // created, and the line amount is added to it.
                                                if (rpv == null)
                                                {
                                                    rpv = new RipartizioneVersamento(uow)
                                                    {
                                                        Versamento = versamento,
                                                        TipoVersamento = TipoVersamento.Acconto,
                                                        Intestatario = riga.Intestatario
                                                    };
                                                }

                                                rpv.Importo += riga.Importo;
                                            }
                                            else
                                            {
                                                // versamento associato a rata di spese
                                                var rpv = new RipartizioneVersamento(uow)
                                                {
                                                    Versamento = versamento,
                                                    TipoVersamento = TipoVersamento.Rata,
                                                    Importo = riga.Importo,
                                                    Rata = rata,
                                                    Intestatario = riga.Intestatario
                                                };
                                            }
                                        }

                                        // Recorded only after a match, so a versamento that was
                                        // not matched stays available for later movements.
                                        this._versamentiElaborati.Add(versamento.Id);
                                    }
                                }
                            }
                        }
                    }
                }

                this.Step("Conferma operazioni");

                // Saves every split created during the loop in one commit; if an exception occurs
                // earlier, this line is not reached.
                uow.CommitChanges();
            }
        }
    }
}
