/*
 * Builds a register summary for one property unit: whether its cadastral data are complete, the
 * status of its safety plants, and a register of the people holding shares in it over time. The
 * constructor does all the work in a fixed order. It checks the cadastral fields, then wraps and
 * rates the plants. Next it builds register rows from the holders in the given management periods,
 * merging repeats through CreaRiga, and checks that those rows cover the periods' span. Last it
 * appends the unit's manual rows and checks the subjects' personal data. AggiornaStatoImpianti and
 * AggiornaStatoAnagrafiche are public, so the flags can be recomputed after the lists change.
 */
using TormeRa.Common.Utils;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using Itenso.TimePeriod;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.Condomini.RegistroAnagrafe
{
    public class RegistroAnagrafeUnita
    {
        public RegistroAnagrafeUnita(UnitaImmobiliare unita, List<Gestione> gestioni)
        {
            Unita = unita;
            // With a null unit every other property keeps its default, including the two lists,
            // which stay null.
            if (Unita == null)
            {
                return;
            }

            AggionraStatoDatiCastali();

            SicurezzaImpianti = unita.CondizioniSicurezza.Select(x => new SicurezzaImpianto(x)).ToList();
            AggiornaStatoImpianti();

            RegistroAnagrafe = new List<RigaRegistroAnagrafe>();

            if (gestioni.Count > 0)
            {
                // Keeps holders of this unit who have no exit date or who left on or after the
                // period start, and flattens their percentage records. It then groups those
                // records by subject, so each person's records are processed together.
                var intestazioni = gestioni.SelectMany(g =>
                       g.Intestatari.Where(i => i.UnitaImmobiliare.Id == unita.Id && (!i.SubentroUscita.HasValue || i.SubentroUscita >= g.Inizio))
                      .SelectMany(i => i.RegistriPercentuali))
                      .ToList().GroupBy(x => new { x.Intestatario.Soggetto }).Select(rG => new
                      {
                          Soggetto = rG.Key.Soggetto,
                          Registri = rG.ToList()
                      });

                foreach (var soggetto in intestazioni.ToList().OrderBy(x => x.Soggetto.Denominazione))
                {
                    // Records are handled oldest first, and by row number within a date, because
                    // CreaRiga merges each record into rows created by earlier ones.
                    foreach (var registro in soggetto.Registri.OrderBy(x => x.DataRiferimento).ThenBy(x => x.NumeroRiga))
                    {
                        // A real subject with no sub-shares takes the record's Ruolo value as its
                        // share directly. Any other case is split into the sub-share subjects, so
                        // a non-real holder with no sub-shares adds no row.
                        if (soggetto.Soggetto.Tipo == TipoSoggetto.Reale && registro.Intestatario.QuoteSoggettiReali.Count == 0)
                        {
                            CreaRiga(soggetto.Soggetto, registro.DataRiferimento, registro.Ruolo, registro.TipoRuolo, registro.Intestatario?.SubentroUscita);
                        }
                        else
                        {
                            foreach (var quota in registro.Intestatario.QuoteSoggettiReali)
                            {
                                // The share is the record's value times the sub-share percentage.
                                // For example, 50 × 33.3333 / 100 = 16.66665, which rounds to even
                                // at four decimals and gives 16.6666.
                                var quotaSoggettoFisico = Math.Round((registro.Ruolo * quota.Quota) / 100, 4);
                                CreaRiga(quota.Soggetto, registro.DataRiferimento, quotaSoggettoFisico, registro.TipoRuolo, registro.Intestatario?.SubentroUscita);
                            }
                        }
                    }
                }

                // Only generated rows are checked for coverage, because manual rows are appended
                // afterwards. The check runs only when periods exist, since Min and Max throw on
                // an empty list.
                AggiornaStatoRegistro(gestioni.Min(x => x.Inizio), gestioni.Max(x => x.Fine));
            }

            if (unita.RigheRegistroAnagrafeManuale.Count > 0)
            {
                foreach (var rigaManuale in unita.RigheRegistroAnagrafeManuale)
                {
                    CreaRiga(rigaManuale.Soggetto, rigaManuale.Ingresso, rigaManuale.Uscita, rigaManuale.Percentuale, rigaManuale.Ruolo);
                }
            }

            AggiornaStatoAnagrafiche();
        }

        private void AggiornaStatoRegistro(DateTime min, DateTime max)
        {
            // An open row (no Uscita) is treated as lasting to the end of the span. Overlapping
            // rows are merged before the gaps are measured. For example, with rows for days 1–90
            // and days 92–open, the 48-hour gap sets RegistroOK to false, while a gap of 24 hours
            // or less is tolerated.
            TimeRange anno = new TimeRange(min, max);

            var tps = new TimePeriodCollection();
            foreach (var riga in this.RegistroAnagrafe)
            {
                tps.Add(new TimeRange(riga.Ingresso, riga.Uscita.GetValueOrDefault(max)));
            }

            var combiner = new TimePeriodCombiner<TimeRange>();
            var combinedPeriods = combiner.CombinePeriods(tps);

            var gapCalculator = new TimeGapCalculator<TimeRange>();
            var gaps = gapCalculator.GetGaps(combinedPeriods, anno);

            RegistroOK = gaps.Count <= 0 || !gaps.Any(x => x.Duration > TimeSpan.FromHours(24));
        }

        public void AggiornaStatoAnagrafiche()
        {
            // An empty register counts as OK. This is the negation of RigaRegistroAnagrafe.DatiOK
            // applied to every row.
            AnagraficheOK = !RegistroAnagrafe.Any(x => StringUtils.AnyNullOrEmpty(x.Soggetto.Denominazione, x.Soggetto.CodiceFiscale) || x.Soggetto.Indirizzo == null || !x.Soggetto.Indirizzo.IsCompleto);
        }

        /// <summary>
        /// Manual rows are appended as given, with no merging, no zero-share filter and no
        /// duplicate check.
        /// </summary>
        private void CreaRiga(Soggetto soggetto, DateTime ingresso, DateTime? uscita, decimal quota, RuoloIntestatarioRegistroAnagrafe tipoRuolo)
        {
            RigaRegistroAnagrafe riga = new RigaRegistroAnagrafe();
            riga.Soggetto = soggetto;
            riga.Ingresso = ingresso;
            riga.Uscita = uscita;
            riga.Ruolo = tipoRuolo;
            riga.Quota = quota;
            RegistroAnagrafe.Add(riga);
        }

        /// <summary>
        /// The role cast maps by numeric value, so both role enums must keep matching underlying
        /// values.
        /// </summary>
        private void CreaRiga(Soggetto soggetto, DateTime dataRiferimento, decimal quota, RuoloIntestatario tipoRuolo, DateTime? dataUscitaIntestatario)
        {
            var rAnagrafici = RegistroAnagrafe.Where(x => x.Soggetto == soggetto).ToList();
            var ruoloAnagrafe = (RuoloIntestatarioRegistroAnagrafe)tipoRuolo;

            // A zero share never creates a row.
            if (rAnagrafici.Count == 0)
            {
                if (quota != 0)
                {
                    RigaRegistroAnagrafe r = new RigaRegistroAnagrafe();
                    r.Soggetto = soggetto;
                    r.Ingresso = dataRiferimento;
                    r.Ruolo = ruoloAnagrafe;
                    r.Quota = quota;
                    r.Uscita = dataUscitaIntestatario;
                    RegistroAnagrafe.Add(r);
                }
            }
            else
            {
                // An open row with the same start date, role and share is a repeat of this record.
                // It is left open and nothing is added, even when the holder has an exit date.
                var rAnag = rAnagrafici.Where(x => x.Ingresso == dataRiferimento && x.Ruolo == ruoloAnagrafe && x.Quota == quota && !x.Uscita.HasValue).FirstOrDefault();
                if (rAnag != null)
                {
                    rAnag.Ingresso = dataRiferimento;
                    rAnag.Uscita = null;
                    rAnag.Ruolo = ruoloAnagrafe;
                    rAnag.Quota = quota;
                }
                else
                {
                    // An open row with the same role and share but an earlier start continues
                    // unchanged. The new record's date is not stored, so records at day 1 and day
                    // 100, both 50% with the same role, yield one row from day 1. If the holder
                    // has an exit date, that row is closed with it.
                    var rQuotaNullAnag = rAnagrafici.Where(x => x.Ruolo == ruoloAnagrafe && x.Quota == quota && !x.Uscita.HasValue).FirstOrDefault();
                    if (rQuotaNullAnag == null)
                    {
                        if (quota != 0)
                        {
                            RigaRegistroAnagrafe r = new RigaRegistroAnagrafe();
                            r.Soggetto = soggetto;
                            r.Ingresso = dataRiferimento;
                            r.Ruolo = ruoloAnagrafe;
                            r.Quota = quota;
                            r.Uscita = dataUscitaIntestatario;
                            RegistroAnagrafe.Add(r);
                        }
                    }
                    else
                    {
                        if (dataUscitaIntestatario.HasValue)
                        {
                            rQuotaNullAnag.Uscita = dataUscitaIntestatario;
                        }
                    }
                }
            }

        }

        public void AggiornaStatoImpianti()
        {
            // Plants whose type is Assente are ignored for the count. ImpiantiCertificati is true
            // only if every present plant has complete data and some certification. With no
            // present plants it is false.
            if (SicurezzaImpianti.Any(x => x.TipoImpianto != TipoImpiantoSicurezza.Assente))
            {
                NumeroImpianti = SicurezzaImpianti.Count(x => x.TipoImpianto != TipoImpiantoSicurezza.Assente);
                ImpiantiCertificati = SicurezzaImpianti.Where(x => x.TipoImpianto != TipoImpiantoSicurezza.Assente).All(x => x.StatoDocumento == StatoCondizioneSicurezza.DatiCompilati && x.StatoCertificazione != StatoCertificazioneImpianto.Assente);
            }
            else
            {
                NumeroImpianti = 0;
                ImpiantiCertificati = false;
            }

            // The status checks run in order, and the first match wins. Errore is set when there
            // are no plants, or when no plant has both a type and a certification. This means a
            // present but uncertified plant alone does not cause Errore here.
            if (SicurezzaImpianti.Count == 0 || SicurezzaImpianti.All(x => x.TipoImpianto == TipoImpiantoSicurezza.Assente || x.StatoCertificazione == StatoCertificazioneImpianto.Assente))
            {
                StatoSicurezzaImpianti = StatoImpianti.Errore;
                return;
            }

            var impianti = SicurezzaImpianti.Where(x => x.TipoImpianto != TipoImpiantoSicurezza.Assente).ToList();

            // Incomplete data or a missing document date on any present plant outranks
            // self-certification.
            if (impianti.Any(x => x.StatoDocumento != StatoCondizioneSicurezza.DatiCompilati || !x.DataDocumento.HasValue))
            {
                StatoSicurezzaImpianti = StatoImpianti.Errore;
                return;
            }

            if (impianti.Any(x => x.StatoCertificazione == StatoCertificazioneImpianto.Autocertificazione))
            {
                StatoSicurezzaImpianti = StatoImpianti.Autocertificazione;
                return;
            }

            StatoSicurezzaImpianti = StatoImpianti.Ok;
        }

        private void AggionraStatoDatiCastali()
        {
            // Foglio, Mappale and Subalterno must all be non-null and non-empty.
            DatiCatastaliOK = !StringUtils.AnyNullOrEmpty(Unita.Foglio, Unita.Mappale, Unita.Subalterno);
        }

        public UnitaImmobiliare Unita { get; set; }
        public int NumeroImpianti { get; set; }
        public bool ImpiantiCertificati { get; private set; }
        public bool AnagraficheOK { get; private set; }
        public bool DatiCatastaliOK { get; private set; }
        public bool RegistroOK { get; private set; }
        public StatoImpianti StatoSicurezzaImpianti { get; private set; }
        public List<SicurezzaImpianto> SicurezzaImpianti { get; set; }
        public List<RigaRegistroAnagrafe> RegistroAnagrafe { get; set; }
        public string SoggettiInteressati
        {
            get
            {
                if (RegistroAnagrafe.Count == 0)
                {
                    return null;
                }

                // Names are sorted and joined with ", ". A subject with several rows appears once
                // per row. An empty register gives null rather than an empty string.
                return RegistroAnagrafe.OrderBy(x => x.Soggetto.Denominazione).Select(x => x.Soggetto.Denominazione).Aggregate((cur, next) => cur + ", " + next);
            }
        }
    }

    public class RigaRegistroAnagrafe
    {
        public Soggetto Soggetto { get; set; }
        public DateTime Ingresso { get; set; }
        public DateTime? Uscita { get; set; }
        public decimal Quota { get; set; }
        public RuoloIntestatarioRegistroAnagrafe Ruolo { get; set; }
        /// <summary>
        /// The same personal-data rule AggiornaStatoAnagrafiche applies to the whole register,
        /// evaluated for this row's subject.
        /// </summary>
        public bool DatiOK => !StringUtils.AnyNullOrEmpty(Soggetto.Denominazione, Soggetto.CodiceFiscale) && Soggetto.Indirizzo != null && Soggetto.Indirizzo.IsCompleto;
    }
    public class SicurezzaImpianto
    {
        public SicurezzaImpianto(UnitaImmobiliareCondizioneSicurezza item)
        {
            // A null item leaves every property at its default, so the plant reads as the default
            // type and states.
            if (item == null)
            {
                return;
            }

            Item = item;
            Categoria = item.Categoria;
            StatoDocumento = item.Stato;
            DataDocumento = item.DataRiferimento;
            TipoImpianto = item.TipoImpianto;
            StatoCertificazione = item.Certificazione;
        }
        public UnitaImmobiliareCondizioneSicurezza Item { get; set; }
        public string Categoria { get; set; }
        public StatoCondizioneSicurezza StatoDocumento { get; set; }
        public TipoImpiantoSicurezza TipoImpianto { get; set; }
        public StatoCertificazioneImpianto StatoCertificazione { get; set; }
        public DateTime? DataDocumento { get; set; }
    }
}
