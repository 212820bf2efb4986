/*
 * Builds an F24 payment file in fixed-width Entratel format from a ModelloF24. CreaF24 fills four
 * kinds of record: a header A with the condominium's data, a record M with payer and debit data,
 * one or more V records with the tax rows, and a trailer Z. GeneraFile then writes them with
 * FileHelpers in the order A, M, V, Z. CreaF24 must run before GeneraFile, or the records keep
 * their default values. Erario rows are grouped and sorted first. Up to six groups fit the single
 * RecordV, while more than six are split into chunks of six, each in its own V record collected in
 * RecordVCum.
 */
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using TormeRa.Model.Pagamenti.F24;
using FileHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Tracciati.AgenziaEntrate.F24
{
    /// <summary>
    /// Holds the records as mutable state shared between CreaF24 and GeneraFile; each property
    /// starts as a fresh default object, and one instance describes one payment.
    /// </summary>
    public class TracciatoF24Entratel
    {
        /// <summary>
        /// Header record; CreaF24 fills it with the condominium's tax code, name and address, every
        /// text passed through RimuoviCaratteriNonConsigliati and then SafeUpper.
        /// </summary>
        public RecordA RecordA { get; set; } = new RecordA();
        /// <summary>
        /// Record carrying the payer (taken from the administrator), the account IBAN, the overall
        /// debit and the payment date.
        /// </summary>
        public RecordM RecordM { get; set; } = new RecordM();
        /// <summary>
        /// Single V record, filled only when there are six or fewer grouped erario entries; on the
        /// chunked path it keeps its defaults and GeneraFile skips it because RecordVCum is then
        /// non-empty.
        /// </summary>
        public RecordV RecordV { get; set; } = new RecordV();
        /// <summary>
        /// Trailer record; CreaF24 sets only NumeroRecordV on it, to the number of V records
        /// GeneraFile will write.
        /// </summary>
        public RecordZ RecordZ { get; set; } = new RecordZ();
        /// <summary>
        /// V records built when there are more than six grouped erario entries, one per chunk of
        /// six; CreaF24 only adds to this list, so a second call on the same instance appends its
        /// records after the first call's.
        /// </summary>
        public List<RecordV> RecordVCum { get; set; } = new List<RecordV>();
        /// <summary>
        /// Maps m onto the records; it reads m.Condominio, m.Amministratore, m.ContoCorrente (only
        /// for a positive total) and the lists RigheErario, RigheInps, RigheRegione, RigheIci,
        /// RigheInail and RigheAltriEnti, which must all be non-null since they are counted and
        /// indexed directly.
        /// </summary>
        public void CreaF24(ModelloF24 m)
        {
            // The condominium is the taxpayer of record A; the same cleaned, upper-cased tax code
            // is repeated on record M and on every V record.
            RecordA.CodiceFiscale = CbiUtils.RimuoviCaratteriNonConsigliati(m.Condominio.CodiceFiscale).SafeUpper();
            // Name, town, province, street-and-number and postal code all come from the
            // condominium and go through the same two calls as the tax code.
            RecordA.DenominazioneNonFisica = CbiUtils.RimuoviCaratteriNonConsigliati(m.Condominio.DescrizioneEstesa).SafeUpper();
            RecordA.ComuneNonFisica = CbiUtils.RimuoviCaratteriNonConsigliati(m.Condominio.Indirizzo.Comune).SafeUpper();
            RecordA.ProvinciaNonFisica = CbiUtils.RimuoviCaratteriNonConsigliati(m.Condominio.Indirizzo.SiglaProvincia).SafeUpper();
            RecordA.IndirizzoNonFisica = CbiUtils.RimuoviCaratteriNonConsigliati(m.Condominio.Indirizzo.StampeViaCivico).SafeUpper();
            RecordA.CapNonFisica = CbiUtils.RimuoviCaratteriNonConsigliati(m.Condominio.Indirizzo.Cap).SafeUpper();

            RecordM.CodiceFiscale = CbiUtils.RimuoviCaratteriNonConsigliati(m.Condominio.CodiceFiscale).SafeUpper();
            // EsercizioCavallo is 0 when PeriodoImpostaCoincide is true and 1 otherwise.
            RecordM.EsercizioCavallo = m.PeriodoImpostaCoincide ? 0 : 1;
            // FlagVersante and TipoVersante are fixed at 1, and the payer fields below always come
            // from m.Amministratore.
            RecordM.FlagVersante = 1;
            // Tax code, surname, name and birthplace of the administrator are cleaned and
            // upper-cased like the record A text fields.
            RecordM.CodiceFiscaleVersante = CbiUtils.RimuoviCaratteriNonConsigliati(m.Amministratore.CodiceFiscale).SafeUpper();
            RecordM.TipoVersante = 1;
            RecordM.CognomeVersante = CbiUtils.RimuoviCaratteriNonConsigliati(m.Amministratore.Cognome).SafeUpper();
            RecordM.NomeVersante = CbiUtils.RimuoviCaratteriNonConsigliati(m.Amministratore.Nome).SafeUpper();
            // A null Sesso is treated as Maschio, so only an explicit value other than Maschio
            // yields "F".
            RecordM.SessoVersante = m.Amministratore.Sesso.GetValueOrDefault(Model.Anagrafiche.Sesso.Maschio) == Model.Anagrafiche.Sesso.Maschio ? "M" : "F";
            // The birth date is written as two-digit day, two-digit month and four-digit year with
            // no separators; a null date gives an empty string.
            RecordM.DataNascitaVersante = m.Amministratore.DataNascita.HasValue ? $"{m.Amministratore.DataNascita:ddMMyyyy}" : "";
            RecordM.ComuneNascitaVersante = CbiUtils.RimuoviCaratteriNonConsigliati(m.Amministratore.ComuneNascita).SafeUpper();
            RecordM.ProvinciaNascitaVersante = CbiUtils.RimuoviCaratteriNonConsigliati(m.Amministratore.ProvinciaNascita).SafeUpper();
            // Record M repeats the condominium's extended description as the non-natural-person
            // name.
            RecordM.DenominazioneNonFisica = CbiUtils.RimuoviCaratteriNonConsigliati(m.Condominio.DescrizioneEstesa).SafeUpper();
            // Only a positive total puts the IBAN on record M; a zero or negative total leaves
            // Iban untouched, does not read m.ContoCorrente, and forces SaldoDebito to "0,00".
            if (m.ImportoTotale > 0)
            {
                // IbanCbi is copied as is, without the cleaning and upper-casing applied to the
                // text fields.
                RecordM.Iban = m.ContoCorrente.IbanCbi;
                // it-IT with N2 uses a dot for thousands and a comma for decimals, so 1234.5
                // becomes "1.234,50"; the culture is fixed, so the output does not depend on the
                // machine's current culture.
                RecordM.SaldoDebito = m.ImportoTotale.ToString("N2", System.Globalization.CultureInfo.CreateSpecificCulture("it-IT"));
            }
            else
                RecordM.SaldoDebito = "0,00";
            // The payment date is copied unchanged; every V record receives the same value further
            // down.
            RecordM.DataVersamento = m.DataVersamento;

            // Erario rows that share CodiceTributo, AnnoRiferimento and Rateazione collapse into
            // one entry whose debit and credit are the sums of those rows. For example, two rows
            // with the same three keys and debits 100 and 50 give one entry with debit 150. The
            // result is sorted by the same three keys, so slot order is deterministic.
            var riferimenti = (from r in m.RigheErario
                               group r by new
                               {
                                   r.CodiceTributo,
                                   r.AnnoRiferimento,
                                   r.Rateazione,
                               }
                               into rG
                               select new
                               {
                                   // Each entry keeps its grouping key as Riferimenti, so later
                                   // code reads the tax code, year and rateazione through it.
                                   Riferimenti = rG.Key,
                                   ImportoCredito = rG.Sum(x => x.ImportoCredito),
                                   ImportoDebito = rG.Sum(x => x.ImportoDebito),
                               }).OrderBy(x => x.Riferimenti.CodiceTributo).ThenBy(x => x.Riferimenti.AnnoRiferimento).ThenBy(x => x.Riferimenti.Rateazione).ToList();

            // A V record has six erario slots, so more than six grouped entries take the chunked
            // path with one V record per six entries; six or fewer go into the single RecordV in
            // the else branch.
            if (riferimenti.Count > 6)
            {
                // i is the index of the first entry in the current chunk and num is how many
                // entries remain from i. With 14 entries the passes run with (i, num) = (0, 14),
                // (6, 8), (12, 2), producing three records.
                int i = 0; int num = riferimenti.Count;
                // A do-while fits here because this branch is entered only with more than six
                // entries, so the first pass always has data.
                do
                {
                    // Each chunk record gets the condominium tax code and Progressivo 1.
                    var rv = new RecordV()
                    {
                        CodiceFiscale = CbiUtils.RimuoviCaratteriNonConsigliati(m.Condominio.CodiceFiscale).SafeUpper(),
                        Progressivo = 1,
                    };

                    // Slot k is filled only when at least k entries remain, which also keeps index
                    // i+k-1 inside the list. On a last chunk with num = 2 only slots 1 and 2 are
                    // set, and slots 3 to 6 keep their defaults.
                    if (num > 0)
                    {
                        rv.CodiceTributo1 = riferimenti[i].Riferimenti.CodiceTributo;
                        rv.RateRegioneProv1 = riferimenti[i].Riferimenti.Rateazione;
                        rv.AnnoRif1 = riferimenti[i].Riferimenti.AnnoRiferimento;
                        rv.ImportoDebito1 = riferimenti[i].ImportoDebito;
                        rv.ImportoCredito1 = riferimenti[i].ImportoCredito;
                    }
                    if (num > 1)
                    {
                        rv.CodiceTributo2 = riferimenti[i + 1].Riferimenti.CodiceTributo;
                        rv.RateRegioneProv2 = riferimenti[i + 1].Riferimenti.Rateazione;
                        rv.AnnoRif2 = riferimenti[i + 1].Riferimenti.AnnoRiferimento;
                        rv.ImportoDebito2 = riferimenti[i + 1].ImportoDebito;
                        rv.ImportoCredito2 = riferimenti[i + 1].ImportoCredito;
                    }
                    if (num > 2)
                    {
                        rv.CodiceTributo3 = riferimenti[i + 2].Riferimenti.CodiceTributo;
                        rv.RateRegioneProv3 = riferimenti[i + 2].Riferimenti.Rateazione;
                        rv.AnnoRif3 = riferimenti[i + 2].Riferimenti.AnnoRiferimento;
                        rv.ImportoDebito3 = riferimenti[i + 2].ImportoDebito;
                        rv.ImportoCredito3 = riferimenti[i + 2].ImportoCredito;
                    }
                    if (num > 3)
                    {
                        rv.CodiceTributo4 = riferimenti[i + 3].Riferimenti.CodiceTributo;
                        rv.RateRegioneProv4 = riferimenti[i + 3].Riferimenti.Rateazione;
                        rv.AnnoRif4 = riferimenti[i + 3].Riferimenti.AnnoRiferimento;
                        rv.ImportoDebito4 = riferimenti[i + 3].ImportoDebito;
                        rv.ImportoCredito4 = riferimenti[i + 3].ImportoCredito;
                    }
                    if (num > 4)
                    {
                        rv.CodiceTributo5 = riferimenti[i + 4].Riferimenti.CodiceTributo;
                        rv.RateRegioneProv5 = riferimenti[i + 4].Riferimenti.Rateazione;
                        rv.AnnoRif5 = riferimenti[i + 4].Riferimenti.AnnoRiferimento;
                        rv.ImportoDebito5 = riferimenti[i + 4].ImportoDebito;
                        rv.ImportoCredito5 = riferimenti[i + 4].ImportoCredito;
                    }
                    if (num > 5)
                    {
                        rv.CodiceTributo6 = riferimenti[i + 5].Riferimenti.CodiceTributo;
                        rv.RateRegioneProv6 = riferimenti[i + 5].Riferimenti.Rateazione;
                        rv.AnnoRif6 = riferimenti[i + 5].Riferimenti.AnnoRiferimento;
                        rv.ImportoDebito6 = riferimenti[i + 5].ImportoDebito;
                        rv.ImportoCredito6 = riferimenti[i + 5].ImportoCredito;
                    }
                    // Erario totals on each record cover only its own chunk.
                    if (num > 0)
                    {
                        if (riferimenti.Count > 6)
                        {
                            decimal credito = default, debito = default;
                            // x walks positions i to i+5, and positions past the end are skipped.
                            // For the last chunk of 14 entries, only entries 12 and 13 are added.
                            for (int x = i; x < i + 6; x++)
                            {
                                if (x < riferimenti.Count)
                                {
                                    credito += riferimenti[x].ImportoCredito;
                                    debito += riferimenti[x].ImportoDebito;
                                }
                            }
                            rv.TotaleDebitoErario = debito;
                            rv.TotaleCreditoErario = credito;
                            // The sign is "N" when credits exceed debits and "P" otherwise,
                            // including when they are equal; SaldoErario holds the absolute
                            // difference, so debit 100 and credit 150 give "N" and 50.
                            rv.SegnoSaldoErario = rv.TotaleDebitoErario - rv.TotaleCreditoErario < 0 ? "N" : "P";
                            rv.SaldoErario = Math.Abs(rv.TotaleDebitoErario - rv.TotaleCreditoErario);
                        }
                    }

                    // Unlike erario entries, INPS rows are not chunked: every chunk record
                    // receives the same first four rows of m.RigheInps, and rows beyond the fourth
                    // get no slot.
                    if (m.RigheInps.Count > 0)
                    {
                        // rI is the row at position 0; positions 1 to 3 follow the same mapping
                        // into slots 2 to 4.
                        var rI = m.RigheInps[0];
                        rv.CodiceSedeInps1 = rI.CodiceSede;
                        rv.CausaleContributoInps1 = rI.CausaleTributo;
                        rv.MatricolaInps1 = rI.MatricolaInps;
                        // Period strings join month and year with no separator, exactly as the
                        // model holds them, so any padding must already be present in MeseInizio,
                        // AnnoInizio, MeseFine and AnnoFine.
                        rv.PeriodoDaInps1 = $"{rI.MeseInizio}{rI.AnnoInizio}";
                        rv.PeriodoAInps1 = $"{rI.MeseFine}{rI.AnnoFine}";
                        rv.ImportoDebitoInps1 = rI.ImportoDebito;
                        rv.ImportoCreditoInps1 = rI.ImportoCredito;
                    }
                    if (m.RigheInps.Count > 1)
                    {
                        var rI = m.RigheInps[1];
                        rv.CodiceSedeInps2 = rI.CodiceSede;
                        rv.CausaleContributoInps2 = rI.CausaleTributo;
                        rv.MatricolaInps2 = rI.MatricolaInps;
                        rv.PeriodoDaInps2 = $"{rI.MeseInizio}{rI.AnnoInizio}";
                        rv.PeriodoAInps2 = $"{rI.MeseFine}{rI.AnnoFine}";
                        rv.ImportoDebitoInps2 = rI.ImportoDebito;
                        rv.ImportoCreditoInps2 = rI.ImportoCredito;
                    }
                    if (m.RigheInps.Count > 2)
                    {
                        var rI = m.RigheInps[2];
                        rv.CodiceSedeInps3 = rI.CodiceSede;
                        rv.CausaleContributoInps3 = rI.CausaleTributo;
                        rv.MatricolaInps3 = rI.MatricolaInps;
                        rv.PeriodoDaInps3 = $"{rI.MeseInizio}{rI.AnnoInizio}";
                        rv.PeriodoAInps3 = $"{rI.MeseFine}{rI.AnnoFine}";
                        rv.ImportoDebitoInps3 = rI.ImportoDebito;
                        rv.ImportoCreditoInps3 = rI.ImportoCredito;
                    }
                    if (m.RigheInps.Count > 3)
                    {
                        var rI = m.RigheInps[3];
                        rv.CodiceSedeInps4 = rI.CodiceSede;
                        rv.CausaleContributoInps4 = rI.CausaleTributo;
                        rv.MatricolaInps4 = rI.MatricolaInps;
                        rv.PeriodoDaInps4 = $"{rI.MeseInizio}{rI.AnnoInizio}";
                        rv.PeriodoAInps4 = $"{rI.MeseFine}{rI.AnnoFine}";
                        rv.ImportoDebitoInps4 = rI.ImportoDebito;
                        rv.ImportoCreditoInps4 = rI.ImportoCredito;
                    }
                    // INPS totals sum every row of m.RigheInps, including rows past the fourth
                    // that have no slot, and the same totals are repeated on each chunk record.
                    if (m.RigheInps.Count > 0)
                    {
                        rv.TotaleDebitoInps = m.RigheInps.Sum(x => x.ImportoDebito);
                        rv.TotaleCreditoInps = m.RigheInps.Sum(x => x.ImportoCredito);
                        rv.SegnoSaldoInps = rv.TotaleDebitoInps - rv.TotaleCreditoInps < 0 ? "N" : "P";
                        rv.SaldoInps = Math.Abs(rv.TotaleDebitoInps - rv.TotaleCreditoInps);
                    }

                    // Region rows follow the same pattern, with up to four slots and the same rows
                    // on every chunk record; MeseRiferimento is written into the rateazione field.
                    if (m.RigheRegione.Count > 0)
                    {
                        var rr = m.RigheRegione[0];
                        rv.CodiceRegione1 = rr.CodiceRegione;
                        rv.CodiceTributoRegione1 = rr.CodiceTributo;
                        rv.RateazioneRegione1 = rr.MeseRiferimento;
                        rv.AnnoRifRegione1 = rr.AnnoRiferimento;
                        rv.ImportoDebitoRegione1 = rr.ImportoDebito;
                        rv.ImportoCreditoRegione1 = rr.ImportoCredito;
                    }
                    if (m.RigheRegione.Count > 1)
                    {
                        var rr = m.RigheRegione[1];
                        rv.CodiceRegione2 = rr.CodiceRegione;
                        rv.CodiceTributoRegione2 = rr.CodiceTributo;
                        rv.RateazioneRegione2 = rr.MeseRiferimento;
                        rv.AnnoRifRegione2 = rr.AnnoRiferimento;
                        rv.ImportoDebitoRegione2 = rr.ImportoDebito;
                        rv.ImportoCreditoRegione2 = rr.ImportoCredito;
                    }
                    if (m.RigheRegione.Count > 2)
                    {
                        var rr = m.RigheRegione[2];
                        rv.CodiceRegione3 = rr.CodiceRegione;
                        rv.CodiceTributoRegione3 = rr.CodiceTributo;
                        rv.RateazioneRegione3 = rr.MeseRiferimento;
                        rv.AnnoRifRegione3 = rr.AnnoRiferimento;
                        rv.ImportoDebitoRegione3 = rr.ImportoDebito;
                        rv.ImportoCreditoRegione3 = rr.ImportoCredito;
                    }
                    if (m.RigheRegione.Count > 3)
                    {
                        var rr = m.RigheRegione[3];
                        rv.CodiceRegione4 = rr.CodiceRegione;
                        rv.CodiceTributoRegione4 = rr.CodiceTributo;
                        rv.RateazioneRegione4 = rr.MeseRiferimento;
                        rv.AnnoRifRegione4 = rr.AnnoRiferimento;
                        rv.ImportoDebitoRegione4 = rr.ImportoDebito;
                        rv.ImportoCreditoRegione4 = rr.ImportoCredito;
                    }
                    // Region totals span all of m.RigheRegione and use the same N/P sign rule and
                    // absolute balance as the other sections.
                    if (m.RigheRegione.Count > 0)
                    {
                        rv.TotaleDebitoRegioni = m.RigheRegione.Sum(x => x.ImportoDebito);
                        rv.TotaleCreditoRegioni = m.RigheRegione.Sum(x => x.ImportoCredito);
                        rv.SegnoSaldoRegioni = rv.TotaleDebitoRegioni - rv.TotaleCreditoRegioni < 0 ? "N" : "P";
                        rv.SaldoRegioni = Math.Abs(rv.TotaleDebitoRegioni - rv.TotaleCreditoRegioni);
                    }

                    // IMU slots take up to four rows of m.RigheIci, and the boolean flags
                    // Ravvedimento, ImmobiliVariati, Acconto and Saldo are written as 1 or 0.
                    if (m.RigheIci.Count > 0)
                    {
                        var ri = m.RigheIci[0];
                        rv.CodiceEnteImu1 = ri.CodiceEnte;
                        rv.FlagRavvImu1 = ri.Ravvedimento ? 1 : 0;
                        rv.FlagImmobiliImu1 = ri.ImmobiliVariati ? 1 : 0;
                        rv.FlagAccontoImu1 = ri.Acconto ? 1 : 0;
                        rv.FlagSaldoImu1 = ri.Saldo ? 1 : 0;
                        rv.NumeroImmobiliImu1 = ri.NumeroFabbricati;
                        rv.DetrazioneAbitazioneImu1 = ri.DetrazioneIci;
                        rv.CodiceTributoImu1 = ri.CodiceTributo;
                        rv.RateazioneImu1 = ri.MeseRiferimento;
                        rv.AnnoRifImu1 = ri.AnnoRiferimento;
                        rv.ImportoDebitoImu1 = ri.ImportoDebito;
                        rv.ImportoCreditoImu1 = ri.ImportoCredito;
                    }
                    if (m.RigheIci.Count > 1)
                    {
                        var ri = m.RigheIci[1];
                        rv.CodiceEnteImu2 = ri.CodiceEnte;
                        rv.FlagRavvImu2 = ri.Ravvedimento ? 1 : 0;
                        rv.FlagImmobiliImu2 = ri.ImmobiliVariati ? 1 : 0;
                        rv.FlagAccontoImu2 = ri.Acconto ? 1 : 0;
                        rv.FlagSaldoImu2 = ri.Saldo ? 1 : 0;
                        rv.NumeroImmobiliImu2 = ri.NumeroFabbricati;
                        rv.DetrazioneAbitazioneImu2 = ri.DetrazioneIci;
                        rv.CodiceTributoImu2 = ri.CodiceTributo;
                        rv.RateazioneImu2 = ri.MeseRiferimento;
                        rv.AnnoRifImu2 = ri.AnnoRiferimento;
                        rv.ImportoDebitoImu2 = ri.ImportoDebito;
                        rv.ImportoCreditoImu2 = ri.ImportoCredito;
                    }
                    if (m.RigheIci.Count > 2)
                    {
                        var ri = m.RigheIci[2];
                        rv.CodiceEnteImu3 = ri.CodiceEnte;
                        rv.FlagRavvImu3 = ri.Ravvedimento ? 1 : 0;
                        rv.FlagImmobiliImu3 = ri.ImmobiliVariati ? 1 : 0;
                        rv.FlagAccontoImu3 = ri.Acconto ? 1 : 0;
                        rv.FlagSaldoImu3 = ri.Saldo ? 1 : 0;
                        rv.NumeroImmobiliImu3 = ri.NumeroFabbricati;
                        rv.DetrazioneAbitazioneImu3 = ri.DetrazioneIci;
                        rv.CodiceTributoImu3 = ri.CodiceTributo;
                        rv.RateazioneImu3 = ri.MeseRiferimento;
                        rv.AnnoRifImu3 = ri.AnnoRiferimento;
                        rv.ImportoDebitoImu3 = ri.ImportoDebito;
                        rv.ImportoCreditoImu3 = ri.ImportoCredito;
                    }
                    if (m.RigheIci.Count > 3)
                    {
                        var ri = m.RigheIci[3];
                        rv.CodiceEnteImu4 = ri.CodiceEnte;
                        rv.FlagRavvImu4 = ri.Ravvedimento ? 1 : 0;
                        rv.FlagImmobiliImu4 = ri.ImmobiliVariati ? 1 : 0;
                        rv.FlagAccontoImu4 = ri.Acconto ? 1 : 0;
                        rv.FlagSaldoImu4 = ri.Saldo ? 1 : 0;
                        rv.NumeroImmobiliImu4 = ri.NumeroFabbricati;
                        rv.DetrazioneAbitazioneImu4 = ri.DetrazioneIci;
                        rv.CodiceTributoImu4 = ri.CodiceTributo;
                        rv.RateazioneImu4 = ri.MeseRiferimento;
                        rv.AnnoRifImu4 = ri.AnnoRiferimento;
                        rv.ImportoDebitoImu4 = ri.ImportoDebito;
                        rv.ImportoCreditoImu4 = ri.ImportoCredito;
                    }
                    // IMU totals cover every row of m.RigheIci, not just the four that have slots.
                    if (m.RigheIci.Count > 0)
                    {
                        rv.TotaleDebitoImu = m.RigheIci.Sum(x => x.ImportoDebito);
                        rv.TotaleCreditoImu = m.RigheIci.Sum(x => x.ImportoCredito);
                        rv.SegnoSaldoImu = rv.TotaleDebitoImu - rv.TotaleCreditoImu < 0 ? "N" : "P";
                        rv.SaldoImu = Math.Abs(rv.TotaleDebitoImu - rv.TotaleCreditoImu);
                    }

                    // INAIL has three slots, and PosizioneAssicurativa is written into the
                    // CodiceDitta field.
                    if (m.RigheInail.Count > 0)
                    {
                        var ri = m.RigheInail[0];
                        rv.CodiceSedeInail1 = ri.CodiceSede;
                        rv.CodiceDittaInail1 = ri.PosizioneAssicurativa;
                        rv.CodiceControlloDittaInail1 = ri.CodiceControllo;
                        rv.NumeroRifInail1 = ri.NumeroRiferimento;
                        rv.CausaleInail1 = ri.Causale;
                        rv.ImportoDebitoInail1 = ri.ImportoDebito;
                        rv.ImportoCreditoInail1 = ri.ImportoCredito;
                    }
                    if (m.RigheInail.Count > 1)
                    {
                        var ri = m.RigheInail[1];
                        rv.CodiceSedeInail2 = ri.CodiceSede;
                        rv.CodiceDittaInail2 = ri.PosizioneAssicurativa;
                        rv.CodiceControlloDittaInail2 = ri.CodiceControllo;
                        rv.NumeroRifInail2 = ri.NumeroRiferimento;
                        rv.CausaleInail2 = ri.Causale;
                        rv.ImportoDebitoInail2 = ri.ImportoDebito;
                        rv.ImportoCreditoInail2 = ri.ImportoCredito;
                    }
                    if (m.RigheInail.Count > 2)
                    {
                        var ri = m.RigheInail[2];
                        rv.CodiceSedeInail3 = ri.CodiceSede;
                        rv.CodiceDittaInail3 = ri.PosizioneAssicurativa;
                        rv.CodiceControlloDittaInail3 = ri.CodiceControllo;
                        rv.NumeroRifInail3 = ri.NumeroRiferimento;
                        rv.CausaleInail3 = ri.Causale;
                        rv.ImportoDebitoInail3 = ri.ImportoDebito;
                        rv.ImportoCreditoInail3 = ri.ImportoCredito;
                    }
                    // INAIL totals cover every row of m.RigheInail, including any past the third.
                    if (m.RigheInail.Count > 0)
                    {
                        rv.TotaleDebitoInail = m.RigheInail.Sum(x => x.ImportoDebito);
                        rv.TotaleCreditoInail = m.RigheInail.Sum(x => x.ImportoCredito);
                        rv.SegnoSaldoInail = rv.TotaleDebitoInail - rv.TotaleCreditoInail < 0 ? "N" : "P";
                        rv.SaldoInail = Math.Abs(rv.TotaleDebitoInail - rv.TotaleCreditoInail);
                    }

                    // The other-entities section has a single CodiceEnteAltri, taken from the
                    // first row, and two row slots; a second row lands in slot 2 under the first
                    // row's entity code.
                    if (m.RigheAltriEnti.Count > 0)
                    {
                        rv.CodiceEnteAltri = m.RigheAltriEnti[0].CodiceEnte;
                        var ri = m.RigheAltriEnti[0];
                        rv.CodiceSedeAltri1 = ri.CodiceSede;
                        rv.CausaleContributoAltri1 = ri.CausaleTributo;
                        rv.CodicePosizioneAltri1 = ri.CodicePosizione;
                        rv.PeriodoRifDaAltri1 = $"{ri.MeseInizio}{ri.AnnoInizio}";
                        rv.PeriodoRifAAltri1 = $"{ri.MeseFine}{ri.AnnoFine}";
                        rv.ImportoDebitoAltri1 = ri.ImportoDebito;
                        rv.ImportoCreditoAltri1 = ri.ImportoCredito;
                    }
                    if (m.RigheAltriEnti.Count > 1)
                    {
                        var ri = m.RigheAltriEnti[1];
                        rv.CodiceSedeAltri2 = ri.CodiceSede;
                        rv.CausaleContributoAltri2 = ri.CausaleTributo;
                        rv.CodicePosizioneAltri2 = ri.CodicePosizione;
                        rv.PeriodoRifDaAltri2 = $"{ri.MeseInizio}{ri.AnnoInizio}";
                        rv.PeriodoRifAAltri2 = $"{ri.MeseFine}{ri.AnnoFine}";
                        rv.ImportoDebitoAltri2 = ri.ImportoDebito;
                        rv.ImportoCreditoAltri2 = ri.ImportoCredito;
                    }
                    // These totals cover all of m.RigheAltriEnti, not just the two rows with
                    // slots.
                    if (m.RigheAltriEnti.Count > 0)
                    {
                        rv.TotaleDebitoAltri = m.RigheAltriEnti.Sum(x => x.ImportoDebito);
                        rv.TotaleCreditoAltri = m.RigheAltriEnti.Sum(x => x.ImportoCredito);
                        rv.SegnoSaldoAltri = rv.TotaleDebitoAltri - rv.TotaleCreditoAltri < 0 ? "N" : "P";
                        rv.SaldoAltri = Math.Abs(rv.TotaleDebitoAltri - rv.TotaleCreditoAltri);
                    }

                    // With a positive total, each chunk record's final balance is its debit totals
                    // minus its credit totals across the six sections. Erario is counted for this
                    // chunk only and the other sections in full, and the result is not made
                    // absolute, so it can be negative. For example, erario debit 300 and credit
                    // 100 plus INPS debit 50 give 250. A zero or negative total sets 0.
                    if (m.ImportoTotale > 0)
                    {
                        // Grouping never yields more entries than rows, so on this path
                        // m.RigheErario.Count is also above six and the per-record formula is the
                        // one applied.
                        if (m.RigheErario.Count > 6)
                            rv.SaldoFinaleF24 = rv.TotaleDebitoAltri + rv.TotaleDebitoErario + rv.TotaleDebitoImu + rv.TotaleDebitoInail + rv.TotaleDebitoInps + rv.TotaleDebitoRegioni - (rv.TotaleCreditoAltri + rv.TotaleCreditoErario + rv.TotaleCreditoImu + rv.TotaleCreditoInail + rv.TotaleCreditoInps + rv.TotaleCreditoRegioni);
                        else
                            rv.SaldoFinaleF24 = m.ImportoTotale;
                    }
                    else
                        rv.SaldoFinaleF24 = 0;

                    // Each chunk record carries the same payment date as record M.
                    rv.DataVersamento = m.DataVersamento;

                    // The record is stored only after every section is set; then i advances by six
                    // and num is recomputed from the full entry count.
                    RecordVCum.Add(rv);
                    i += 6;
                    // With 12 entries, after the second pass i is 12 and num is 0, so the while
                    // test fails and exactly two records exist.
                    num = riferimenti.Count - i;
                }
                while (i < riferimenti.Count);

                // The trailer count equals RecordVCum's length, for example 3 for 14 entries on a
                // fresh instance.
                RecordZ.NumeroRecordV = RecordVCum.Count();
            }
            else
            {
                // Six or fewer grouped entries, including none, all go into the single RecordV,
                // again with Progressivo 1.
                RecordV.CodiceFiscale = CbiUtils.RimuoviCaratteriNonConsigliati(m.Condominio.CodiceFiscale).SafeUpper();
                RecordV.Progressivo = 1;
                // This uses the same slot rule as the chunked path but indexed from zero: with 4
                // entries, slots 1 to 4 are filled and slots 5 and 6 keep their defaults.
                if (riferimenti.Count() > 0)
                {
                    RecordV.CodiceTributo1 = riferimenti[0].Riferimenti.CodiceTributo;
                    RecordV.RateRegioneProv1 = riferimenti[0].Riferimenti.Rateazione;
                    RecordV.AnnoRif1 = riferimenti[0].Riferimenti.AnnoRiferimento;
                    RecordV.ImportoDebito1 = riferimenti[0].ImportoDebito;
                    RecordV.ImportoCredito1 = riferimenti[0].ImportoCredito;
                }
                if (riferimenti.Count() > 1)
                {
                    RecordV.CodiceTributo2 = riferimenti[1].Riferimenti.CodiceTributo;
                    RecordV.RateRegioneProv2 = riferimenti[1].Riferimenti.Rateazione;
                    RecordV.AnnoRif2 = riferimenti[1].Riferimenti.AnnoRiferimento;
                    RecordV.ImportoDebito2 = riferimenti[1].ImportoDebito;
                    RecordV.ImportoCredito2 = riferimenti[1].ImportoCredito;
                }
                if (riferimenti.Count() > 2)
                {
                    RecordV.CodiceTributo3 = riferimenti[2].Riferimenti.CodiceTributo;
                    RecordV.RateRegioneProv3 = riferimenti[2].Riferimenti.Rateazione;
                    RecordV.AnnoRif3 = riferimenti[2].Riferimenti.AnnoRiferimento;
                    RecordV.ImportoDebito3 = riferimenti[2].ImportoDebito;
                    RecordV.ImportoCredito3 = riferimenti[2].ImportoCredito;
                }
                if (riferimenti.Count() > 3)
                {
                    RecordV.CodiceTributo4 = riferimenti[3].Riferimenti.CodiceTributo;
                    RecordV.RateRegioneProv4 = riferimenti[3].Riferimenti.Rateazione;
                    RecordV.AnnoRif4 = riferimenti[3].Riferimenti.AnnoRiferimento;
                    RecordV.ImportoDebito4 = riferimenti[3].ImportoDebito;
                    RecordV.ImportoCredito4 = riferimenti[3].ImportoCredito;
                }
                if (riferimenti.Count() > 4)
                {
                    RecordV.CodiceTributo5 = riferimenti[4].Riferimenti.CodiceTributo;
                    RecordV.RateRegioneProv5 = riferimenti[4].Riferimenti.Rateazione;
                    RecordV.AnnoRif5 = riferimenti[4].Riferimenti.AnnoRiferimento;
                    RecordV.ImportoDebito5 = riferimenti[4].ImportoDebito;
                    RecordV.ImportoCredito5 = riferimenti[4].ImportoCredito;
                }
                if (riferimenti.Count() > 5)
                {
                    RecordV.CodiceTributo6 = riferimenti[5].Riferimenti.CodiceTributo;
                    RecordV.RateRegioneProv6 = riferimenti[5].Riferimenti.Rateazione;
                    RecordV.AnnoRif6 = riferimenti[5].Riferimenti.AnnoRiferimento;
                    RecordV.ImportoDebito6 = riferimenti[5].ImportoDebito;
                    RecordV.ImportoCredito6 = riferimenti[5].ImportoCredito;
                }
                // Here erario totals are summed over all grouped entries, which equals the sum
                // over all erario rows; with no entries, the erario totals, sign and balance are
                // left unset.
                if (riferimenti.Count() > 0)
                {
                    RecordV.TotaleDebitoErario = riferimenti.Sum(x => x.ImportoDebito);
                    RecordV.TotaleCreditoErario = riferimenti.Sum(x => x.ImportoCredito);
                    RecordV.SegnoSaldoErario = RecordV.TotaleDebitoErario - RecordV.TotaleCreditoErario < 0 ? "N" : "P";
                    RecordV.SaldoErario = Math.Abs(RecordV.TotaleDebitoErario - RecordV.TotaleCreditoErario);
                }

                // The remaining sections repeat the chunked path: the same slot counts, and totals
                // over every row of each list.
                if (m.RigheInps.Count > 0)
                {
                    var ri = m.RigheInps[0];
                    RecordV.CodiceSedeInps1 = ri.CodiceSede;
                    RecordV.CausaleContributoInps1 = ri.CausaleTributo;
                    RecordV.MatricolaInps1 = ri.MatricolaInps;
                    RecordV.PeriodoDaInps1 = $"{ri.MeseInizio}{ri.AnnoInizio}";
                    RecordV.PeriodoAInps1 = $"{ri.MeseFine}{ri.AnnoFine}";
                    RecordV.ImportoDebitoInps1 = ri.ImportoDebito;
                    RecordV.ImportoCreditoInps1 = ri.ImportoCredito;
                }
                if (m.RigheInps.Count > 1)
                {
                    var ri = m.RigheInps[1];
                    RecordV.CodiceSedeInps2 = ri.CodiceSede;
                    RecordV.CausaleContributoInps2 = ri.CausaleTributo;
                    RecordV.MatricolaInps2 = ri.MatricolaInps;
                    RecordV.PeriodoDaInps2 = $"{ri.MeseInizio}{ri.AnnoInizio}";
                    RecordV.PeriodoAInps2 = $"{ri.MeseFine}{ri.AnnoFine}";
                    RecordV.ImportoDebitoInps2 = ri.ImportoDebito;
                    RecordV.ImportoCreditoInps2 = ri.ImportoCredito;
                }
                if (m.RigheInps.Count > 2)
                {
                    var ri = m.RigheInps[2];
                    RecordV.CodiceSedeInps3 = ri.CodiceSede;
                    RecordV.CausaleContributoInps3 = ri.CausaleTributo;
                    RecordV.MatricolaInps3 = ri.MatricolaInps;
                    RecordV.PeriodoDaInps3 = $"{ri.MeseInizio}{ri.AnnoInizio}";
                    RecordV.PeriodoAInps3 = $"{ri.MeseFine}{ri.AnnoFine}";
                    RecordV.ImportoDebitoInps3 = ri.ImportoDebito;
                    RecordV.ImportoCreditoInps3 = ri.ImportoCredito;
                }
                if (m.RigheInps.Count > 3)
                {
                    var ri = m.RigheInps[3];
                    RecordV.CodiceSedeInps4 = ri.CodiceSede;
                    RecordV.CausaleContributoInps4 = ri.CausaleTributo;
                    RecordV.MatricolaInps4 = ri.MatricolaInps;
                    RecordV.PeriodoDaInps4 = $"{ri.MeseInizio}{ri.AnnoInizio}";
                    RecordV.PeriodoAInps4 = $"{ri.MeseFine}{ri.AnnoFine}";
                    RecordV.ImportoDebitoInps4 = ri.ImportoDebito;
                    RecordV.ImportoCreditoInps4 = ri.ImportoCredito;
                }
                if (m.RigheInps.Count > 0)
                {
                    RecordV.TotaleDebitoInps = m.RigheInps.Sum(x => x.ImportoDebito);
                    RecordV.TotaleCreditoInps = m.RigheInps.Sum(x => x.ImportoCredito);
                    RecordV.SegnoSaldoInps = RecordV.TotaleDebitoInps - RecordV.TotaleCreditoInps < 0 ? "N" : "P";
                    RecordV.SaldoInps = Math.Abs(RecordV.TotaleDebitoInps - RecordV.TotaleCreditoInps);
                }

                if (m.RigheRegione.Count > 0)
                {
                    var ri = m.RigheRegione[0];
                    RecordV.CodiceRegione1 = ri.CodiceRegione;
                    RecordV.CodiceTributoRegione1 = ri.CodiceTributo;
                    RecordV.RateazioneRegione1 = ri.MeseRiferimento;
                    RecordV.AnnoRifRegione1 = ri.AnnoRiferimento;
                    RecordV.ImportoDebitoRegione1 = ri.ImportoDebito;
                    RecordV.ImportoCreditoRegione1 = ri.ImportoCredito;
                }
                if (m.RigheRegione.Count > 1)
                {
                    var ri = m.RigheRegione[1];
                    RecordV.CodiceRegione2 = ri.CodiceRegione;
                    RecordV.CodiceTributoRegione2 = ri.CodiceTributo;
                    RecordV.RateazioneRegione2 = ri.MeseRiferimento;
                    RecordV.AnnoRifRegione2 = ri.AnnoRiferimento;
                    RecordV.ImportoDebitoRegione2 = ri.ImportoDebito;
                    RecordV.ImportoCreditoRegione2 = ri.ImportoCredito;
                }
                if (m.RigheRegione.Count > 2)
                {
                    var ri = m.RigheRegione[2];
                    RecordV.CodiceRegione3 = ri.CodiceRegione;
                    RecordV.CodiceTributoRegione3 = ri.CodiceTributo;
                    RecordV.RateazioneRegione3 = ri.MeseRiferimento;
                    RecordV.AnnoRifRegione3 = ri.AnnoRiferimento;
                    RecordV.ImportoDebitoRegione3 = ri.ImportoDebito;
                    RecordV.ImportoCreditoRegione3 = ri.ImportoCredito;
                }
                if (m.RigheRegione.Count > 3)
                {
                    var ri = m.RigheRegione[3];
                    RecordV.CodiceRegione4 = ri.CodiceRegione;
                    RecordV.CodiceTributoRegione4 = ri.CodiceTributo;
                    RecordV.RateazioneRegione4 = ri.MeseRiferimento;
                    RecordV.AnnoRifRegione4 = ri.AnnoRiferimento;
                    RecordV.ImportoDebitoRegione4 = ri.ImportoDebito;
                    RecordV.ImportoCreditoRegione4 = ri.ImportoCredito;
                }
                if (m.RigheRegione.Count > 0)
                {
                    RecordV.TotaleDebitoRegioni = m.RigheRegione.Sum(x => x.ImportoDebito);
                    RecordV.TotaleCreditoRegioni = m.RigheRegione.Sum(x => x.ImportoCredito);
                    RecordV.SegnoSaldoRegioni = RecordV.TotaleDebitoRegioni - RecordV.TotaleCreditoRegioni < 0 ? "N" : "P";
                    RecordV.SaldoRegioni = Math.Abs(RecordV.TotaleDebitoRegioni - RecordV.TotaleCreditoRegioni);
                }

                if (m.RigheIci.Count > 0)
                {
                    var ri = m.RigheIci[0];
                    RecordV.CodiceEnteImu1 = ri.CodiceEnte;
                    RecordV.FlagRavvImu1 = ri.Ravvedimento ? 1 : 0;
                    RecordV.FlagImmobiliImu1 = ri.ImmobiliVariati ? 1 : 0;
                    RecordV.FlagAccontoImu1 = ri.Acconto ? 1 : 0;
                    RecordV.FlagSaldoImu1 = ri.Saldo ? 1 : 0;
                    RecordV.NumeroImmobiliImu1 = ri.NumeroFabbricati;
                    RecordV.DetrazioneAbitazioneImu1 = ri.DetrazioneIci;
                    RecordV.CodiceTributoImu1 = ri.CodiceTributo;
                    RecordV.RateazioneImu1 = ri.MeseRiferimento;
                    RecordV.AnnoRifImu1 = ri.AnnoRiferimento;
                    RecordV.ImportoDebitoImu1 = ri.ImportoDebito;
                    RecordV.ImportoCreditoImu1 = ri.ImportoCredito;
                }
                if (m.RigheIci.Count > 1)
                {
                    var ri = m.RigheIci[1];
                    RecordV.CodiceEnteImu2 = ri.CodiceEnte;
                    RecordV.FlagRavvImu2 = ri.Ravvedimento ? 1 : 0;
                    RecordV.FlagImmobiliImu2 = ri.ImmobiliVariati ? 1 : 0;
                    RecordV.FlagAccontoImu2 = ri.Acconto ? 1 : 0;
                    RecordV.FlagSaldoImu2 = ri.Saldo ? 1 : 0;
                    RecordV.NumeroImmobiliImu2 = ri.NumeroFabbricati;
                    RecordV.DetrazioneAbitazioneImu2 = ri.DetrazioneIci;
                    RecordV.CodiceTributoImu2 = ri.CodiceTributo;
                    RecordV.RateazioneImu2 = ri.MeseRiferimento;
                    RecordV.AnnoRifImu2 = ri.AnnoRiferimento;
                    RecordV.ImportoDebitoImu2 = ri.ImportoDebito;
                    RecordV.ImportoCreditoImu2 = ri.ImportoCredito;
                }
                if (m.RigheIci.Count > 2)
                {
                    var ri = m.RigheIci[2];
                    RecordV.CodiceEnteImu3 = ri.CodiceEnte;
                    RecordV.FlagRavvImu3 = ri.Ravvedimento ? 1 : 0;
                    RecordV.FlagImmobiliImu3 = ri.ImmobiliVariati ? 1 : 0;
                    RecordV.FlagAccontoImu3 = ri.Acconto ? 1 : 0;
                    RecordV.FlagSaldoImu3 = ri.Saldo ? 1 : 0;
                    RecordV.NumeroImmobiliImu3 = ri.NumeroFabbricati;
                    RecordV.DetrazioneAbitazioneImu3 = ri.DetrazioneIci;
                    RecordV.CodiceTributoImu3 = ri.CodiceTributo;
                    RecordV.RateazioneImu3 = ri.MeseRiferimento;
                    RecordV.AnnoRifImu3 = ri.AnnoRiferimento;
                    RecordV.ImportoDebitoImu3 = ri.ImportoDebito;
                    RecordV.ImportoCreditoImu3 = ri.ImportoCredito;
                }
                if (m.RigheIci.Count > 3)
                {
                    var ri = m.RigheIci[3];
                    RecordV.CodiceEnteImu4 = ri.CodiceEnte;
                    RecordV.FlagRavvImu4 = ri.Ravvedimento ? 1 : 0;
                    RecordV.FlagImmobiliImu4 = ri.ImmobiliVariati ? 1 : 0;
                    RecordV.FlagAccontoImu4 = ri.Acconto ? 1 : 0;
                    RecordV.FlagSaldoImu4 = ri.Saldo ? 1 : 0;
                    RecordV.NumeroImmobiliImu4 = ri.NumeroFabbricati;
                    RecordV.DetrazioneAbitazioneImu4 = ri.DetrazioneIci;
                    RecordV.CodiceTributoImu4 = ri.CodiceTributo;
                    RecordV.RateazioneImu4 = ri.MeseRiferimento;
                    RecordV.AnnoRifImu4 = ri.AnnoRiferimento;
                    RecordV.ImportoDebitoImu4 = ri.ImportoDebito;
                    RecordV.ImportoCreditoImu4 = ri.ImportoCredito;
                }
                if (m.RigheIci.Count > 0)
                {
                    RecordV.TotaleDebitoImu = m.RigheIci.Sum(x => x.ImportoDebito);
                    RecordV.TotaleCreditoImu = m.RigheIci.Sum(x => x.ImportoCredito);
                    RecordV.SegnoSaldoImu = RecordV.TotaleDebitoImu - RecordV.TotaleCreditoImu < 0 ? "N" : "P";
                    RecordV.SaldoImu = Math.Abs(RecordV.TotaleDebitoImu - RecordV.TotaleCreditoImu);
                }

                if (m.RigheInail.Count > 0)
                {
                    var ri = m.RigheInail[0];
                    RecordV.CodiceSedeInail1 = ri.CodiceSede;
                    RecordV.CodiceDittaInail1 = ri.PosizioneAssicurativa;
                    RecordV.CodiceControlloDittaInail1 = ri.CodiceControllo;
                    RecordV.NumeroRifInail1 = ri.NumeroRiferimento;
                    RecordV.CausaleInail1 = ri.Causale;
                    RecordV.ImportoDebitoInail1 = ri.ImportoDebito;
                    RecordV.ImportoCreditoInail1 = ri.ImportoCredito;
                }
                if (m.RigheInail.Count > 1)
                {
                    var ri = m.RigheInail[1];
                    RecordV.CodiceSedeInail2 = ri.CodiceSede;
                    RecordV.CodiceDittaInail2 = ri.PosizioneAssicurativa;
                    RecordV.CodiceControlloDittaInail2 = ri.CodiceControllo;
                    RecordV.NumeroRifInail2 = ri.NumeroRiferimento;
                    RecordV.CausaleInail2 = ri.Causale;
                    RecordV.ImportoDebitoInail2 = ri.ImportoDebito;
                    RecordV.ImportoCreditoInail2 = ri.ImportoCredito;
                }
                if (m.RigheInail.Count > 2)
                {
                    var ri = m.RigheInail[2];
                    RecordV.CodiceSedeInail3 = ri.CodiceSede;
                    RecordV.CodiceDittaInail3 = ri.PosizioneAssicurativa;
                    RecordV.CodiceControlloDittaInail3 = ri.CodiceControllo;
                    RecordV.NumeroRifInail3 = ri.NumeroRiferimento;
                    RecordV.CausaleInail3 = ri.Causale;
                    RecordV.ImportoDebitoInail3 = ri.ImportoDebito;
                    RecordV.ImportoCreditoInail3 = ri.ImportoCredito;
                }
                if (m.RigheInail.Count > 0)
                {
                    RecordV.TotaleDebitoInail = m.RigheInail.Sum(x => x.ImportoDebito);
                    RecordV.TotaleCreditoInail = m.RigheInail.Sum(x => x.ImportoCredito);
                    RecordV.SegnoSaldoInail = RecordV.TotaleDebitoInail - RecordV.TotaleCreditoInail < 0 ? "N" : "P";
                    RecordV.SaldoInail = Math.Abs(RecordV.TotaleDebitoInail - RecordV.TotaleCreditoInail);
                }

                // As on the chunked path, CodiceEnteAltri comes from the first row only.
                if (m.RigheAltriEnti.Count > 0)
                {
                    RecordV.CodiceEnteAltri = m.RigheAltriEnti[0].CodiceEnte;
                    var ri = m.RigheAltriEnti[0];
                    RecordV.CodiceSedeAltri1 = ri.CodiceSede;
                    RecordV.CausaleContributoAltri1 = ri.CausaleTributo;
                    RecordV.CodicePosizioneAltri1 = ri.CodicePosizione;
                    RecordV.PeriodoRifDaAltri1 = $"{ri.MeseInizio}{ri.AnnoInizio}";
                    RecordV.PeriodoRifAAltri1 = $"{ri.MeseFine}{ri.AnnoFine}";
                    RecordV.ImportoDebitoAltri1 = ri.ImportoDebito;
                    RecordV.ImportoCreditoAltri1 = ri.ImportoCredito;
                }
                if (m.RigheAltriEnti.Count > 1)
                {
                    var ri = m.RigheAltriEnti[1];
                    RecordV.CodiceSedeAltri2 = ri.CodiceSede;
                    RecordV.CausaleContributoAltri2 = ri.CausaleTributo;
                    RecordV.CodicePosizioneAltri2 = ri.CodicePosizione;
                    RecordV.PeriodoRifDaAltri2 = $"{ri.MeseInizio}{ri.AnnoInizio}";
                    RecordV.PeriodoRifAAltri2 = $"{ri.MeseFine}{ri.AnnoFine}";
                    RecordV.ImportoDebitoAltri2 = ri.ImportoDebito;
                    RecordV.ImportoCreditoAltri2 = ri.ImportoCredito;
                }
                if (m.RigheAltriEnti.Count > 0)
                {
                    RecordV.TotaleDebitoAltri = m.RigheAltriEnti.Sum(x => x.ImportoDebito);
                    RecordV.TotaleCreditoAltri = m.RigheAltriEnti.Sum(x => x.ImportoCredito);
                    RecordV.SegnoSaldoAltri = RecordV.TotaleDebitoAltri - RecordV.TotaleCreditoAltri < 0 ? "N" : "P";
                    RecordV.SaldoAltri = Math.Abs(RecordV.TotaleDebitoAltri - RecordV.TotaleCreditoAltri);
                }

                // On this path the final balance is m.ImportoTotale itself, not a sum of the
                // record's own totals; a zero or negative total becomes 0.
                if (m.ImportoTotale > 0)
                    RecordV.SaldoFinaleF24 = m.ImportoTotale;
                else
                    RecordV.SaldoFinaleF24 = 0;

                // This is the same payment date written on record M.
                RecordV.DataVersamento = m.DataVersamento;

                // Exactly one V record is counted; GeneraFile writes RecordV as long as RecordVCum
                // has received nothing.
                RecordZ.NumeroRecordV = 1;
            }
        }

        /// <summary>
        /// Writes the records to nomeFile in the order A, M, V, Z, one line per record, and expects
        /// CreaF24 to have run first. A FixedFileEngine is bound to one record type, so a new
        /// engine is created for each type written.
        /// </summary>
        public void GeneraFile(string nomeFile)
        {
            // WriteFile creates or overwrites nomeFile, so record A starts a fresh file and every
            // later record is appended after it.
            var engine = new FixedFileEngine(typeof(RecordA));
            engine.WriteFile(nomeFile, new[] { RecordA });
            engine = new FixedFileEngine(typeof(RecordM));
            engine.AppendToFile(nomeFile, new[] { RecordM });
            // A non-empty RecordVCum means the chunked path ran; its records are appended in chunk
            // order and RecordV is not written.
            if (RecordVCum.Count > 0)
            {
                // A new engine is created on each pass, and each call appends one V record.
                for (int i = 0; i < RecordVCum.Count; i++)
                {
                    engine = new FixedFileEngine(typeof(RecordV));
                    engine.AppendToFile(nomeFile, new[] { RecordVCum[i] });
                }
            }
            else
            {
                // Otherwise the single RecordV is written, even when no rows were mapped into it.
                engine = new FixedFileEngine(typeof(RecordV));
                engine.AppendToFile(nomeFile, new[] { RecordV });
            }
            // Record Z closes the file; its NumeroRecordV was set by CreaF24 and is not recomputed
            // here.
            engine = new FixedFileEngine(typeof(RecordZ));
            engine.AppendToFile(nomeFile, new[] { RecordZ });
        }
    }
}
