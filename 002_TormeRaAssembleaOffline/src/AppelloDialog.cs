/*
 * Runs the roll call for a condominium assembly: from the assembly's presences and convocations it
 * builds one RigaAppello per subject, each holding RigaAppelloUnita rows per unit with flags for
 * ordinary, extraordinary and conduzione resolutions. The constructor calls AggiornaMaschera
 * first, which builds Costituzioni and drops grid columns for resolution types absent from the
 * agenda, then CaricaElenco, which fills RigheAppello and reads Costituzioni to grant voting
 * flags. Button and grid handlers edit presence, proxy and flags, then recompute quorum counts
 * through AggiornaConteggiPercostituzioni and re-run VerificaSovrapposizioneUnita, which marks
 * units claimed by several subjects and returns warnings. Conferma closes with OK only after
 * ConvalidaAppello passes and the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using TormeRa.Components;
using TormeRa.Dto.Assemblee;
using TormeRa.Extensions;
using TormeRa.Forms;
using TormeRa.Forms.Input;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Utils;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraLayout;
using TormeRa.Common.Segnalazioni;

namespace TormeRa.AssembleaOffline
{
    /// <summary>
    /// Exposes Presidente, Segretario, Costituzioni and RigheAppello publicly; DialogResult becomes
    /// OK only in bbConferma_Click and Cancel only in bbAnnulla_Click.
    /// </summary>
    public class AppelloDialog : Forms.ObservableForm
    {
        /// <summary>
        /// Assembly being called: source of presences, convocations, agenda rows, the millesimi
        /// table and the subject names offered in the president, secretary and delegate combos.
        /// </summary>
        private readonly Assemblea _assemblea;

        /// <summary>
        /// Read straight from the combo text rather than from a selected item; ConvalidaAppello
        /// rejects blank or whitespace values.
        /// </summary>
        public string Presidente => cmbPresidente.Text;
        public string Segretario => cmbSegretario.Text;

        /// <summary>
        /// First or second convocation: drives the header label, the date used for the quote lookup
        /// in CaricaElenco and the state computed by each CostituzioneAssemblea.AggiornaStato.
        /// </summary>
        private readonly TipoSvolgimento _tipoSvolgimento;

        /// <summary>
        /// One entry per resolution type present on the agenda, built by AggiornaMaschera;
        /// CaricaElenco and the overlap check test membership here to decide whether a type counts
        /// at all, so it must be filled before CaricaElenco runs.
        /// </summary>
        public List<CostituzioneAssemblea> Costituzioni { get; private set; }

        /// <summary>
        /// Roles that get a conduzione vote; AnyRuolo tests a unit's TipoRuolo against this array.
        /// </summary>
        private static readonly RuoloIntestatario[] RuoliDelibereConduzione =
        {
            RuoloIntestatario.Proprietario, RuoloIntestatario.ProprietarioInquilino,
            RuoloIntestatario.Usufruttuario,
            RuoloIntestatario.Usufruttuario,
            RuoloIntestatario.Usufruttuario,
        };

        /// <summary>
        /// Roles that get an ordinary vote; the array holds the same roles as
        /// RuoliDelibereStraordinarie, so both types are granted to the same roles.
        /// </summary>
        private static readonly RuoloIntestatario[] RuoliDelibereOrdinarie =
        {
            RuoloIntestatario.Proprietario, RuoloIntestatario.ProprietarioInquilino,
            RuoloIntestatario.NudoProprietario,
            RuoloIntestatario.Proprietario,
        };

        private static readonly RuoloIntestatario[] RuoliDelibereStraordinarie =
        {
            RuoloIntestatario.Proprietario, RuoloIntestatario.ProprietarioInquilino,
            RuoloIntestatario.NudoProprietario,
            RuoloIntestatario.Proprietario,
        };

        /// <summary>
        /// Every row of the roll call, one per subject; built in CaricaElenco and bound to the grid
        /// either whole or filtered by FiltroUnita.
        /// </summary>
        public List<RigaAppello> RigheAppello { get; private set; }

        /// <summary>
        /// Membership test that returns false for an empty array. Example: TipoRuolo
        /// NudoProprietario is in the ordinary and extraordinary arrays but not in the conduzione
        /// one, so such a unit can get ordinary and extraordinary votes but never a conduzione
        /// vote.
        /// </summary>
        public static bool AnyRuolo(RuoloIntestatario[] ruoli, RuoloIntestatario ruoloCercato)
        {
            return ruoli.Any(x => x == ruoloCercato);
        }

        /// <summary>
        /// Check-mark selection on bgView; the bulk Presenti, Assenti and Delega buttons act on its
        /// checked rows, and every rebind in VisualizzaRigheAppello clears it.
        /// </summary>
        private readonly GridCheckMarksSelection _selection;

        /// <summary>
        /// Order matters: AggiornaMaschera must run before CaricaElenco because CaricaElenco reads
        /// Costituzioni, and the overlap check is deferred to Shown so its warnings appear over a
        /// form that already shows its data.
        /// </summary>
        public AppelloDialog(Assemblea assemblea, TipoSvolgimento tipoSvolgimento)
        {

            _assemblea = assemblea;
            _tipoSvolgimento = tipoSvolgimento;

            InitializeComponent();

            // Combo con filtro sulle unità
            sleFiltroUnita.Properties.DataSource = assemblea.Gestione.Condominio.UnitaImmobiliari;
            // Two-way binding: choosing a unit writes FiltroUnita, whose setter re-filters the
            // grid; OnPropertyChanged pushes the value without waiting for the editor to lose
            // focus.
            sleFiltroUnita.DataBindings.Add("EditValue", this, nameof(FiltroUnita), true,
                DataSourceUpdateMode.OnPropertyChanged);

            icbeStatoVotazione.AddEnumExtension(typeof(DirittoDiVoto));

            // Relazioni per le unità
            icbeTipoRuolo.SmallImages = ImageLists16.RuoloIntestatario;
            icbeTipoRuolo.AddEnumExtension(typeof(RuoloIntestatario), true);

            icbeTipoDelibera.AddEnumExtension(typeof(TipoDelibera));
            // unità sovrapposte

            chkUnitaSovrapposte.PictureChecked = Icons16.Warning;
            icbeUnitaSovrapposte.SmallImages = ImageLists16.UnitaSovrapposteImageList;
            icbeUnitaSovrapposte.AddEnumExtension(typeof(UnitaSovrapposteEnum), true);


            bgView.AddExcelExportMenu();
            bgView.HighlightSelection();
            bgView.DefaultAlternateStyle();
            _selection = new GridCheckMarksSelection(bgView);

            AggiornaMaschera();

            CaricaElenco();

            // Shows the overlap warnings once, when the form first appears, before the user edits
            // anything.
            Shown += (s, e) => { SegnalazioniUtils.ShowSegnalazioni(VerificaSovrapposizioneUnita(), false, this); };
        }


        /// <summary>
        /// Builds RigheAppello in three passes: rows from the recorded presences; then, for each
        /// convoked subject, an absent row if none exists and any convoked units missing from its
        /// row; then, per convoked unit, at least one eligible row receives each agenda resolution
        /// flag. Ends by binding the grid and recomputing the quorum counts.
        /// </summary>
        private void CaricaElenco()
        {
            cmbPresidente.Text = _assemblea.Presidente;
            cmbSegretario.Text = _assemblea.Segretario;

            RigheAppello = new List<RigaAppello>();

            foreach (var p in _assemblea.Presenze)
            {
                // Matches by Soggetto.Id; a presence with no matching convocation leaves
                // CodiceConvocazione null.
                var convocazione = _assemblea.Convocazioni.FirstOrDefault(x => x.Soggetto.Id == p.Soggetto.Id);

                var riga = new RigaAppello
                {
                    CodiceConvocazione = convocazione?.CodiceConvocazione,
                    Soggetto = p.Soggetto,
                    Delegato = p.Delegato,
                    Remoto = p.Remoto,
                };

                riga.UpdateStato(p.Stato);

                foreach (var u in p.Unita)
                {
                    var rigaU = new RigaAppelloUnita(riga)
                    {
                        Unita = u.Unita,
                        DelibereConduzione = u.DelibereConduzione,
                        DelibereOrdinarie = u.DelibereOrdinarie,
                        DelibereStraordinarie = u.DelibereStraordinarie,
                        Millesimi = u.Millesimi,
                        Ruolo = u.Ruolo,
                        TipoRuolo = u.TipoRuolo,
                    };

                    // Saved Delibere flags are copied as stored, while the DirittoVoto flags are
                    // recomputed: a unit needs an eligible role and a matching Costituzione.
                    // Example: a Proprietario unit in an assembly with only ordinary items gets
                    // DirittoVotoOrdinarie true and the other two false.
                    rigaU.DirittoVotoConduzione = AnyRuolo(RuoliDelibereConduzione, rigaU.TipoRuolo) &&
                                                  Costituzioni.Any(x => x.Tipo == TipoDelibera.Conduzione);
                    rigaU.DirittoVotoOrdinarie = AnyRuolo(RuoliDelibereOrdinarie, rigaU.TipoRuolo) &&
                                                 Costituzioni.Any(x => x.Tipo == TipoDelibera.Ordinaria);
                    rigaU.DirittoVotoStraordinarie = AnyRuolo(RuoliDelibereStraordinarie, rigaU.TipoRuolo) &&
                                                     Costituzioni.Any(x => x.Tipo == TipoDelibera.Straordinaria);

                    riga.Unita.Add(rigaU);
                }

                RigheAppello.Add(riga);
            }


            // Fetched once before the loop and filtered per convoked subject below.
            var intestatarios = _assemblea.GetIntestatariConvocati();

            // creo convocati che non erano presenti in lista presenze
            foreach (var convocato in _assemblea.Convocazioni.Where(x => x.Convocato).ToList())
            {
                // Reuses the row built from presences when one exists, so a subject who is both
                // present and convoked appears only once.
                var riga = RigheAppello.FirstOrDefault(x => x.Soggetto.Id == convocato.Soggetto.Id);
                if (riga == null)
                {
                    riga = new RigaAppello();
                    riga.CodiceConvocazione = convocato.CodiceConvocazione;
                    riga.Soggetto = convocato.Soggetto;
                    // Rows created here for convoked subjects start absent.
                    riga.Assente = true;

                    RigheAppello.Add(riga);
                }

                var intestatari = intestatarios.Where(x => x.Soggetto.Id == convocato.Soggetto.Id);
                foreach (var i in intestatari)
                {
                    // Units already on the row from the presences keep their saved values; only
                    // missing units are added.
                    var rigaU = riga.Unita.FirstOrDefault(x => x.Unita != null && x.Unita.Id == i.UnitaImmobiliare.Id);
                    if (rigaU == null)
                    {
                        rigaU = new RigaAppelloUnita(riga);

                        // Quotes are read at the date of the chosen convocation, so first and
                        // second convocation can yield different roles for the same unit.
                        var qd = i.GetQuoteAl(_assemblea.GetDataSvolgimento(_tipoSvolgimento));

                        rigaU.Unita = i.UnitaImmobiliare;
                        rigaU.Ruolo = qd.Ruolo;
                        rigaU.TipoRuolo = qd.TipoRuolo;

                        // Millesimi come from the assembly's own table for that unit.
                        rigaU.Millesimi = _assemblea.Tabella.GetMillesimiUnita(rigaU.Unita);

                        // riga in delega, e in base al ruolo assegno i diritti di voto
                        if (qd.Ruolo > 0)
                        {
                            // When Ruolo is zero or less none of the six flags is assigned and
                            // they keep the values RigaAppelloUnita starts with; otherwise each
                            // Delibere flag needs both the role check and the agenda check, and
                            // the DirittoVoto flags copy them.
                            rigaU.DelibereConduzione = AnyRuolo(RuoliDelibereConduzione, qd.TipoRuolo) &&
                                                       Costituzioni.Any(x => x.Tipo == TipoDelibera.Conduzione);
                            rigaU.DelibereOrdinarie = AnyRuolo(RuoliDelibereOrdinarie, qd.TipoRuolo) &&
                                                      Costituzioni.Any(x => x.Tipo == TipoDelibera.Ordinaria);
                            rigaU.DelibereStraordinarie = AnyRuolo(RuoliDelibereStraordinarie, qd.TipoRuolo) &&
                                                          Costituzioni.Any(x => x.Tipo == TipoDelibera.Straordinaria);

                            rigaU.DirittoVotoConduzione = rigaU.DelibereConduzione;
                            rigaU.DirittoVotoOrdinarie = rigaU.DelibereOrdinarie;
                            rigaU.DirittoVotoStraordinarie = rigaU.DelibereStraordinarie;
                        }

                        riga.Unita.Add(rigaU);
                    }
                }
            }

            // Per convoked unit, gathers its rows across all subjects sorted by subject name; for
            // each agenda type that no row carries, the flag goes to the first row with an
            // eligible role. Example: a unit held by two Proprietario subjects with no saved
            // ordinary flag gets DelibereOrdinarie on the alphabetically first one only.
            foreach (var u in _assemblea.GetUnitaConvocate())
            {
                // Units with no row at all are skipped by the check that follows.
                var l = GetRigheUnita(u).OrderBy(x => x.RigaAppello.Soggetto.Denominazione).ToList();
                if (l.Count <= 0) continue;

                if (Costituzioni.Any(x => x.Tipo == TipoDelibera.Conduzione))
                {
                    if (!l.Any(x => x.DelibereConduzione))
                    {
                        // Null when no row has an eligible role; the type then stays unassigned
                        // for this unit.
                        var first = l.FirstOrDefault(x => AnyRuolo(RuoliDelibereConduzione, x.TipoRuolo));
                        if (first != null)
                        {
                            first.DelibereConduzione = true;
                        }
                    }
                }

                if (Costituzioni.Any(x => x.Tipo == TipoDelibera.Ordinaria))
                {
                    if (!l.Any(x => x.DelibereOrdinarie))
                    {
                        var first = l.FirstOrDefault(x => AnyRuolo(RuoliDelibereOrdinarie, x.TipoRuolo));
                        if (first != null)
                        {
                            first.DelibereOrdinarie = true;
                        }
                    }
                }

                if (Costituzioni.Any(x => x.Tipo == TipoDelibera.Straordinaria))
                {
                    if (!l.Any(x => x.DelibereStraordinarie))
                    {
                        var first = l.FirstOrDefault(x => AnyRuolo(RuoliDelibereStraordinarie, x.TipoRuolo));
                        if (first != null)
                        {
                            first.DelibereStraordinarie = true;
                        }
                    }
                }
            }

            // Binding comes after all three passes so the grid shows the completed rows.
            VisualizzaRigheAppello();

            AggiornaConteggiPercostituzioni();
        }

        /// <summary>
        /// Every RigaAppelloUnita, across all subjects, whose unit Id matches; an empty list when
        /// none does.
        /// </summary>
        private List<RigaAppelloUnita> GetRigheUnita(UnitaImmobiliare ui)
        {
            return RigheAppello.SelectMany(x => x.Unita.Where(u => u.Unita.Id == ui.Id)).ToList();
        }


        /// <summary>
        /// Subjects holding at least one row for the unit; used as the filtered grid source.
        /// </summary>
        private List<RigaAppello> GetRigheAppello(UnitaImmobiliare ui)
        {
            return RigheAppello.Where(x => x.Unita.Any(u => u.Unita.Id == ui.Id)).ToList();
        }

        /// <summary>
        /// The setter stores the value and then rebinds, so setting null restores the full list.
        /// </summary>
        public UnitaImmobiliare FiltroUnita
        {
            get => _filtroUnita;
            set
            {
                SetProperty(ref _filtroUnita, value);
                VisualizzaRigheAppello();
            }
        }

        /// <summary>
        /// Clears the check-mark selection after each rebind so rows checked under the previous
        /// source are not acted on.
        /// </summary>
        private void VisualizzaRigheAppello()
        {
            if (FiltroUnita == null)
            {
                grid.DataSource = RigheAppello;
            }
            else
            {
                grid.DataSource = GetRigheAppello(FiltroUnita);
            }

            _selection.ClearSelection();
        }


        /// <summary>
        /// Builds Costituzioni from the agenda rows and, for each type with no agenda item, removes
        /// its column from both the master bgView and the detail gvUnita, so that type cannot be
        /// viewed or edited. Also fills the subject combos sorted by name and binds
        /// gridCostituzione.
        /// </summary>
        private void AggiornaMaschera()
        {
            Costituzioni = new List<CostituzioneAssemblea>();
            lblTipoSvolgimento.Text = _tipoSvolgimento == TipoSvolgimento.PrimaConvocazione ? "PRIMA CONVOCAZIONE" : "SECONDA CONVOCAZIONE";

            lblTabella.Text = $"Appello assemblea - {_assemblea.Tabella.Descrizione}";

            // With an empty agenda the Any test below finds nothing, so the ordinary columns are
            // removed and Costituzioni stays empty; only the else branch tests all three types.
            if (_assemblea.RigheOrdineDelGiorno.Count == 0)
            {
                lblDelibere.Text = "Delibere oggetto di assemblea :";

                if (_assemblea.RigheOrdineDelGiorno.Any(x => x.TipoDelibera == TipoDelibera.Ordinaria))
                {
                    lblDelibere.Text += " ORDINARIE";
                    Costituzioni.Add(new CostituzioneAssemblea { Tipo = TipoDelibera.Ordinaria });
                }
                else
                {
                    bgView.Columns.Remove(colDelibereOrdinarie);
                    gvUnita.Columns.Remove(colUnitaDelibereOrdinarie);
                }
            }
            else
            {
                lblDelibere.Text = "Delibere oggetto di assemblea :";

                if (_assemblea.RigheOrdineDelGiorno.Any(x => x.TipoDelibera == TipoDelibera.Ordinaria))
                {
                    lblDelibere.Text += " ORDINARIE";
                    Costituzioni.Add(new CostituzioneAssemblea { Tipo = TipoDelibera.Ordinaria });
                }
                else
                {
                    bgView.Columns.Remove(colDelibereOrdinarie);
                    gvUnita.Columns.Remove(colUnitaDelibereOrdinarie);
                }

                if (_assemblea.RigheOrdineDelGiorno.Any(x => x.TipoDelibera == TipoDelibera.Straordinaria))
                {
                    lblDelibere.Text += " STRAORDINARIE";
                    Costituzioni.Add(new CostituzioneAssemblea { Tipo = TipoDelibera.Straordinaria });
                }
                else
                {
                    bgView.Columns.Remove(colDelibereStraordinarie);
                    gvUnita.Columns.Remove(colUnitaDelibereStraordinarie);
                }

                if (_assemblea.RigheOrdineDelGiorno.Any(x => x.TipoDelibera == TipoDelibera.Conduzione))
                {
                    lblDelibere.Text += " CONDUZIONE";
                    Costituzioni.Add(new CostituzioneAssemblea { Tipo = TipoDelibera.Conduzione });
                }
                else
                {
                    bgView.Columns.Remove(colDelibereConduzione);
                    gvUnita.Columns.Remove(colUnitaDelibereConduzione);
                }
            }

            // combo convocato
            foreach (var c in _assemblea.Convocazioni.OrderBy(x => x.Soggetto.Denominazione))
            {
                // The same sorted names feed the delegate editor in the grid and the president and
                // secretary combos.
                cmbDelegati.Items.Add(c.Soggetto.Denominazione);
                cmbSegretario.Properties.Items.Add(c.Soggetto.Denominazione);
                cmbPresidente.Properties.Items.Add(c.Soggetto.Denominazione);
            }

            // Each CostituzioneAssemblea computes its own state from the rows and the convocation
            // type.
            Costituzioni.ForEach(x => { x.AggiornaStato(RigheAppello, _tipoSvolgimento); });

            gridCostituzione.DataSource = Costituzioni;
        }

        /// <summary>
        /// Recomputes every CostituzioneAssemblea from the current RigheAppello; any change to
        /// presence, proxy or flags needs this call for the bottom grid to be current.
        /// </summary>
        private void AggiornaConteggiPercostituzioni()
        {
            Costituzioni.ForEach(x => { x.AggiornaStato(RigheAppello, _tipoSvolgimento); });
        }

        /// <summary>
        /// Bound to gvUnita.RowUpdated: a committed edit of a unit's flags refreshes the counts.
        /// </summary>
        private void AggiornaCostituzioni(object sender, DevExpress.XtraGrid.Views.Base.RowObjectEventArgs e)
        {
            AggiornaVisualizzazione();
        }

        /// <summary>
        /// Refreshes only the focused master row and the quorum grid, not the whole main grid.
        /// </summary>
        private void AggiornaVisualizzazione()
        {
            AggiornaConteggiPercostituzioni();

            bgView.RefreshRow(bgView.FocusedRowHandle);
            gridCostituzione.RefreshDataSource();
        }



        /// <summary>
        /// Asks before closing; declining keeps the dialog open with nothing changed.
        /// </summary>
        private void bbAnnulla_Click(object sender, EventArgs e)
        {
            if (Msg.Confirm("Annullare l'appello ?"))
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// Resets every row's UnitaSovrapposte to Ok, finds units held by several rows with
        /// overlapping claims, marks the affected subjects Slave, Deputy or Conflict, and for
        /// present claimants adds one error per unit and type. Grid updates are batched between
        /// BeginDataUpdate and EndDataUpdate, and expanded details are rebuilt so they show the new
        /// values.
        /// </summary>
        private List<Segnalazione> VerificaSovrapposizioneUnita()
        {
            grid.MainView.BeginDataUpdate();

            var segnalazioni = new List<Segnalazione>();

            // reset del flag unita sovrapposte
            RigheAppello.ForEach(x => x.UnitaSovrapposte = UnitaSovrapposteEnum.Ok);

            // Flat list of all unit rows, present and absent, used by both conflict checks.
            var righeUnita = RigheAppello.SelectMany(a => a.Unita).ToList();

            // A unit row with no flag set counts as a claim for every type. Example: unit X with
            // rows A (ordinary only) and B (no flags) gives an ordinary count of 2, so
            // ConflittoOrdinarie is true, while extraordinary and conduzione count 1 (B only) and
            // stay false. Grouping uses the UnitaImmobiliare object's own equality.
            var comproprieta = RigheAppello.SelectMany(x => x.Unita).GroupBy(x => x.Unita).Select(x =>
                    new
                    {
                        Unita = x.Key,
                        ConflittoOrdinarie = x.Where(y => y.DelibereOrdinarie || (!y.DelibereConduzione && !y.DelibereOrdinarie && !y.DelibereStraordinarie)).Count() > 1,
                        ConflittoStraordinarie = x.Where(y => y.DelibereStraordinarie || (!y.DelibereConduzione && !y.DelibereOrdinarie && !y.DelibereStraordinarie)).Count() > 1,
                        ConflittoConduzione = x.Where(y => y.DelibereConduzione || (!y.DelibereConduzione && !y.DelibereOrdinarie && !y.DelibereStraordinarie)).Count() > 1,
                    })
                .Where(x => x.ConflittoOrdinarie || x.ConflittoConduzione || x.ConflittoStraordinarie)
                .ToList();

            // Adds an error and returns true when more than one of the given rows claims the type
            // for the unit. Returns false first when the type has no Costituzione or at most one
            // row carries its flag; otherwise it clears that type's Rappresenta value on all the
            // given rows, then lists the present subjects holding the unit alphabetically in the
            // message.
            bool VerificaUnitaSovrapposteMultipleTipoDocumento(TipoDelibera tipo,
                List<RigaAppelloUnita> righeAppello, UnitaImmobiliare unita)
            {
                // verifico se la delibera è oggetto di assemblea
                if (Costituzioni.All(x => x.Tipo != tipo)) return false;

                // se l'unità è una sola verifico i conteggi
                var cnt = righeAppello.Where(ra => ra.Unita.Codice == unita.Codice).Where(ra => tipo == TipoDelibera.Conduzione ? ra.DelibereConduzione : tipo == TipoDelibera.Ordinaria ? ra.DelibereOrdinarie : ra.DelibereStraordinarie).Count();
                if (cnt <= 1) return false;

                // resetta tutti i rappresetanti per fare in modo di non evidenziare conflotti
                righeAppello.ForEach(ra => { switch (tipo) { case TipoDelibera.Conduzione: ra.RappresentaConduzione = null; break; case TipoDelibera.Ordinaria: ra.RappresentaOrdinarie = null; break; case TipoDelibera.Straordinaria: ra.RappresentaStraordinarie = null; break; } });

                // ok trovata unità con presenza multipla, costruisco messaggio di conflitto per
                // indicare i soggetti con diritto di voto
                var l = RigheAppello.Where(x => !x.Assente && x.Unita.Any(u => u.Unita.Id == unita.Id)).OrderBy(x => x.Soggetto.Denominazione).ToList();
                // With no present holder no message is built, though the Rappresenta values above
                // have already been cleared.
                if (l.Count == 0) return false;
                // Aggregate without a seed throws on an empty sequence, which the count check
                // above rules out.
                var soggetti = l.Select(x => x.Soggetto.Denominazione).Aggregate((cur, next) => cur + ", " + next);
                var message =
                    $"{unita.CodiceEsteso}: troppi soggetti ({soggetti}) hanno diritto di voto per delibere {tipo}";

                segnalazioni.Add(new Segnalazione(LivelloSegnalazione.Errore, "Unità sovrapposte", message));
                return true;
            }

            // scorre il convocato
            foreach (var r in RigheAppello.Where(r => r.Unita.Exists(ru => comproprieta.Any(c => c.Unita.Id == ru.Unita.Id))))
            {
                // Tells whether a unit row belongs to one of the shared units in comproprieta.
                bool PresenteHashComproprieta(RigaAppelloUnita xRigaUnita)
                {
                    return comproprieta.Any(xRigaUnitaComproprieta =>
                         xRigaUnitaComproprieta.Unita.Id == xRigaUnita.Unita.Id);
                }

                // Highest state reached for a present subject; Ok means no claimed shared unit has
                // been seen yet.
                var sovrapposte = UnitaSovrapposteEnum.Ok;


                foreach (var ru in r.Unita.Where(PresenteHashComproprieta))
                {
                    // Rappresenta values start false for every shared unit row the subject holds;
                    // the per-unit pass later may reset them to null.
                    ru.RappresentaConduzione = false;
                    ru.RappresentaOrdinarie = false;
                    ru.RappresentaStraordinarie = false;

                    // Holding any shared unit marks the subject Slave, even with no flags; later
                    // assignments may overwrite it.
                    r.UnitaSovrapposte = UnitaSovrapposteEnum.Slave;

                    // Shared unit rows with no flag set skip both conflict checks.
                    if (ru.DelibereConduzione || ru.DelibereOrdinarie || ru.DelibereStraordinarie)
                    {
                        if (r.Assente)
                        {
                            // ok assente presente tra le note unità sovrapposte :
                            // verifico se ci sono conflitti
                            if (checkConflittoPerAssente(righeUnita, r, ru))
                            {
                                // An absent subject conflicts only with another absent subject
                                // that claims the same type on the same unit code.
                                r.UnitaSovrapposte = UnitaSovrapposteEnum.Conflict;
                            }
                        }
                        else
                        {
                            // regola di default, se non presente errore diventa multiplo
                            if (sovrapposte == UnitaSovrapposteEnum.Ok)
                                sovrapposte = UnitaSovrapposteEnum.Deputy;

                            // verifico se ci sono conflitti
                            if (checkConflittoDelibere(righeUnita, r, ru))
                            {
                                // conflitto multiplo
                                sovrapposte = UnitaSovrapposteEnum.Conflict;
                            }
                        }
                    }
                }

                // aggiorno cmq con un massimo se necessario
                if (sovrapposte != UnitaSovrapposteEnum.Ok)
                    r.UnitaSovrapposte = sovrapposte;
            }

            // scorre elenco unità sovrapposte
            foreach (var c in comproprieta)
            {
                // Only present subjects' rows are passed in, so absent holders never produce these
                // messages.
                var righe = RigheAppello.Where(a => !a.Assente)
                    .SelectMany(a => a.Unita.Where(ru => ru.Unita.Id == c.Unita.Id)).ToList();


                // quando trova unità duplicata controllo quale tipo di delibera e poi ok
                // imposto rappresentante ... principalmente per gli straordinarie
                VerificaUnitaSovrapposteMultipleTipoDocumento(TipoDelibera.Conduzione, righe, c.Unita);
                // Each type is checked on its own, so one unit can add up to three messages.
                VerificaUnitaSovrapposteMultipleTipoDocumento(TipoDelibera.Ordinaria, righe, c.Unita);
                VerificaUnitaSovrapposteMultipleTipoDocumento(TipoDelibera.Straordinaria, righe, c.Unita);
            }

            // Closes the batch opened at the start of the method.
            grid.MainView.EndDataUpdate();

            // Collapsing and re-expanding makes the open detail views re-read the changed rows.
            RefreshExpandedDetails();

            return segnalazioni;
        }

        /// <summary>
        /// True when another subject's absent row for the same unit code shares at least one
        /// resolution flag with unitaAppello. Matching uses Codice rather than Id, and the subject
        /// itself is excluded by Soggetto.Id.
        /// </summary>
        private bool checkConflittoPerAssente(List<RigaAppelloUnita> listaRigheAppello,
            RigaAppello rigaAppello,
            RigaAppelloUnita unitaAppello)
        {
            return listaRigheAppello.Any(ra =>
            {
                if (ra.Unita.Codice == unitaAppello.Unita.Codice &&
                    ra.RigaAppello.Soggetto.Id != rigaAppello.Soggetto.Id && ra.RigaAppello.Assente)
                {
                    if ((unitaAppello.DelibereConduzione && ra.DelibereConduzione) ||
                        (unitaAppello.DelibereOrdinarie && ra.DelibereOrdinarie) ||
                        (unitaAppello.DelibereStraordinarie && ra.DelibereStraordinarie))
                    {
                        return true;
                    }
                }

                return false;
            });
        }

        /// <summary>
        /// Same test as checkConflittoPerAssente but against present rows. Example: A and B both
        /// present with DelibereOrdinarie on the same unit gives true; if B holds only
        /// DelibereStraordinarie and A only ordinary, it gives false.
        /// </summary>
        private bool checkConflittoDelibere(List<RigaAppelloUnita> listaRigheAppello,
            RigaAppello rigaAppello,
            RigaAppelloUnita unitaAppello)
        {
            return listaRigheAppello.Any(ra =>
            {
                if (ra.Unita.Codice == unitaAppello.Unita.Codice &&
                    ra.RigaAppello.Soggetto.Id != rigaAppello.Soggetto.Id && !ra.RigaAppello.Assente)
                {
                    if ((unitaAppello.DelibereConduzione && ra.DelibereConduzione) ||
                        (unitaAppello.DelibereOrdinarie && ra.DelibereOrdinarie) ||
                        (unitaAppello.DelibereStraordinarie && ra.DelibereStraordinarie))
                    {
                        return true;
                    }
                }

                return false;
            });
        }


        /// <summary>
        /// Gathers missing proxy names, a blank president or secretary and the unit overlap errors,
        /// shows them together and returns true only when the list is empty. The overlap check also
        /// resets UnitaSovrapposte and Rappresenta values as a side effect.
        /// </summary>
        private bool ConvalidaAppello()
        {
            var errori = new List<Segnalazione>();

            // cerco le deleghe mancanti
            var deleghe = RigheAppello.Where(x => x.Delega && string.IsNullOrWhiteSpace(x.Delegato)).ToList();
            if (deleghe.Count > 0)
                errori.AddRange(deleghe.OrderBy(x => x.Soggetto.Denominazione).Select(dm => new Segnalazione(LivelloSegnalazione.Errore, "Delega mancante", string.Format("Delegato non compilato per {0}", dm.Soggetto.Denominazione))));

            if (string.IsNullOrWhiteSpace(Presidente))
                errori.Add(new Segnalazione(LivelloSegnalazione.Errore, "Generale", "PRESIDENTE non compilato"));
            if (string.IsNullOrWhiteSpace(Segretario))
                errori.Add(new Segnalazione(LivelloSegnalazione.Errore, "Generale", "SEGRETARIO non compilato"));

            errori.AddRange(VerificaSovrapposizioneUnita());

            SegnalazioniUtils.ShowSegnalazioni(errori, false, this);

            return errori.Count == 0;
        }


        /// <summary>
        /// Validation comes first; then any COSTITUITA quorum whose convoked millesimi are not 1000
        /// needs an extra confirmation, and a final confirmation sets OK and closes.
        /// </summary>
        private void bbConferma_Click(object sender, EventArgs e)
        {
            if (!ConvalidaAppello()) return;

            // The test is a plain inequality on the value from MillesimiConvocati, so any
            // deviation from 1000 triggers the warning.
            if (Costituzioni.Any(x => x.Stato == "COSTITUITA" && x.MillesimiConvocati(RigheAppello) != 1000))
            {
                if (!Msg.Confirm("ATTENZIONE!! Si sta procedendo alla costituzione di un assemblea con totale\nmillesimi di costituzione diverso da 1000, procedere ugualmente ?"))
                    return;
            }

            if (Msg.Confirm("Confermare l'appello ?"))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Only the Delete button clears the filter; going through the property also rebinds the
        /// grid.
        /// </summary>
        private void sleFiltroUnita_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
            {
                FiltroUnita = null;
            }
        }

        /// <summary>
        /// Marks the checked rows present, clears the selection, refreshes the counts and re-runs
        /// the overlap check, whose returned warnings are not shown here.
        /// </summary>
        private void bbPresenti_Click(object sender, EventArgs e)
        {
            var selectedRowsChecked = _selection.GetSelectedRows<RigaAppello>(true);
            if (selectedRowsChecked == null || selectedRowsChecked.Count == 0)
            {
                Msg.Information("Selezionare i convocati da segnare PRESENTI");
                return;
            }

            selectedRowsChecked.ForEach(x => { x.Presente = true; });

            _selection.ClearSelection();

            AggiornaVisualizzazione();

            VerificaSovrapposizioneUnita();
        }

        /// <summary>
        /// Same flow as bbPresenti_Click, setting Assente.
        /// </summary>
        private void bbAssenti_Click(object sender, EventArgs e)
        {
            var selectedRowsChecked = _selection.GetSelectedRows<RigaAppello>(true);
            if (selectedRowsChecked == null || selectedRowsChecked.Count == 0)
            {
                Msg.Information("Selezionare i convocati da segnare ASSENTI");
                return;
            }

            selectedRowsChecked.ForEach(x => { x.Assente = true; });

            _selection.ClearSelection();

            AggiornaVisualizzazione();

            VerificaSovrapposizioneUnita();
        }

        /// <summary>
        /// Asks for one delegate name and applies it to every checked row.
        /// </summary>
        private void bbDelega_Click(object sender, EventArgs e)
        {
            var selectedRowsChecked = _selection.GetSelectedRows<RigaAppello>(true);
            if (selectedRowsChecked == null || selectedRowsChecked.Count == 0)
            {
                Msg.Information("Selezionare i convocati da segnare CON DELEGA");
                return;
            }

            // A cancelled input leaves the rows as they were.
            var dlg = new DescrizioneInputDialog("Delega per assemblea", "Delegato");
            if (dlg.ShowDialog() != DialogResult.OK)
                return;

            selectedRowsChecked.ForEach(x =>
            {
                x.Delega = true;
                // Every checked row gets the same delegate text.
                x.Delegato = dlg.GetInputValue();
            });

            _selection.ClearSelection();

            AggiornaVisualizzazione();

            VerificaSovrapposizioneUnita();
        }

        /// <summary>
        /// Backing field for FiltroUnita; null means no filter.
        /// </summary>
        private UnitaImmobiliare _filtroUnita;

        /// <summary>
        /// Runs the same check as on Shown, on demand, and shows its warnings.
        /// </summary>
        private void bbVerificaUnita_Click(object sender, EventArgs e)
        {
            SegnalazioniUtils.ShowSegnalazioni(VerificaSovrapposizioneUnita(), false, this);
        }

        /// <summary>
        /// Commits each edit in the unit detail grid as soon as the value changes, so a checkbox
        /// click updates the row at once and raises RowUpdated, which recomputes the counts. A new
        /// handler is attached every time an editor is shown.
        /// </summary>
        private void gvUnita_ShownEditor(object sender, EventArgs e)
        {
            if (!(sender is DevExpress.XtraGrid.Views.Base.ColumnView gv)) return;

            // Editors on rows without a valid handle get no handler.
            if (!GridUtils.ValidRowHandle(gv.FocusedRowHandle)) return;

            gv.ActiveEditor.EditValueChanged += (s, ei) =>
            {
                gv.PostEditor();
                gv.CloseEditor();
                // Updating the parent's current row carries the detail change up to the master
                // row.
                gv.ParentView.UpdateCurrentRow();
            };
        }

        /// <summary>
        /// Keeps the master focus on the parent of whichever detail view takes focus, so
        /// bgView.FocusedRowHandle, used by AggiornaVisualizzazione, points at the right row.
        /// </summary>
        private void grid_FocusedViewChanged(object sender, DevExpress.XtraGrid.ViewFocusEventArgs e)
        {
            if (e.View == null || e.View.ParentView == null) return;
            var gv = e.View.ParentView as DevExpress.XtraGrid.Views.Base.ColumnView;
            if (gv != null) gv.FocusedRowHandle = e.View.SourceRowHandle;
        }

        /// <summary>
        /// After a master row edit, reconciles Delegato and Delega with the user: a name without
        /// the flag offers to set Delega, a flag without a name offers to mark the subject absent.
        /// Counts refresh whatever the answers.
        /// </summary>
        private void RigaAppelloModificata(object sender, DevExpress.XtraGrid.Views.Base.RowObjectEventArgs e)
        {
            if (e.Row is RigaAppello riga)
            {
                if (!string.IsNullOrWhiteSpace(riga.Delegato) && !riga.Delega)
                {
                    if (Msg.Confirm("Impostare {0} presente per DELEGA ?", riga.Soggetto.Denominazione))
                        riga.Delega = true;
                }

                if (string.IsNullOrWhiteSpace(riga.Delegato) && riga.Delega)
                {
                    if (Msg.Confirm("Delegato non indicato, impostare {0} ASSENTE ?", riga.Soggetto.Denominazione))
                        riga.Assente = true;
                }
            }

            AggiornaVisualizzazione();
        }


        /// <summary>
        /// Opens the optical reading dialog without blocking, with this form as owner; each reading
        /// comes back through ElaboraRegistrazione.
        /// </summary>
        private void bbLettura_Click(object sender, EventArgs e)
        {
            var form = new RegistrazioneOtticaPresenzeDialog(RigheAppello, ElaboraRegistrazione, _assemblea)
            { Owner = this };
            form.Show();
        }

        /// <summary>
        /// Marks the reading subject present and clears its own delegate, then makes each listed
        /// row a proxy held by presenza.Nominativo. Whole grids are refreshed since many rows may
        /// change; the overlap check is not run here.
        /// </summary>
        private void ElaboraRegistrazione(RigaAppello presenza, List<RigaAppello> deleghe)
        {
            presenza.UpdateStato(StatoPresenza.Presente);
            presenza.Delegato = null;
            foreach (var d in deleghe)
            {
                d.Delegato = presenza.Nominativo;
                d.UpdateStato(StatoPresenza.Delega);
            }

            AggiornaConteggiPercostituzioni();

            grid.RefreshDataSource();
            gridCostituzione.RefreshDataSource();
        }

        /// <summary>
        /// Only a double click on the overlap cell of a row not in Ok state opens
        /// RappresentaUnitaDialog; any result but Cancel applies the chosen representatives through
        /// FixRappresentanti, and the overlap check runs again either way.
        /// </summary>
        private void bgView_DoubleClick(object sender, EventArgs e)
        {
            var me = (DXMouseEventArgs)e;

            var view = sender as GridView;
            var info = view.CalcHitInfo(me.Location);
            if (info.InRowCell)
            {
                // Matches the column by its Name string, so renaming colUnitaSovrapposte disables
                // this handler.
                if (info.Column?.Name != "colUnitaSovrapposte") return;
                var val = (UnitaSovrapposteEnum)view.GetRowCellValue(info.RowHandle, info.Column);
                if (val != UnitaSovrapposteEnum.Ok)
                {
                    var riga = (RigaAppello)view.GetRow(info.RowHandle);

                    if (new RappresentaUnitaDialog(false, riga.Unita, riga, _assemblea).ShowDialog(this) != DialogResult.Cancel)
                    {
                        FixRappresentanti(riga.Unita);
                    }

                    VerificaSovrapposizioneUnita();
                }
            }
        }

        /// <summary>
        /// Turns each unit row's Rappresenta values into Delibere flags, null counting as false,
        /// then clears that flag on every other subject's row for the same unit, so a type the
        /// chosen representative holds is held by nobody else there.
        /// </summary>
        private void FixRappresentanti(List<RigaAppelloUnita> listaUnita)
        {
            grid.MainView.BeginDataUpdate();
            foreach (var unita in listaUnita)
            {
                unita.DelibereConduzione = unita.RappresentaConduzione.GetValueOrDefault();
                unita.DelibereOrdinarie = unita.RappresentaOrdinarie.GetValueOrDefault();
                unita.DelibereStraordinarie = unita.RappresentaStraordinarie.GetValueOrDefault();

                // Example: if A's row for unit X ends with DelibereOrdinarie true and
                // DelibereStraordinarie false, B's row for X loses DelibereOrdinarie while its
                // DelibereStraordinarie stays as it was.
                foreach (var r in RigheAppello.Where(r => r.Unita.Any(u => u.Unita.Id == unita.Unita.Id) && r.Soggetto.Id != unita.RigaAppello.Soggetto.Id))
                {
                    foreach (var u in r.Unita.Where(u => u.Unita.Id == unita.Unita.Id))
                    {
                        if (unita.DelibereConduzione) u.DelibereConduzione = false;
                        if (unita.DelibereOrdinarie) u.DelibereOrdinarie = false;
                        if (unita.DelibereStraordinarie) u.DelibereStraordinarie = false;
                    }
                }
            }
            grid.MainView.EndDataUpdate();


        }

        /// <summary>
        /// For relation index 1, reports the detail as empty when the row's UnitaSovrapposte is Ok,
        /// so no detail is offered; other relations are left as the grid decides.
        /// </summary>
        private void bgView_MasterRowEmpty(object sender, MasterRowEmptyEventArgs e)
        {
            var gv = sender as GridView;
            if (e.RelationIndex == 1)
            {
                RigaAppello datamember = (RigaAppello)gv.GetRow(e.RowHandle);
                e.IsEmpty = datamember.UnitaSovrapposte == UnitaSovrapposteEnum.Ok;
            }
        }

        /// <summary>
        /// Walks data row handles from 0 to DataRowCount minus 1 and re-expands each expanded
        /// master row so its detail is rebuilt from current data.
        /// </summary>
        private void RefreshExpandedDetails()
        {
            for (var i = 0; i < bgView.DataRowCount; i++)
            {
                if (bgView.GetMasterRowExpanded(i))
                {
                    bgView.CollapseMasterRow(i);
                    bgView.ExpandMasterRow(i);
                }
            }
        }

        /// <summary>
        /// Runs while the value changes, before it is committed: ticking P clears A on the same row
        /// and ticking A clears P; unticking either changes nothing else.
        /// </summary>
        private void bgView_CellValueChanging(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            var gv = sender as GridView;
            if (gv == null) return;

            var colName = e.Column.Name;

            switch (colName)
            {
                case "colPresente":
                {
                    if (Convert.ToBoolean(e.Value))
                    {
                        // Clearing Assente before the overlap check lets this subject count among
                        // the present rows in it.
                        gv.SetRowCellValue(e.RowHandle, gv.Columns["Assente"], false);

                        VerificaSovrapposizioneUnita();

                        // The overlap value is read after the check; null or anything but Conflict
                        // ends here without a dialog.
                        if (gv.GetRowCellValue(e.RowHandle, gv.Columns["UnitaSovrapposte"]) == null) return;
                        if ((UnitaSovrapposteEnum)gv.GetRowCellValue(e.RowHandle, gv.Columns["UnitaSovrapposte"]) !=
                            UnitaSovrapposteEnum.Conflict) return;

                        var riga = (RigaAppello)gv.GetRow(e.RowHandle);

                        // Opened with true as first argument, while the double-click path passes
                        // false.
                        var frm = new RappresentaUnitaDialog(true, riga.Unita, riga, _assemblea)
                        {
                            StartPosition = FormStartPosition.CenterParent
                        };

                        if (frm.ShowDialog(this) != DialogResult.Cancel)
                        {
                            FixRappresentanti(riga.Unita);
                        }

                        VerificaSovrapposizioneUnita();
                    }

                    break;
                }
                case "colAssente":
                {
                    if (Convert.ToBoolean(e.Value))
                    {
                        gv.SetRowCellValue(e.RowHandle, gv.Columns["Presente"], false);
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Container for designer components; released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the components container only when disposing is true, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a banded master view bgView of subjects with an Unita detail level
        /// shown through gvUnita, a bottom gridCostituzione that colours rows whose Stato is NON
        /// COSTITUITA, the unit filter lookup, the combos and buttons, and the wiring of every
        /// event handler above. Column Name and FieldName values set here are matched as strings in
        /// bgView_DoubleClick and bgView_CellValueChanging.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppelloDialog));
            DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition1 = new DevExpress.XtraGrid.StyleFormatCondition();
            this.gvUnita = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colUnitaUnita = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUnitaMillesimi = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUnitaRuolo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.icbeTipoRuolo = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.colUnitaDelibereOrdinarie = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkPresente = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colUnitaDelibereStraordinarie = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUnitaDelibereConduzione = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUnitaTipologia = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUnitaRuoloPercentuale = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.bgView = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colUnitaSovrapposte = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.icbeUnitaSovrapposte = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.colSoggetto = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colPresente = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colDelega = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colAssente = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.chkAssente = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colDelegato = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.cmbDelegati = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gbVoto = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colDelibereOrdinarie = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.icbeStatoVotazione = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.colDelibereStraordinarie = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colDelibereConduzione = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.chkUnitaSovrapposte = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.cmbPresidente = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbSegretario = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.bbConferma = new DevExpress.XtraEditors.SimpleButton();
            this.bbAnnulla = new DevExpress.XtraEditors.SimpleButton();
            this.lblTabella = new DevExpress.XtraEditors.LabelControl();
            this.lblDelibere = new DevExpress.XtraEditors.LabelControl();
            this.gridCostituzione = new DevExpress.XtraGrid.GridControl();
            this.gvCostituzione = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colCostituzione = new DevExpress.XtraGrid.Columns.GridColumn();
            this.icbeTipoDelibera = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.colDeliberePresenti = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDelibereMillPresenti = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDelibereStato = new DevExpress.XtraGrid.Columns.GridColumn();
            this.lblTipoSvolgimento = new DevExpress.XtraEditors.LabelControl();
            this.sleFiltroUnita = new DevExpress.XtraEditors.SearchLookUpEdit();
            this.sleView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.sleCodice = new DevExpress.XtraGrid.Columns.GridColumn();
            this.sleDescrizione = new DevExpress.XtraGrid.Columns.GridColumn();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.bbPresenti = new DevExpress.XtraEditors.SimpleButton();
            this.bbAssenti = new DevExpress.XtraEditors.SimpleButton();
            this.bbDelega = new DevExpress.XtraEditors.SimpleButton();
            this.bbVerificaUnita = new DevExpress.XtraEditors.SimpleButton();
            this.bbLettura = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.gvUnita)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeTipoRuolo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPresente)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bgView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeUnitaSovrapposte)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAssente)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDelegati)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeStatoVotazione)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUnitaSovrapposte)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPresidente.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSegretario.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCostituzione)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvCostituzione)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeTipoDelibera)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sleFiltroUnita.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sleView)).BeginInit();
            this.SuspendLayout();
            // 
            // gvUnita
            // 
            this.gvUnita.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gvUnita.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colUnitaUnita,
            this.colUnitaMillesimi,
            this.colUnitaRuolo,
            this.colUnitaDelibereOrdinarie,
            this.colUnitaDelibereStraordinarie,
            this.colUnitaDelibereConduzione,
            this.colUnitaTipologia,
            this.colUnitaRuoloPercentuale});
            this.gvUnita.GridControl = this.grid;
            this.gvUnita.Name = "gvUnita";
            this.gvUnita.OptionsCustomization.AllowGroup = false;
            this.gvUnita.OptionsView.ShowAutoFilterRow = true;
            this.gvUnita.OptionsView.ShowGroupPanel = false;
            this.gvUnita.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colUnitaUnita, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gvUnita.ShownEditor += new System.EventHandler(this.gvUnita_ShownEditor);
            this.gvUnita.RowUpdated += new DevExpress.XtraGrid.Views.Base.RowObjectEventHandler(this.AggiornaCostituzioni);
            // 
            // colUnitaUnita
            // 
            this.colUnitaUnita.AppearanceCell.Options.UseTextOptions = true;
            this.colUnitaUnita.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colUnitaUnita.AppearanceHeader.Options.UseTextOptions = true;
            this.colUnitaUnita.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colUnitaUnita.Caption = "Codice";
            this.colUnitaUnita.FieldName = "Unita.CodiceEsteso";
            this.colUnitaUnita.Name = "colUnitaUnita";
            this.colUnitaUnita.OptionsColumn.AllowEdit = false;
            this.colUnitaUnita.OptionsColumn.FixedWidth = true;
            this.colUnitaUnita.OptionsColumn.ReadOnly = true;
            this.colUnitaUnita.Visible = true;
            this.colUnitaUnita.VisibleIndex = 0;
            this.colUnitaUnita.Width = 60;
            // 
            // colUnitaMillesimi
            // 
            this.colUnitaMillesimi.AppearanceHeader.Options.UseTextOptions = true;
            this.colUnitaMillesimi.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colUnitaMillesimi.Caption = "Mill. Tot. Unità";
            this.colUnitaMillesimi.DisplayFormat.FormatString = "{0:#,##0.0000;;-}";
            this.colUnitaMillesimi.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colUnitaMillesimi.FieldName = "Millesimi";
            this.colUnitaMillesimi.Name = "colUnitaMillesimi";
            this.colUnitaMillesimi.OptionsColumn.AllowEdit = false;
            this.colUnitaMillesimi.OptionsColumn.FixedWidth = true;
            this.colUnitaMillesimi.OptionsColumn.ReadOnly = true;
            this.colUnitaMillesimi.Visible = true;
            this.colUnitaMillesimi.VisibleIndex = 4;
            this.colUnitaMillesimi.Width = 90;
            // 
            // colUnitaRuolo
            // 
            this.colUnitaRuolo.Caption = "Ruolo";
            this.colUnitaRuolo.ColumnEdit = this.icbeTipoRuolo;
            this.colUnitaRuolo.FieldName = "TipoRuolo";
            this.colUnitaRuolo.Name = "colUnitaRuolo";
            this.colUnitaRuolo.OptionsColumn.AllowEdit = false;
            this.colUnitaRuolo.OptionsColumn.FixedWidth = true;
            this.colUnitaRuolo.OptionsColumn.ReadOnly = true;
            this.colUnitaRuolo.ToolTip = "Ruolo";
            this.colUnitaRuolo.Visible = true;
            this.colUnitaRuolo.VisibleIndex = 3;
            this.colUnitaRuolo.Width = 120;
            // 
            // icbeTipoRuolo
            // 
            this.icbeTipoRuolo.AutoHeight = false;
            this.icbeTipoRuolo.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.icbeTipoRuolo.Name = "icbeTipoRuolo";
            // 
            // colUnitaDelibereOrdinarie
            // 
            this.colUnitaDelibereOrdinarie.AppearanceHeader.Options.UseTextOptions = true;
            this.colUnitaDelibereOrdinarie.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colUnitaDelibereOrdinarie.Caption = "ORD";
            this.colUnitaDelibereOrdinarie.ColumnEdit = this.chkPresente;
            this.colUnitaDelibereOrdinarie.FieldName = "DelibereOrdinarie";
            this.colUnitaDelibereOrdinarie.Name = "colUnitaDelibereOrdinarie";
            this.colUnitaDelibereOrdinarie.OptionsColumn.FixedWidth = true;
            this.colUnitaDelibereOrdinarie.Visible = true;
            this.colUnitaDelibereOrdinarie.VisibleIndex = 5;
            this.colUnitaDelibereOrdinarie.Width = 50;
            // 
            // chkPresente
            // 
            this.chkPresente.AutoHeight = false;
            this.chkPresente.Caption = "Check";
            this.chkPresente.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.chkPresente.ImageOptions.ImageChecked = Icons16.Ok;
            this.chkPresente.ImageOptions.ImageUnchecked = Icons16.Empty;
            this.chkPresente.Name = "chkPresente";
            // 
            // colUnitaDelibereStraordinarie
            // 
            this.colUnitaDelibereStraordinarie.AppearanceHeader.Options.UseTextOptions = true;
            this.colUnitaDelibereStraordinarie.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colUnitaDelibereStraordinarie.Caption = "STR";
            this.colUnitaDelibereStraordinarie.ColumnEdit = this.chkPresente;
            this.colUnitaDelibereStraordinarie.FieldName = "DelibereStraordinarie";
            this.colUnitaDelibereStraordinarie.Name = "colUnitaDelibereStraordinarie";
            this.colUnitaDelibereStraordinarie.OptionsColumn.FixedWidth = true;
            this.colUnitaDelibereStraordinarie.Visible = true;
            this.colUnitaDelibereStraordinarie.VisibleIndex = 6;
            this.colUnitaDelibereStraordinarie.Width = 50;
            // 
            // colUnitaDelibereConduzione
            // 
            this.colUnitaDelibereConduzione.AppearanceHeader.Options.UseTextOptions = true;
            this.colUnitaDelibereConduzione.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colUnitaDelibereConduzione.Caption = "CON";
            this.colUnitaDelibereConduzione.ColumnEdit = this.chkPresente;
            this.colUnitaDelibereConduzione.FieldName = "DelibereConduzione";
            this.colUnitaDelibereConduzione.Name = "colUnitaDelibereConduzione";
            this.colUnitaDelibereConduzione.OptionsColumn.FixedWidth = true;
            this.colUnitaDelibereConduzione.Visible = true;
            this.colUnitaDelibereConduzione.VisibleIndex = 7;
            this.colUnitaDelibereConduzione.Width = 50;
            // 
            // colUnitaTipologia
            // 
            this.colUnitaTipologia.Caption = "Descrizione";
            this.colUnitaTipologia.FieldName = "Unita.Descrizione";
            this.colUnitaTipologia.Name = "colUnitaTipologia";
            this.colUnitaTipologia.OptionsColumn.AllowEdit = false;
            this.colUnitaTipologia.OptionsColumn.ReadOnly = true;
            this.colUnitaTipologia.Visible = true;
            this.colUnitaTipologia.VisibleIndex = 1;
            this.colUnitaTipologia.Width = 357;
            // 
            // colUnitaRuoloPercentuale
            // 
            this.colUnitaRuoloPercentuale.AppearanceCell.Options.UseTextOptions = true;
            this.colUnitaRuoloPercentuale.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colUnitaRuoloPercentuale.AppearanceHeader.Options.UseTextOptions = true;
            this.colUnitaRuoloPercentuale.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colUnitaRuoloPercentuale.Caption = "% R";
            this.colUnitaRuoloPercentuale.DisplayFormat.FormatString = "{0:0.00;;-}";
            this.colUnitaRuoloPercentuale.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colUnitaRuoloPercentuale.FieldName = "Ruolo";
            this.colUnitaRuoloPercentuale.Name = "colUnitaRuoloPercentuale";
            this.colUnitaRuoloPercentuale.OptionsColumn.AllowEdit = false;
            this.colUnitaRuoloPercentuale.OptionsColumn.FixedWidth = true;
            this.colUnitaRuoloPercentuale.OptionsColumn.ReadOnly = true;
            this.colUnitaRuoloPercentuale.ToolTip = "% Ruolo";
            this.colUnitaRuoloPercentuale.Visible = true;
            this.colUnitaRuoloPercentuale.VisibleIndex = 2;
            this.colUnitaRuoloPercentuale.Width = 50;
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            gridLevelNode1.LevelTemplate = this.gvUnita;
            gridLevelNode1.RelationName = "Unita";
            this.grid.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.grid.Location = new System.Drawing.Point(12, 95);
            this.grid.MainView = this.bgView;
            this.grid.Name = "grid";
            this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.chkPresente,
            this.cmbDelegati,
            this.icbeStatoVotazione,
            this.icbeTipoRuolo,
            this.chkUnitaSovrapposte,
            this.chkAssente,
            this.icbeUnitaSovrapposte});
            this.grid.Size = new System.Drawing.Size(849, 416);
            this.grid.TabIndex = 0;
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.bgView,
            this.gvUnita});
            this.grid.FocusedViewChanged += new DevExpress.XtraGrid.ViewFocusEventHandler(this.grid_FocusedViewChanged);
            // 
            // bgView
            // 
            this.bgView.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1,
            this.gbVoto});
            this.bgView.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.colUnitaSovrapposte,
            this.colSoggetto,
            this.colDelegato,
            this.colPresente,
            this.colAssente,
            this.colDelega,
            this.colDelibereOrdinarie,
            this.colDelibereStraordinarie,
            this.colDelibereConduzione});
            this.bgView.GridControl = this.grid;
            this.bgView.Name = "bgView";
            this.bgView.OptionsCustomization.AllowGroup = false;
            this.bgView.OptionsDetail.ShowDetailTabs = false;
            this.bgView.OptionsView.ShowAutoFilterRow = true;
            this.bgView.OptionsView.ShowFooter = true;
            this.bgView.OptionsView.ShowGroupPanel = false;
            this.bgView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colSoggetto, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.bgView.MasterRowEmpty += new DevExpress.XtraGrid.Views.Grid.MasterRowEmptyEventHandler(this.bgView_MasterRowEmpty);
            this.bgView.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.bgView_CellValueChanging);
            this.bgView.RowUpdated += new DevExpress.XtraGrid.Views.Base.RowObjectEventHandler(this.RigaAppelloModificata);
            this.bgView.DoubleClick += new System.EventHandler(this.bgView_DoubleClick);
            // 
            // gridBand1
            // 
            this.gridBand1.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.gridBand1.AppearanceHeader.Options.UseFont = true;
            this.gridBand1.Caption = "Convocato";
            this.gridBand1.Columns.Add(this.colUnitaSovrapposte);
            this.gridBand1.Columns.Add(this.colSoggetto);
            this.gridBand1.Columns.Add(this.colPresente);
            this.gridBand1.Columns.Add(this.colDelega);
            this.gridBand1.Columns.Add(this.colAssente);
            this.gridBand1.Columns.Add(this.colDelegato);
            this.gridBand1.Name = "gridBand1";
            this.gridBand1.VisibleIndex = 0;
            this.gridBand1.Width = 681;
            // 
            // colUnitaSovrapposte
            // 
            this.colUnitaSovrapposte.ColumnEdit = this.icbeUnitaSovrapposte;
            this.colUnitaSovrapposte.FieldName = "UnitaSovrapposte";
            this.colUnitaSovrapposte.Name = "colUnitaSovrapposte";
            this.colUnitaSovrapposte.OptionsColumn.AllowEdit = false;
            this.colUnitaSovrapposte.OptionsColumn.FixedWidth = true;
            this.colUnitaSovrapposte.OptionsColumn.ReadOnly = true;
            this.colUnitaSovrapposte.OptionsColumn.ShowCaption = false;
            this.colUnitaSovrapposte.ToolTip = "Unita sovrapposte presenti";
            this.colUnitaSovrapposte.Visible = true;
            this.colUnitaSovrapposte.Width = 20;
            // 
            // icbeUnitaSovrapposte
            // 
            this.icbeUnitaSovrapposte.AutoHeight = false;
            this.icbeUnitaSovrapposte.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.icbeUnitaSovrapposte.Name = "icbeUnitaSovrapposte";
            // 
            // colSoggetto
            // 
            this.colSoggetto.Caption = "Soggetto";
            this.colSoggetto.FieldName = "Soggetto.Denominazione";
            this.colSoggetto.Name = "colSoggetto";
            this.colSoggetto.OptionsColumn.AllowEdit = false;
            this.colSoggetto.OptionsColumn.ReadOnly = true;
            this.colSoggetto.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.colSoggetto.Visible = true;
            this.colSoggetto.Width = 221;
            // 
            // colPresente
            // 
            this.colPresente.AppearanceHeader.Options.UseTextOptions = true;
            this.colPresente.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colPresente.Caption = "P";
            this.colPresente.ColumnEdit = this.chkPresente;
            this.colPresente.FieldName = "Presente";
            this.colPresente.Name = "colPresente";
            this.colPresente.OptionsColumn.FixedWidth = true;
            this.colPresente.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum)});
            this.colPresente.ToolTip = "Presente";
            this.colPresente.Visible = true;
            this.colPresente.Width = 30;
            // 
            // colDelega
            // 
            this.colDelega.AppearanceHeader.Options.UseTextOptions = true;
            this.colDelega.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDelega.Caption = "D";
            this.colDelega.ColumnEdit = this.chkPresente;
            this.colDelega.FieldName = "Delega";
            this.colDelega.Name = "colDelega";
            this.colDelega.OptionsColumn.FixedWidth = true;
            this.colDelega.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum)});
            this.colDelega.ToolTip = "Delega";
            this.colDelega.Visible = true;
            this.colDelega.Width = 30;
            // 
            // colAssente
            // 
            this.colAssente.AppearanceHeader.Options.UseTextOptions = true;
            this.colAssente.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colAssente.Caption = "A";
            this.colAssente.ColumnEdit = this.chkAssente;
            this.colAssente.FieldName = "Assente";
            this.colAssente.Name = "colAssente";
            this.colAssente.OptionsColumn.FixedWidth = true;
            this.colAssente.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum)});
            this.colAssente.ToolTip = "Assente";
            this.colAssente.Visible = true;
            this.colAssente.Width = 30;
            // 
            // chkAssente
            // 
            this.chkAssente.AutoHeight = false;
            this.chkAssente.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.chkAssente.ImageOptions.ImageChecked = Icons16.delete;
            this.chkAssente.ImageOptions.ImageUnchecked = Icons16.Empty;
            this.chkAssente.Name = "chkAssente";
            // 
            // colDelegato
            // 
            this.colDelegato.Caption = "Delegato";
            this.colDelegato.ColumnEdit = this.cmbDelegati;
            this.colDelegato.FieldName = "Delegato";
            this.colDelegato.Name = "colDelegato";
            this.colDelegato.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.colDelegato.Visible = true;
            this.colDelegato.Width = 350;
            // 
            // cmbDelegati
            // 
            this.cmbDelegati.AutoHeight = false;
            this.cmbDelegati.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbDelegati.MaxLength = 400;
            this.cmbDelegati.Name = "cmbDelegati";
            // 
            // gbVoto
            // 
            this.gbVoto.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.gbVoto.AppearanceHeader.Options.UseFont = true;
            this.gbVoto.AppearanceHeader.Options.UseTextOptions = true;
            this.gbVoto.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gbVoto.Caption = "Voto";
            this.gbVoto.Columns.Add(this.colDelibereOrdinarie);
            this.gbVoto.Columns.Add(this.colDelibereStraordinarie);
            this.gbVoto.Columns.Add(this.colDelibereConduzione);
            this.gbVoto.Name = "gbVoto";
            this.gbVoto.OptionsBand.FixedWidth = true;
            this.gbVoto.VisibleIndex = 1;
            this.gbVoto.Width = 150;
            // 
            // colDelibereOrdinarie
            // 
            this.colDelibereOrdinarie.AppearanceCell.Options.UseTextOptions = true;
            this.colDelibereOrdinarie.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDelibereOrdinarie.AppearanceHeader.Options.UseTextOptions = true;
            this.colDelibereOrdinarie.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDelibereOrdinarie.Caption = "ORD";
            this.colDelibereOrdinarie.ColumnEdit = this.icbeStatoVotazione;
            this.colDelibereOrdinarie.FieldName = "DelibereOrdinarie";
            this.colDelibereOrdinarie.Name = "colDelibereOrdinarie";
            this.colDelibereOrdinarie.OptionsColumn.FixedWidth = true;
            this.colDelibereOrdinarie.ToolTip = "Diritto di voto per delibere ORDINARIE";
            this.colDelibereOrdinarie.Visible = true;
            this.colDelibereOrdinarie.Width = 50;
            // 
            // icbeStatoVotazione
            // 
            this.icbeStatoVotazione.Appearance.Options.UseTextOptions = true;
            this.icbeStatoVotazione.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.icbeStatoVotazione.AutoHeight = false;
            this.icbeStatoVotazione.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.icbeStatoVotazione.Name = "icbeStatoVotazione";
            // 
            // colDelibereStraordinarie
            // 
            this.colDelibereStraordinarie.AppearanceCell.Options.UseTextOptions = true;
            this.colDelibereStraordinarie.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDelibereStraordinarie.AppearanceHeader.Options.UseTextOptions = true;
            this.colDelibereStraordinarie.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDelibereStraordinarie.Caption = "STR";
            this.colDelibereStraordinarie.ColumnEdit = this.icbeStatoVotazione;
            this.colDelibereStraordinarie.FieldName = "DelibereStraordinarie";
            this.colDelibereStraordinarie.Name = "colDelibereStraordinarie";
            this.colDelibereStraordinarie.OptionsColumn.FixedWidth = true;
            this.colDelibereStraordinarie.ToolTip = "Diritto di voto per delibere STRAORDINARIE";
            this.colDelibereStraordinarie.Visible = true;
            this.colDelibereStraordinarie.Width = 50;
            // 
            // colDelibereConduzione
            // 
            this.colDelibereConduzione.AppearanceCell.Options.UseTextOptions = true;
            this.colDelibereConduzione.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDelibereConduzione.AppearanceHeader.Options.UseTextOptions = true;
            this.colDelibereConduzione.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDelibereConduzione.Caption = "CON";
            this.colDelibereConduzione.ColumnEdit = this.icbeStatoVotazione;
            this.colDelibereConduzione.FieldName = "DelibereConduzione";
            this.colDelibereConduzione.Name = "colDelibereConduzione";
            this.colDelibereConduzione.OptionsColumn.FixedWidth = true;
            this.colDelibereConduzione.ToolTip = "Diritto di voto per delibere CONDUZIONE";
            this.colDelibereConduzione.Visible = true;
            this.colDelibereConduzione.Width = 50;
            // 
            // chkUnitaSovrapposte
            // 
            this.chkUnitaSovrapposte.AutoHeight = false;
            this.chkUnitaSovrapposte.Caption = "Check";
            this.chkUnitaSovrapposte.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.chkUnitaSovrapposte.Name = "chkUnitaSovrapposte";
            // 
            // labelControl1
            // 
            this.labelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl1.Location = new System.Drawing.Point(511, 526);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(51, 13);
            this.labelControl1.TabIndex = 2;
            this.labelControl1.Text = "Presidente";
            // 
            // cmbPresidente
            // 
            this.cmbPresidente.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbPresidente.Location = new System.Drawing.Point(568, 523);
            this.cmbPresidente.Name = "cmbPresidente";
            this.cmbPresidente.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbPresidente.Size = new System.Drawing.Size(293, 20);
            this.cmbPresidente.TabIndex = 3;
            // 
            // cmbSegretario
            // 
            this.cmbSegretario.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbSegretario.Location = new System.Drawing.Point(568, 549);
            this.cmbSegretario.Name = "cmbSegretario";
            this.cmbSegretario.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbSegretario.Size = new System.Drawing.Size(293, 20);
            this.cmbSegretario.TabIndex = 5;
            // 
            // labelControl2
            // 
            this.labelControl2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl2.Location = new System.Drawing.Point(512, 552);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(50, 13);
            this.labelControl2.TabIndex = 4;
            this.labelControl2.Text = "Segretario";
            // 
            // bbConferma
            // 
            this.bbConferma.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bbConferma.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbConferma.ImageOptions.Image")));
            this.bbConferma.Location = new System.Drawing.Point(786, 601);
            this.bbConferma.Name = "bbConferma";
            this.bbConferma.Size = new System.Drawing.Size(75, 23);
            this.bbConferma.TabIndex = 6;
            this.bbConferma.Text = "Conferma";
            this.bbConferma.Click += new System.EventHandler(this.bbConferma_Click);
            // 
            // bbAnnulla
            // 
            this.bbAnnulla.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bbAnnulla.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbAnnulla.ImageOptions.Image")));
            this.bbAnnulla.Location = new System.Drawing.Point(705, 601);
            this.bbAnnulla.Name = "bbAnnulla";
            this.bbAnnulla.Size = new System.Drawing.Size(75, 23);
            this.bbAnnulla.TabIndex = 7;
            this.bbAnnulla.Text = "Annulla";
            this.bbAnnulla.Click += new System.EventHandler(this.bbAnnulla_Click);
            // 
            // lblTabella
            // 
            this.lblTabella.Appearance.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold);
            this.lblTabella.Appearance.Options.UseFont = true;
            this.lblTabella.Location = new System.Drawing.Point(12, 12);
            this.lblTabella.Name = "lblTabella";
            this.lblTabella.Size = new System.Drawing.Size(135, 24);
            this.lblTabella.TabIndex = 8;
            this.lblTabella.Text = "labelControl3";
            // 
            // lblDelibere
            // 
            this.lblDelibere.Location = new System.Drawing.Point(12, 42);
            this.lblDelibere.Name = "lblDelibere";
            this.lblDelibere.Size = new System.Drawing.Size(63, 13);
            this.lblDelibere.TabIndex = 9;
            this.lblDelibere.Text = "labelControl4";
            // 
            // gridCostituzione
            // 
            this.gridCostituzione.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridCostituzione.Location = new System.Drawing.Point(12, 523);
            this.gridCostituzione.MainView = this.gvCostituzione;
            this.gridCostituzione.Name = "gridCostituzione";
            this.gridCostituzione.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.icbeTipoDelibera});
            this.gridCostituzione.Size = new System.Drawing.Size(493, 101);
            this.gridCostituzione.TabIndex = 10;
            this.gridCostituzione.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvCostituzione});
            // 
            // gvCostituzione
            // 
            this.gvCostituzione.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colCostituzione,
            this.colDeliberePresenti,
            this.colDelibereMillPresenti,
            this.colDelibereStato});
            styleFormatCondition1.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 192, 192);
            styleFormatCondition1.Appearance.Options.UseBackColor = true;
            styleFormatCondition1.ApplyToRow = true;
            styleFormatCondition1.Condition = DevExpress.XtraGrid.FormatConditionEnum.Expression;
            styleFormatCondition1.Expression = "Stato == \"NON COSTITUITA\"";
            this.gvCostituzione.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[] {
            styleFormatCondition1});
            this.gvCostituzione.GridControl = this.gridCostituzione;
            this.gvCostituzione.Name = "gvCostituzione";
            this.gvCostituzione.OptionsCustomization.AllowGroup = false;
            this.gvCostituzione.OptionsView.ShowGroupPanel = false;
            // 
            // colCostituzione
            // 
            this.colCostituzione.Caption = "Costituzione";
            this.colCostituzione.ColumnEdit = this.icbeTipoDelibera;
            this.colCostituzione.FieldName = "Tipo";
            this.colCostituzione.Name = "colCostituzione";
            this.colCostituzione.OptionsColumn.AllowEdit = false;
            this.colCostituzione.OptionsColumn.ReadOnly = true;
            this.colCostituzione.Visible = true;
            this.colCostituzione.VisibleIndex = 0;
            this.colCostituzione.Width = 130;
            // 
            // icbeTipoDelibera
            // 
            this.icbeTipoDelibera.AutoHeight = false;
            this.icbeTipoDelibera.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.icbeTipoDelibera.Name = "icbeTipoDelibera";
            // 
            // colDeliberePresenti
            // 
            this.colDeliberePresenti.AppearanceCell.Options.UseTextOptions = true;
            this.colDeliberePresenti.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDeliberePresenti.AppearanceHeader.Options.UseTextOptions = true;
            this.colDeliberePresenti.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDeliberePresenti.Caption = "Presenti";
            this.colDeliberePresenti.FieldName = "Presenti";
            this.colDeliberePresenti.Name = "colDeliberePresenti";
            this.colDeliberePresenti.OptionsColumn.AllowEdit = false;
            this.colDeliberePresenti.OptionsColumn.FixedWidth = true;
            this.colDeliberePresenti.OptionsColumn.ReadOnly = true;
            this.colDeliberePresenti.Visible = true;
            this.colDeliberePresenti.VisibleIndex = 1;
            this.colDeliberePresenti.Width = 90;
            // 
            // colDelibereMillPresenti
            // 
            this.colDelibereMillPresenti.AppearanceCell.Options.UseTextOptions = true;
            this.colDelibereMillPresenti.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDelibereMillPresenti.AppearanceHeader.Options.UseTextOptions = true;
            this.colDelibereMillPresenti.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDelibereMillPresenti.Caption = "Millesimi";
            this.colDelibereMillPresenti.FieldName = "Millesimi";
            this.colDelibereMillPresenti.Name = "colDelibereMillPresenti";
            this.colDelibereMillPresenti.OptionsColumn.AllowEdit = false;
            this.colDelibereMillPresenti.OptionsColumn.ReadOnly = true;
            this.colDelibereMillPresenti.Visible = true;
            this.colDelibereMillPresenti.VisibleIndex = 2;
            this.colDelibereMillPresenti.Width = 120;
            // 
            // colDelibereStato
            // 
            this.colDelibereStato.AppearanceCell.Options.UseTextOptions = true;
            this.colDelibereStato.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDelibereStato.AppearanceHeader.Options.UseTextOptions = true;
            this.colDelibereStato.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDelibereStato.Caption = "Stato";
            this.colDelibereStato.FieldName = "Stato";
            this.colDelibereStato.Name = "colDelibereStato";
            this.colDelibereStato.OptionsColumn.AllowEdit = false;
            this.colDelibereStato.OptionsColumn.ReadOnly = true;
            this.colDelibereStato.Visible = true;
            this.colDelibereStato.VisibleIndex = 3;
            this.colDelibereStato.Width = 131;
            // 
            // lblTipoSvolgimento
            // 
            this.lblTipoSvolgimento.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTipoSvolgimento.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic);
            this.lblTipoSvolgimento.Appearance.ForeColor = System.Drawing.Color.Blue;
            this.lblTipoSvolgimento.Appearance.Options.UseFont = true;
            this.lblTipoSvolgimento.Appearance.Options.UseForeColor = true;
            this.lblTipoSvolgimento.Appearance.Options.UseTextOptions = true;
            this.lblTipoSvolgimento.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblTipoSvolgimento.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblTipoSvolgimento.Location = new System.Drawing.Point(660, 21);
            this.lblTipoSvolgimento.Name = "lblTipoSvolgimento";
            this.lblTipoSvolgimento.Size = new System.Drawing.Size(201, 13);
            this.lblTipoSvolgimento.TabIndex = 11;
            this.lblTipoSvolgimento.Text = "tipoSvolgimento";
            // 
            // sleFiltroUnita
            // 
            this.sleFiltroUnita.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sleFiltroUnita.Location = new System.Drawing.Point(623, 40);
            this.sleFiltroUnita.Name = "sleFiltroUnita";
            this.sleFiltroUnita.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.sleFiltroUnita.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.sleFiltroUnita.Properties.DisplayMember = "CodiceEsteso";
            this.sleFiltroUnita.Properties.NullText = "tutte le unità";
            this.sleFiltroUnita.Properties.PopupView = this.sleView;
            this.sleFiltroUnita.Properties.ValueMember = "This";
            this.sleFiltroUnita.Size = new System.Drawing.Size(238, 20);
            this.sleFiltroUnita.TabIndex = 12;
            this.sleFiltroUnita.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.sleFiltroUnita_ButtonClick);
            // 
            // sleView
            // 
            this.sleView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.sleCodice,
            this.sleDescrizione});
            this.sleView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.sleView.Name = "sleView";
            this.sleView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.sleView.OptionsView.ShowGroupPanel = false;
            this.sleView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.sleCodice, DevExpress.Data.ColumnSortOrder.Ascending)});
            // 
            // sleCodice
            // 
            this.sleCodice.Caption = "Codice";
            this.sleCodice.FieldName = "CodiceEsteso";
            this.sleCodice.Name = "sleCodice";
            this.sleCodice.Visible = true;
            this.sleCodice.VisibleIndex = 0;
            // 
            // sleDescrizione
            // 
            this.sleDescrizione.Caption = "Descrizione";
            this.sleDescrizione.FieldName = "Descrizione";
            this.sleDescrizione.Name = "sleDescrizione";
            this.sleDescrizione.Visible = true;
            this.sleDescrizione.VisibleIndex = 1;
            // 
            // labelControl3
            // 
            this.labelControl3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl3.Location = new System.Drawing.Point(565, 42);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(52, 13);
            this.labelControl3.TabIndex = 13;
            this.labelControl3.Text = "Filtro Unità";
            // 
            // bbPresenti
            // 
            this.bbPresenti.ImageOptions.Image = Icons16.CheckboxChecked;
            this.bbPresenti.Location = new System.Drawing.Point(12, 66);
            this.bbPresenti.Name = "bbPresenti";
            this.bbPresenti.Size = new System.Drawing.Size(75, 23);
            this.bbPresenti.TabIndex = 14;
            this.bbPresenti.Text = "Presenti";
            this.bbPresenti.Click += new System.EventHandler(this.bbPresenti_Click);
            // 
            // bbAssenti
            // 
            this.bbAssenti.ImageOptions.Image = Icons16.CheckboxUnchecked;
            this.bbAssenti.Location = new System.Drawing.Point(93, 66);
            this.bbAssenti.Name = "bbAssenti";
            this.bbAssenti.Size = new System.Drawing.Size(75, 23);
            this.bbAssenti.TabIndex = 15;
            this.bbAssenti.Text = "Assenti";
            this.bbAssenti.Click += new System.EventHandler(this.bbAssenti_Click);
            // 
            // bbDelega
            // 
            this.bbDelega.ImageOptions.Image = Icons16.CheckboxGrayed;
            this.bbDelega.Location = new System.Drawing.Point(174, 66);
            this.bbDelega.Name = "bbDelega";
            this.bbDelega.Size = new System.Drawing.Size(75, 23);
            this.bbDelega.TabIndex = 16;
            this.bbDelega.Text = "Delega";
            this.bbDelega.Click += new System.EventHandler(this.bbDelega_Click);
            // 
            // bbVerificaUnita
            // 
            this.bbVerificaUnita.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bbVerificaUnita.ImageOptions.Image = Icons16.reload_rotate;
            this.bbVerificaUnita.Location = new System.Drawing.Point(739, 66);
            this.bbVerificaUnita.Name = "bbVerificaUnita";
            this.bbVerificaUnita.Size = new System.Drawing.Size(122, 23);
            this.bbVerificaUnita.TabIndex = 17;
            this.bbVerificaUnita.Text = "Verifica Unità";
            this.bbVerificaUnita.Click += new System.EventHandler(this.bbVerificaUnita_Click);
            // 
            // bbLettura
            // 
            this.bbLettura.ImageOptions.Image = Icons16.Exclamation;
            this.bbLettura.Location = new System.Drawing.Point(255, 66);
            this.bbLettura.Name = "bbLettura";
            this.bbLettura.Size = new System.Drawing.Size(140, 23);
            this.bbLettura.TabIndex = 18;
            this.bbLettura.Text = "Reg. Ottica Prsenze";
            this.bbLettura.Click += new System.EventHandler(this.bbLettura_Click);
            // 
            // AppelloDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(873, 636);
            this.Controls.Add(this.bbLettura);
            this.Controls.Add(this.bbVerificaUnita);
            this.Controls.Add(this.bbDelega);
            this.Controls.Add(this.bbAssenti);
            this.Controls.Add(this.bbPresenti);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.sleFiltroUnita);
            this.Controls.Add(this.lblTipoSvolgimento);
            this.Controls.Add(this.gridCostituzione);
            this.Controls.Add(this.lblDelibere);
            this.Controls.Add(this.lblTabella);
            this.Controls.Add(this.bbAnnulla);
            this.Controls.Add(this.bbConferma);
            this.Controls.Add(this.cmbSegretario);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.cmbPresidente);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.grid);
            this.Name = "AppelloDialog";
            this.Text = "Appello Assemblea";
            ((System.ComponentModel.ISupportInitialize)(this.gvUnita)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeTipoRuolo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPresente)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bgView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeUnitaSovrapposte)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAssente)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDelegati)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeStatoVotazione)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUnitaSovrapposte)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPresidente.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSegretario.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCostituzione)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvCostituzione)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeTipoDelibera)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sleFiltroUnita.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sleView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Main grid; its MainView is bgView and its Unita level uses gvUnita.
        /// </summary>
        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ComboBoxEdit cmbPresidente;
        private DevExpress.XtraEditors.ComboBoxEdit cmbSegretario;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SimpleButton bbConferma;
        private DevExpress.XtraEditors.SimpleButton bbAnnulla;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkPresente;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cmbDelegati;
        private DevExpress.XtraEditors.LabelControl lblTabella;
        private DevExpress.XtraEditors.LabelControl lblDelibere;
        /// <summary>
        /// Detail view of a subject's units; its flag columns are removed together with the master
        /// ones when a type is not on the agenda.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView gvUnita;
        private DevExpress.XtraGrid.Columns.GridColumn colUnitaUnita;
        private DevExpress.XtraGrid.Columns.GridColumn colUnitaMillesimi;
        private DevExpress.XtraGrid.Columns.GridColumn colUnitaRuolo;
        private DevExpress.XtraGrid.Columns.GridColumn colUnitaDelibereOrdinarie;
        private DevExpress.XtraGrid.Columns.GridColumn colUnitaDelibereStraordinarie;
        private DevExpress.XtraGrid.Columns.GridColumn colUnitaDelibereConduzione;
        private DevExpress.XtraGrid.Columns.GridColumn colUnitaTipologia;
        private DevExpress.XtraGrid.Columns.GridColumn colUnitaRuoloPercentuale;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox icbeStatoVotazione;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox icbeTipoRuolo;
        /// <summary>
        /// Master view of the RigaAppello rows, sorted by subject name.
        /// </summary>
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView bgView;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colSoggetto;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colPresente;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAssente;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colDelega;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colDelegato;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colDelibereOrdinarie;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colDelibereStraordinarie;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colDelibereConduzione;
        /// <summary>
        /// Quorum grid bound to Costituzioni and refreshed after each recount.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gridCostituzione;
        private DevExpress.XtraGrid.Views.Grid.GridView gvCostituzione;
        private DevExpress.XtraGrid.Columns.GridColumn colCostituzione;
        private DevExpress.XtraGrid.Columns.GridColumn colDeliberePresenti;
        private DevExpress.XtraGrid.Columns.GridColumn colDelibereMillPresenti;
        private DevExpress.XtraGrid.Columns.GridColumn colDelibereStato;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox icbeTipoDelibera;
        private DevExpress.XtraEditors.LabelControl lblTipoSvolgimento;
        /// <summary>
        /// Lookup over the condominium's units, bound two-way to FiltroUnita.
        /// </summary>
        private DevExpress.XtraEditors.SearchLookUpEdit sleFiltroUnita;
        private DevExpress.XtraGrid.Views.Grid.GridView sleView;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraGrid.Columns.GridColumn sleCodice;
        private DevExpress.XtraGrid.Columns.GridColumn sleDescrizione;
        private DevExpress.XtraEditors.SimpleButton bbPresenti;
        private DevExpress.XtraEditors.SimpleButton bbAssenti;
        private DevExpress.XtraEditors.SimpleButton bbDelega;
        private DevExpress.XtraEditors.SimpleButton bbVerificaUnita;
        /// <summary>
        /// Read-only overlap state column; double-clicking it opens the representative dialog.
        /// </summary>
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colUnitaSovrapposte;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkUnitaSovrapposte;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gbVoto;
        private DevExpress.XtraEditors.SimpleButton bbLettura;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkAssente;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox icbeUnitaSovrapposte;
    }
}
