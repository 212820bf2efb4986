/*
 * Builds the data behind a detailed final-statement report, either from a Consuntivo or directly
 * from a Gestione. It turns expense distributions into ledger sections, named groups, accounts and
 * detail rows. Each constructor reads RipartizioneSpesaGestione through a new UnitOfWork and makes
 * two passes: ledgers that are not AdPersonam fill PartiComuni, and AdPersonam ledgers fill
 * Personali. One ordinamento counter runs through both passes and hands out rising sort keys; the
 * configured sort options may later overwrite the keys of detail rows. Rows in the shared pass are
 * measured with the report's labels on a screen Graphics to set ExtendedLayout, and
 * TotaleConsuntivo adds up the section totals of both lists.
 */
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using TormeRa.CoreUI.Logging;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using DevExpress.Xpo;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources
{
    /// <summary>
    /// Holds the sections of a detailed statement. Both constructors compute all the content when
    /// the object is built, and nothing in the class recomputes it later, so changing Config or
    /// Gestione afterwards does not rebuild the lists.
    /// </summary>
    public class DettaglioConsuntivoTABELLADS
    {
        /// <summary>
        /// Set only in the constructors, from consuntivo.Gestione or from the gestione argument.
        /// Its Id filters every per-account distribution query.
        /// </summary>
        public Gestione Gestione { get; private set; }
        /// <summary>
        /// Print options read throughout construction: grouping, hidden supplier and payment
        /// columns, the withholding column and the sort order of rows.
        /// </summary>
        public DettaglioConsuntivoPrintConfig Config { get; set; }

        /// <summary>
        /// Sections for ledgers whose CriterioRiparto is not AdPersonam, added in ledger-code order
        /// and only when at least one account was kept.
        /// </summary>
        public List<MastroDettaglioConsuntivoDS> PartiComuni { get; set; }
        /// <summary>
        /// Sections for AdPersonam ledgers. Their rows also carry Intestatario and CodiceUnita,
        /// which the individual sort options use.
        /// </summary>
        public List<MastroDettaglioConsuntivoDS> Personali { get; set; }
        /// <summary>
        /// Copied from consuntivo.Note, or empty when built from a Gestione.
        /// </summary>
        public string Note { get; set; }
        /// <summary>
        /// Recomputed on every read from the Totale of each listed section, so a ledger left out of
        /// the lists adds nothing. Example: shared sections of 100 and 50 plus a personal section
        /// of 20 give 170.
        /// </summary>
        public decimal TotaleConsuntivo => PartiComuni.Sum(x => x.Totale) + Personali.Sum(x => x.Totale);

        /// <summary>
        /// Builds the statement from a Consuntivo. Shared ledgers go into PartiComuni and
        /// individually charged ledgers (CriterioRiparto.AdPersonam) go into Personali. Ledgers
        /// with no account that has rows are left out. If an exception is thrown it is reported,
        /// and the two lists keep whatever was added before the failure.
        /// </summary>
        public DettaglioConsuntivoTABELLADS(Consuntivo consuntivo, DettaglioConsuntivoPrintConfig config, IDettaglioConsuntivoReport report, bool Tabella = false)
        {
            this.Gestione = consuntivo.Gestione;
            this.Config = config;
            this.Note = consuntivo.Note;
            // Both lists are created before the try, so they exist, possibly empty, even when
            // building fails.
            PartiComuni = new List<MastroDettaglioConsuntivoDS>();
            Personali = new List<MastroDettaglioConsuntivoDS>();
            try
            {
                // The Graphics is created for window handle zero, the screen, and is used only to
                // measure text for ExtendedLayout. The using disposes it after both passes.
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    // Distributions are read through a fresh UnitOfWork, so the filters below
                    // compare Id values rather than the entity instances held by the consuntivo.
                    var xpq_rsg = new XPQuery<Model.Spese.RipartizioneSpesaGestione>(new UnitOfWork());
                    // Running sort key shared by the whole build. Each ledger without a Tabella,
                    // each account and each detail row takes the next value, and the count carries
                    // on into the personal pass, so keys keep rising across the statement.
                    int ordinamento = 0;
                    // Parti Comuni
                    foreach (var mastro in consuntivo.Mastri.Where(x => x.Mastro.CriterioRiparto != Model.Gestioni.CriterioRiparto.AdPersonam).OrderBy(x => x.Mastro.Codice))
                    {
                        // One section per ledger. It is added to PartiComuni only at the end,
                        // after its groups are numbered, and only if it holds accounts.
                        MastroDettaglioConsuntivoDS mcr = new MastroDettaglioConsuntivoDS();

                        // A ledger tied to a Tabella shows the table's order as a two-digit code
                        // and uses it as the sort key, so Ordinamento 3 prints as "03", and the
                        // running counter is not advanced.
                        if (mastro.Mastro.Tabella != null)
                        {
                            mcr.Codice = string.Format("{0:00}", mastro.Mastro.Tabella.Ordinamento);
                            mcr.Descrizione = mastro.Mastro.Tabella.Descrizione;
                            mcr.Ordinamento = mastro.Mastro.Tabella.Ordinamento;
                        }
                        else
                        {
                            // Without a Tabella, the code is Mastro.Codice and the order comes
                            // from the running counter, which is incremented here.
                            mcr.Codice = string.Format("{0:00}", mastro.Mastro.Codice);
                            mcr.Descrizione = mastro.Mastro.Descrizione;
                            mcr.Ordinamento = ordinamento++;
                        }
                        // Sum of Importo over every distribution whose account's Mastro has this
                        // Id, read straight from the query rather than added up from the accounts
                        // kept below.
                        mcr.Totale = xpq_rsg.Where(s => s.Conto.Mastro.Id == mastro.Mastro.Id).Select(s => s.Importo).Sum();

                        // Accounts are visited in code order, so the counter gives them rising
                        // keys in that order.
                        foreach (var conto in mastro.ContiConsuntivo.OrderBy(x => x.Conto.Codice))
                        {
                            // This is a deferred query, so Any, each Sum and the row loop below
                            // each run it again against the UnitOfWork.
                            var ripartizioneSpesa = xpq_rsg.Where(s => s.SpesaGestione.Gestione.Id == consuntivo.Gestione.Id && s.Conto.Id == conto.Conto.Id);
                            // An account with no distributions in this Gestione produces nothing.
                            if (ripartizioneSpesa.Any())
                            {
                                // An account without expense detail whose distributions cancel
                                // out, for example +50 and -50, is dropped. An account with detail
                                // is kept even at zero so that its rows still print.
                                if (!conto.Conto.DettaglioSpese && ripartizioneSpesa.Sum(x => x.Importo) == 0)
                                    continue;
                                // MultiRaggruppamento accounts go to the group with the empty
                                // name, and so does every account when the config ignores
                                // groupings. All other accounts group by their
                                // DescrizioneRaggruppamento.
                                string desRagg = conto.Conto.MultiRaggruppamento || config.IgnoraRaggruppamenti ? string.Empty : conto.Conto.DescrizioneRaggruppamento;
                                // Looking up the group by name before creating one keeps each
                                // Raggruppamento once per section. The numbering loop after the
                                // accounts depends on this.
                                var gruppo = mcr.Gruppi.FirstOrDefault(g => g.Raggruppamento == desRagg);
                                if (gruppo == null)
                                {
                                    gruppo = new GruppoDettaglioConsuntivoDS
                                    {
                                        Raggruppamento = desRagg
                                    };
                                    mcr.Gruppi.Add(gruppo);
                                }
                                // With integer codes, Mastro 3 and Conto 12 give "03/012". The
                                // zero padding keeps string order equal to numeric order for codes
                                // of up to two and three digits, which the group ordering below
                                // uses.
                                ContoDettaglioConsuntivoDS ccr = new ContoDettaglioConsuntivoDS
                                {
                                    Ordinamento = ordinamento++,
                                    Codice = string.Format("{0:00}/{1:000}", conto.Conto.Mastro.Codice, conto.Conto.Codice),
                                    Descrizione = conto.Conto.Descrizione,
                                    Totale = ripartizioneSpesa.Sum(x => x.Importo),
                                    EscludiFornitore = conto.Conto.EscludiStampaFornitore
                                };
                                gruppo.Conti.Add(ccr);
                                // Only accounts flagged DettaglioSpese get one row per
                                // distribution; the others show just their total.
                                if (conto.Conto.DettaglioSpese)
                                {
                                    foreach (var rsg in ripartizioneSpesa)
                                    {
                                        RigaDettaglioConsuntivoDS rdr = new RigaDettaglioConsuntivoDS();
                                        rdr.DataDocumento = rsg.SpesaGestione.Spesa.InfoDataRiferimento;
                                        // Fattura is filled only for invoice expenses; for other
                                        // expense types it keeps its default.
                                        if (rsg.SpesaGestione.Spesa is Model.Spese.SpesaFattura)
                                        {
                                            rdr.Fattura = (rsg.SpesaGestione.Spesa as Model.Spese.SpesaFattura).Fattura;
                                        }
                                        // When OmettiDataPagamento is set, DataPagamento stays
                                        // unset. With MostraPagamentoRitenuta the date comes from
                                        // GetDataSaldoSpesaNoRitenuta and the withholding gets its
                                        // own column below; otherwise GetDataSaldoSpesa is used.
                                        if (!config.OmettiDataPagamento)
                                        {
                                            rdr.DataPagamento = config.MostraPagamentoRitenuta ? rsg.SpesaGestione.Spesa.GetDataSaldoSpesaNoRitenuta() : rsg.SpesaGestione.Spesa.GetDataSaldoSpesa();
                                        }
                                        // The withholding column shows "Non presente" when
                                        // Ritenute is zero, an empty string when there is
                                        // withholding but GetDataSaldoRitenuta has no value, and
                                        // otherwise that date as dd/MM/yyyy.
                                        if (config.MostraPagamentoRitenuta)
                                        {
                                            if (rsg.SpesaGestione.Ritenute == 0)
                                                rdr.DataPagamentoRitenuta = "Non presente";
                                            else
                                            {
                                                if (rsg.SpesaGestione.Spesa.GetDataSaldoRitenuta().HasValue == false)
                                                    rdr.DataPagamentoRitenuta = "";
                                                else
                                                {
                                                    rdr.DataPagamentoRitenuta = string.Format("{0:dd/MM/yyyy}", rsg.SpesaGestione.Spesa.GetDataSaldoRitenuta());
                                                }
                                            }
                                        }
                                        rdr.Importo = rsg.Importo;
                                        rdr.Riferimento = rsg.SpesaGestione.Spesa.InfoRiferimentoDocumento;
                                        // Supplier and invoice number are filled only when neither
                                        // the account nor the config hides them. Otherwise
                                        // Fornitore stays unset, and the check below then turns on
                                        // ExtendedLayout.
                                        if (!ccr.EscludiFornitore && !Config.OmettiFornitore)
                                        {
                                            rdr.NumeroFattura = rsg.SpesaGestione.Spesa.InfoNumeroFattura;
                                            var fornitore = rsg.SpesaGestione.Spesa.InfoFornitore;
                                            // A missing supplier becomes an empty string, so the
                                            // concatenation below still works.
                                            rdr.Fornitore = fornitore == null ? string.Empty : fornitore.GetDescrizioneConsuntivo();
                                            // With invoice number 45 the text becomes the supplier
                                            // description followed by " F/45". With no supplier it
                                            // is just " F/45".
                                            if (!string.IsNullOrEmpty(rdr.NumeroFattura))
                                            {
                                                rdr.Fornitore = rdr.Fornitore + " F/" + rdr.NumeroFattura;
                                            }
                                        }
                                        // This counter key survives only when OrdinamentoSpese
                                        // matches neither case of the switch after the loop.
                                        rdr.Ordinamento = ordinamento++;

                                        // With OmettiDescrizione set, Descrizione stays unset.
                                        // Otherwise the distribution's own description is used,
                                        // and the expense's description is the fallback when it is
                                        // empty.
                                        if (!rsg.OmettiDescrizione)
                                        {
                                            rdr.Descrizione = string.IsNullOrEmpty(rsg.Descrizione) ? rsg.SpesaGestione.Spesa.Descrizione : rsg.Descrizione;
                                        }

                                        // Widths come from PrintUtils using the screen Graphics
                                        // together with the report's description and supplier
                                        // labels.
                                        var DescSz = PrintUtils.GetTextSize(g, report.TheReport, report.LabelDescrizione, rdr.Descrizione);
                                        var FornSz = PrintUtils.GetTextSize(g, report.TheReport, report.LabelFornitore, rdr.Fornitore);
                                        // ExtendedLayout is turned on when there is no supplier
                                        // text, or when either text is wider than the report's
                                        // limit for its column. Nothing here turns it off.
                                        if (string.IsNullOrEmpty(rdr.Fornitore) || DescSz > report.MaxSizeDescrizione || FornSz > report.MaxSizeFornitore)
                                        {
                                            rdr.ExtendedLayout = true;
                                        }

                                        ccr.Righe.Add(rdr);
                                    }

                                    // The OrderBy only drives the renumbering. Righe keeps
                                    // insertion order, and each row's Ordinamento is rewritten
                                    // from 0 in sorted order. Example: rows dated 5, 1 and 9 March
                                    // get 1, 0 and 2.
                                    switch (Config.OrdinamentoSpese)
                                    {
                                        case OrdinamentoSpeseConsuntivo.DataDocumento:
                                            int ordSpesa = 0;
                                            // Rows with the same document date are ordered by
                                            // supplier text.
                                            ccr.Righe.OrderBy(x => x.DataDocumento).ThenBy(x => x.Fornitore).ForEach(x => x.Ordinamento = ordSpesa++);
                                            break;
                                        case OrdinamentoSpeseConsuntivo.DataPagamento:
                                            ordSpesa = 0;
                                            // Rows with the same payment date are ordered by
                                            // supplier text.
                                            ccr.Righe.OrderBy(x => x.DataPagamento).ThenBy(x => x.Fornitore).ForEach(x => x.Ordinamento = ordSpesa++);
                                            break;
                                        // Any other option keeps the running-counter keys, which
                                        // follow query order.
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                        // Groups are numbered from 1 in the order of their smallest account code.
                        // Each Raggruppamento occurs once per section, so every group gets its own
                        // number. Example: groups whose lowest codes are "02/001" and "01/005" get
                        // 2 and 1.
                        int numRaggrupp = 0;
                        string ultimoRaggruppamento = null;
                        // ToList fixes the order before any group is changed. The string.Empty
                        // default would apply only to a group without accounts, and it would sort
                        // first.
                        foreach (var gruppo in mcr.Gruppi.OrderBy(g => g.Conti.MinOrDefault(c => c.Codice, string.Empty)).ToList())
                        {
                            if (gruppo.Raggruppamento != ultimoRaggruppamento)
                                numRaggrupp++;
                            gruppo.Ordinamento = numRaggrupp;
                            ultimoRaggruppamento = gruppo.Raggruppamento;
                        }
                        // A section whose accounts were all skipped is dropped, and its counter
                        // values are simply left unused.
                        if (mcr.Gruppi.Sum(g => g.Conti.Count) > 0)
                            PartiComuni.Add(mcr);
                    }
                    // Parti Personali
                    foreach (var mastro in consuntivo.Mastri.Where(x => x.Mastro.CriterioRiparto == Model.Gestioni.CriterioRiparto.AdPersonam).OrderBy(x => x.Mastro.Codice))
                    {
                        // Personal sections always take their key from the counter and their code
                        // from Mastro.Codice; no Tabella is consulted.
                        MastroDettaglioConsuntivoDS mcr = new MastroDettaglioConsuntivoDS();

                        // The section key is taken before the group key and the account keys, so
                        // it sorts ahead of them.
                        mcr.Ordinamento = ordinamento++;
                        mcr.Codice = string.Format("{0:00}", mastro.Mastro.Codice);
                        mcr.Descrizione = mastro.Mastro.Descrizione;
                        // Same ledger-wide sum of Importo by Mastro Id as in the shared pass.
                        mcr.Totale = xpq_rsg.Where(s => s.Conto.Mastro.Id == mastro.Mastro.Id).Select(s => s.Importo).Sum();

                        // Personal sections have a single unnamed group, added before any account,
                        // so every account lands in it. Whether the section is kept depends on its
                        // accounts, not on this group.
                        var gruppo1 = new GruppoDettaglioConsuntivoDS();
                        gruppo1.Ordinamento = ordinamento++;
                        gruppo1.Raggruppamento = string.Empty;
                        mcr.Gruppi.Add(gruppo1);

                        foreach (var conto in mastro.ContiConsuntivo.OrderBy(x => x.Conto.Codice))
                        {
                            var ripartizioneSpesa = xpq_rsg.Where(s => s.SpesaGestione.Gestione.Id == consuntivo.Gestione.Id && s.Conto.Id == conto.Conto.Id);
                            // Any account with at least one distribution is kept here, even when
                            // the amounts add up to zero; the shared pass's zero-sum skip does not
                            // apply.
                            if (ripartizioneSpesa.Count() != 0)
                            {
                                ContoDettaglioConsuntivoDS ccr = new ContoDettaglioConsuntivoDS();
                                ccr.Ordinamento = ordinamento++;
                                ccr.Codice = string.Format("{0:00}/{1:000}", conto.Conto.Mastro.Codice, conto.Conto.Codice);
                                ccr.Descrizione = conto.Conto.Descrizione;
                                ccr.Totale = ripartizioneSpesa.Sum(x => x.Importo);
                                ccr.EscludiFornitore = conto.Conto.EscludiStampaFornitore;
                                gruppo1.Conti.Add(ccr);

                                // Only DettaglioSpese accounts list individual rows.
                                if (conto.Conto.DettaglioSpese)
                                {
                                    foreach (var rsg in ripartizioneSpesa)
                                    {
                                        RigaDettaglioConsuntivoDS rdr = new RigaDettaglioConsuntivoDS();
                                        rdr.DataDocumento = rsg.SpesaGestione.Spesa.InfoDataRiferimento;
                                        if (rsg.SpesaGestione.Spesa is Model.Spese.SpesaFattura)
                                        {
                                            rdr.Fattura = (rsg.SpesaGestione.Spesa as Model.Spese.SpesaFattura).Fattura;
                                        }
                                        // Payment date and withholding column follow the same
                                        // rules as in the shared pass.
                                        if (!config.OmettiDataPagamento)
                                        {
                                            rdr.DataPagamento = config.MostraPagamentoRitenuta ? rsg.SpesaGestione.Spesa.GetDataSaldoSpesaNoRitenuta() : rsg.SpesaGestione.Spesa.GetDataSaldoSpesa();
                                        }
                                        if (config.MostraPagamentoRitenuta)
                                        {
                                            if (rsg.SpesaGestione.Ritenute == 0)
                                                rdr.DataPagamentoRitenuta = "Non presente";
                                            else
                                            {
                                                if (rsg.SpesaGestione.Spesa.GetDataSaldoRitenuta().HasValue == false)
                                                    rdr.DataPagamentoRitenuta = "";
                                                else
                                                {
                                                    rdr.DataPagamentoRitenuta = string.Format("{0:dd/MM/yyyy}", rsg.SpesaGestione.Spesa.GetDataSaldoRitenuta());
                                                }
                                            }
                                        }
                                        // Supplier text is built as in the shared pass, with " F/"
                                        // and the invoice number appended when one exists.
                                        if (!ccr.EscludiFornitore && !Config.OmettiFornitore)
                                        {
                                            var fornitore = rsg.SpesaGestione.Spesa.InfoFornitore;
                                            rdr.NumeroFattura = rsg.SpesaGestione.Spesa.InfoNumeroFattura;
                                            rdr.Fornitore = fornitore == null ? string.Empty : fornitore.GetDescrizioneConsuntivo();
                                            if (!string.IsNullOrEmpty(rdr.NumeroFattura))
                                            {
                                                rdr.Fornitore = rdr.Fornitore + " F/" + rdr.NumeroFattura;
                                            }
                                        }
                                        rdr.Importo = rsg.Importo;
                                        // Holder name and unit code are empty strings when the
                                        // distribution has no Intestatario, so the sorts below
                                        // never see null from this path.
                                        rdr.Intestatario = rsg.Intestatario != null ? rsg.Intestatario.Soggetto.Descrizione : string.Empty;
                                        rdr.CodiceUnita = rsg.Intestatario != null ? rsg.Intestatario.CodiceUnitaInGestione : string.Empty;
                                        rdr.Riferimento = rsg.SpesaGestione.Spesa.InfoRiferimentoDocumento;
                                        // Counter key, kept only when OrdinamentoIndividuali
                                        // matches none of the four cases.
                                        rdr.Ordinamento = ordinamento++;
                                        if (!rsg.OmettiDescrizione)
                                        {
                                            rdr.Descrizione = string.IsNullOrEmpty(rsg.Descrizione) ? rsg.SpesaGestione.Spesa.Descrizione : rsg.Descrizione;
                                        }
                                        ccr.Righe.Add(rdr);
                                    }

                                    // Rows are renumbered from 0 in the chosen order, and later
                                    // ThenBy keys break ties. For example, Nominativo sorts by
                                    // holder name, then unit code, then document date, then
                                    // payment date.
                                    switch (Config.OrdinamentoIndividuali)
                                    {
                                        case OrdinamentoIndividualiConsuntrivo.DataDocumento:
                                            int ordSpesa = 0;
                                            ccr.Righe.OrderBy(x => x.DataDocumento).ThenBy(x => x.DataPagamento).ThenBy(x => x.CodiceUnita).ThenBy(x => x.Intestatario).ForEach(x => x.Ordinamento = ordSpesa++);
                                            break;
                                        case OrdinamentoIndividualiConsuntrivo.DataPagamento:
                                            ordSpesa = 0;
                                            ccr.Righe.OrderBy(x => x.DataPagamento).ThenBy(x => x.DataDocumento).ThenBy(x => x.CodiceUnita).ThenBy(x => x.Intestatario).ForEach(x => x.Ordinamento = ordSpesa++);
                                            break;
                                        case OrdinamentoIndividualiConsuntrivo.Nominativo:
                                            ordSpesa = 0;
                                            ccr.Righe.OrderBy(x => x.Intestatario).ThenBy(x => x.CodiceUnita).ThenBy(x => x.DataDocumento).ThenBy(x => x.DataPagamento).ForEach(x => x.Ordinamento = ordSpesa++);
                                            break;
                                        case OrdinamentoIndividualiConsuntrivo.UnitaImmobiliare:
                                            ordSpesa = 0;
                                            ccr.Righe.OrderBy(x => x.CodiceUnita).ThenBy(x => x.Intestatario).ThenBy(x => x.DataDocumento).ThenBy(x => x.DataPagamento).ForEach(x => x.Ordinamento = ordSpesa++);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                        // As with shared sections, a personal section with no accounts is not
                        // added.
                        if (mcr.Gruppi.Sum(g => g.Conti.Count) > 0)
                            Personali.Add(mcr);

                    }

                }
            }
            catch (Exception e)
            {
                // The exception is passed to LogUI.ReportException and the constructor returns
                // normally. Sections already added stay in the lists, but the section being built
                // when the failure happened is not added.
                LogUI.ReportException(e, "Patrimoniale", true, true);
            }
        }

        /// <summary>
        /// Builds the same structure straight from a Gestione's ledgers and accounts, with no
        /// Consuntivo. Note is empty, every section takes its key and code from the counter and
        /// Mastro.Codice, and accounts come from each ledger's Conti.
        /// </summary>
        public DettaglioConsuntivoTABELLADS(Gestione gestione, DettaglioConsuntivoPrintConfig config, IDettaglioConsuntivoReport report)
        {
            this.Gestione = gestione;
            this.Config = config;
            this.Note = "";
            // The lists are created before the try so they exist even if building fails.
            PartiComuni = new List<MastroDettaglioConsuntivoDS>();
            Personali = new List<MastroDettaglioConsuntivoDS>();
            try
            {
                // Screen Graphics used only to measure row text for ExtendedLayout, and disposed
                // after both passes.
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    // A fresh UnitOfWork again, so every filter compares Id values.
                    var xpq_rsg = new XPQuery<Model.Spese.RipartizioneSpesaGestione>(new UnitOfWork());
                    // One running key across shared and personal sections, as in the other
                    // constructor.
                    int ordinamento = 0;
                    // Parti Comuni
                    foreach (var mastro in Gestione.Mastri.Where(x => x.CriterioRiparto != Model.Gestioni.CriterioRiparto.AdPersonam).OrderBy(x => x.Codice))
                    {
                        // Added to PartiComuni only after group numbering, and only if it holds
                        // accounts.
                        MastroDettaglioConsuntivoDS mcr = new MastroDettaglioConsuntivoDS();

                        // With no Tabella lookup in this constructor, every shared section takes
                        // the next counter value as its key.
                        mcr.Ordinamento = ordinamento++;
                        mcr.Codice = string.Format("{0:00}", mastro.Codice);
                        mcr.Descrizione = mastro.Descrizione;
                        // Ledger total: the sum of Importo over distributions whose account's
                        // Mastro has this Id.
                        mcr.Totale = xpq_rsg.Where(s => s.Conto.Mastro.Id == mastro.Id).Select(s => s.Importo).Sum();

                        // Accounts come from the ledger's own Conti in code order, not from a
                        // consuntivo's selection.
                        foreach (Conto conto in mastro.Conti.OrderBy(x => x.Codice))
                        {
                            // ToList runs the query once, so Any, both Sum calls and the row loop
                            // all work on the same loaded list.
                            var ripartizioneSpesa = xpq_rsg.Where(s => s.SpesaGestione.Gestione.Id == Gestione.Id && s.Conto.Id == conto.Id).ToList();
                            if (ripartizioneSpesa.Any())
                            {
                                // A non-detailed account whose amounts sum to zero is skipped; a
                                // detailed one is kept.
                                if (!conto.DettaglioSpese && ripartizioneSpesa.Sum(x => x.Importo) == 0)
                                    continue;
                                // The empty name collects MultiRaggruppamento accounts, or every
                                // account when groupings are ignored.
                                string desRagg = conto.MultiRaggruppamento || config.IgnoraRaggruppamenti ? string.Empty : conto.DescrizioneRaggruppamento;
                                // Finding the group by name first keeps one group per
                                // Raggruppamento in the section.
                                var gruppo = mcr.Gruppi.FirstOrDefault(g => g.Raggruppamento == desRagg);
                                if (gruppo == null)
                                {
                                    gruppo = new GruppoDettaglioConsuntivoDS
                                    {
                                        Raggruppamento = desRagg
                                    };
                                    mcr.Gruppi.Add(gruppo);
                                }
                                // Account code as "MM/CCC" and its total for this Gestione; the
                                // key comes from the running counter.
                                ContoDettaglioConsuntivoDS ccr = new ContoDettaglioConsuntivoDS
                                {
                                    Ordinamento = ordinamento++,
                                    Codice = string.Format("{0:00}/{1:000}", conto.Mastro.Codice, conto.Codice),
                                    Descrizione = conto.Descrizione,
                                    Totale = ripartizioneSpesa.Sum(x => x.Importo),
                                    EscludiFornitore = conto.EscludiStampaFornitore
                                };

                                gruppo.Conti.Add(ccr);
                                // Only DettaglioSpese accounts list individual rows.
                                if (conto.DettaglioSpese)
                                {
                                    foreach (var rsg in ripartizioneSpesa)
                                    {
                                        RigaDettaglioConsuntivoDS rdr = new RigaDettaglioConsuntivoDS();
                                        rdr.DataDocumento = rsg.SpesaGestione.Spesa.InfoDataRiferimento;
                                        if (rsg.SpesaGestione.Spesa is Model.Spese.SpesaFattura)
                                        {
                                            rdr.Fattura = (rsg.SpesaGestione.Spesa as Model.Spese.SpesaFattura).Fattura;
                                        }
                                        // DataPagamento stays unset when OmettiDataPagamento is
                                        // on; otherwise the method used depends on
                                        // MostraPagamentoRitenuta, as before.
                                        if (!config.OmettiDataPagamento)
                                        {
                                            rdr.DataPagamento = config.MostraPagamentoRitenuta ? rsg.SpesaGestione.Spesa.GetDataSaldoSpesaNoRitenuta() : rsg.SpesaGestione.Spesa.GetDataSaldoSpesa();
                                        }
                                        // Withholding column: "Non presente" for zero Ritenute,
                                        // empty with no settlement date, otherwise dd/MM/yyyy.
                                        if (config.MostraPagamentoRitenuta)
                                        {
                                            if (rsg.SpesaGestione.Ritenute == 0)
                                                rdr.DataPagamentoRitenuta = "Non presente";
                                            else
                                            {
                                                if (rsg.SpesaGestione.Spesa.GetDataSaldoRitenuta().HasValue == false)
                                                    rdr.DataPagamentoRitenuta = "";
                                                else
                                                {
                                                    rdr.DataPagamentoRitenuta = string.Format("{0:dd/MM/yyyy}", rsg.SpesaGestione.Spesa.GetDataSaldoRitenuta());
                                                }
                                            }
                                        }
                                        rdr.Importo = rsg.Importo;
                                        rdr.Riferimento = rsg.SpesaGestione.Spesa.InfoRiferimentoDocumento;
                                        // Supplier text only when neither the account nor the
                                        // config hides it; an empty result later forces
                                        // ExtendedLayout.
                                        if (!ccr.EscludiFornitore && !Config.OmettiFornitore)
                                        {
                                            rdr.NumeroFattura = rsg.SpesaGestione.Spesa.InfoNumeroFattura;
                                            var fornitore = rsg.SpesaGestione.Spesa.InfoFornitore;
                                            rdr.Fornitore = fornitore == null ? string.Empty : fornitore.GetDescrizioneConsuntivo();
                                            if (!string.IsNullOrEmpty(rdr.NumeroFattura))
                                            {
                                                rdr.Fornitore = rdr.Fornitore + " F/" + rdr.NumeroFattura;
                                            }
                                        }
                                        // Counter key, overwritten when OrdinamentoSpese picks one
                                        // of the two sorts.
                                        rdr.Ordinamento = ordinamento++;

                                        // The distribution's description wins, the expense's is
                                        // the fallback, and OmettiDescrizione leaves it unset.
                                        if (!rsg.OmettiDescrizione)
                                        {
                                            rdr.Descrizione = string.IsNullOrEmpty(rsg.Descrizione) ? rsg.SpesaGestione.Spesa.Descrizione : rsg.Descrizione;
                                        }

                                        // Measured against the report's label limits, as in the
                                        // Consuntivo constructor.
                                        var DescSz = PrintUtils.GetTextSize(g, report.TheReport, report.LabelDescrizione, rdr.Descrizione);
                                        var FornSz = PrintUtils.GetTextSize(g, report.TheReport, report.LabelFornitore, rdr.Fornitore);
                                        // Missing supplier text or an over-wide text turns on the
                                        // wider row layout.
                                        if (string.IsNullOrEmpty(rdr.Fornitore) || DescSz > report.MaxSizeDescrizione || FornSz > report.MaxSizeFornitore)
                                        {
                                            rdr.ExtendedLayout = true;
                                        }

                                        ccr.Righe.Add(rdr);
                                    }
                                    // Rewrites row keys from 0 in date order, with supplier text
                                    // breaking ties; Righe itself is not reordered.
                                    switch (Config.OrdinamentoSpese)
                                    {
                                        case OrdinamentoSpeseConsuntivo.DataDocumento:
                                            int ordSpesa = 0;
                                            ccr.Righe.OrderBy(x => x.DataDocumento).ThenBy(x => x.Fornitore).ForEach(x => x.Ordinamento = ordSpesa++);
                                            break;
                                        case OrdinamentoSpeseConsuntivo.DataPagamento:
                                            ordSpesa = 0;
                                            ccr.Righe.OrderBy(x => x.DataPagamento).ThenBy(x => x.Fornitore).ForEach(x => x.Ordinamento = ordSpesa++);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                        // Numbers the groups 1, 2 and so on by their smallest account code.
                        int numRaggrupp = 0;
                        string ultimoRaggruppamento = null;
                        foreach (var gruppo in mcr.Gruppi.OrderBy(g => g.Conti.MinOrDefault(c => c.Codice, string.Empty)).ToList())
                        {
                            if (gruppo.Raggruppamento != ultimoRaggruppamento)
                                numRaggrupp++;
                            gruppo.Ordinamento = numRaggrupp;
                            ultimoRaggruppamento = gruppo.Raggruppamento;
                        }
                        // Sections without accounts are dropped.
                        if (mcr.Gruppi.Sum(g => g.Conti.Count) > 0)
                            PartiComuni.Add(mcr);
                    }
                    // Parti Personali
                    foreach (var mastro in Gestione.Mastri.Where(x => x.CriterioRiparto == Model.Gestioni.CriterioRiparto.AdPersonam).OrderBy(x => x.Codice))
                    {
                        MastroDettaglioConsuntivoDS mcr = new MastroDettaglioConsuntivoDS();

                        // Key taken before the group and account keys, so the section sorts ahead
                        // of them.
                        mcr.Ordinamento = ordinamento++;
                        mcr.Codice = string.Format("{0:00}", mastro.Codice);
                        mcr.Descrizione = mastro.Descrizione;
                        mcr.Totale = xpq_rsg.Where(s => s.Conto.Mastro.Id == mastro.Id).Select(s => s.Importo).Sum();

                        // A single unnamed group receives every account of a personal ledger.
                        var gruppo1 = new GruppoDettaglioConsuntivoDS();
                        gruppo1.Ordinamento = ordinamento++;
                        gruppo1.Raggruppamento = string.Empty;
                        mcr.Gruppi.Add(gruppo1);

                        foreach (Conto conto in mastro.Conti.OrderBy(x => x.Codice))
                        {
                            // Deferred here, with no ToList, so Count, Sum and the row loop each
                            // run the query.
                            var ripartizioneSpesa = xpq_rsg.Where(s => s.SpesaGestione.Gestione.Id == Gestione.Id && s.Conto.Id == conto.Id);
                            // Kept whenever any distribution exists, even if the amounts sum to
                            // zero.
                            if (ripartizioneSpesa.Count() != 0)
                            {
                                ContoDettaglioConsuntivoDS ccr = new ContoDettaglioConsuntivoDS();
                                ccr.Ordinamento = ordinamento++;
                                ccr.Codice = string.Format("{0:00}/{1:000}", conto.Mastro.Codice, conto.Codice);
                                ccr.Descrizione = conto.Descrizione;
                                ccr.Totale = ripartizioneSpesa.Sum(x => x.Importo);
                                ccr.EscludiFornitore = conto.EscludiStampaFornitore;
                                gruppo1.Conti.Add(ccr);

                                // Only DettaglioSpese accounts list individual rows.
                                if (conto.DettaglioSpese)
                                {
                                    foreach (var rsg in ripartizioneSpesa)
                                    {
                                        RigaDettaglioConsuntivoDS rdr = new RigaDettaglioConsuntivoDS();
                                        rdr.DataDocumento = rsg.SpesaGestione.Spesa.InfoDataRiferimento;
                                        if (rsg.SpesaGestione.Spesa is Model.Spese.SpesaFattura)
                                        {
                                            rdr.Fattura = (rsg.SpesaGestione.Spesa as Model.Spese.SpesaFattura).Fattura;
                                        }
                                        if (!config.OmettiDataPagamento)
                                        {
                                            rdr.DataPagamento = config.MostraPagamentoRitenuta ? rsg.SpesaGestione.Spesa.GetDataSaldoSpesaNoRitenuta() : rsg.SpesaGestione.Spesa.GetDataSaldoSpesa();
                                        }
                                        if (config.MostraPagamentoRitenuta)
                                        {
                                            if (rsg.SpesaGestione.Ritenute == 0)
                                                rdr.DataPagamentoRitenuta = "Non presente";
                                            else
                                            {
                                                if (rsg.SpesaGestione.Spesa.GetDataSaldoRitenuta().HasValue == false)
                                                    rdr.DataPagamentoRitenuta = "";
                                                else
                                                {
                                                    rdr.DataPagamentoRitenuta = string.Format("{0:dd/MM/yyyy}", rsg.SpesaGestione.Spesa.GetDataSaldoRitenuta());
                                                }
                                            }
                                        }
                                        if (!ccr.EscludiFornitore && !Config.OmettiFornitore)
                                        {
                                            var fornitore = rsg.SpesaGestione.Spesa.InfoFornitore;
                                            rdr.NumeroFattura = rsg.SpesaGestione.Spesa.InfoNumeroFattura;
                                            rdr.Fornitore = fornitore == null ? string.Empty : fornitore.GetDescrizioneConsuntivo();
                                            if (!string.IsNullOrEmpty(rdr.NumeroFattura))
                                            {
                                                rdr.Fornitore = rdr.Fornitore + " F/" + rdr.NumeroFattura;
                                            }
                                        }
                                        rdr.Importo = rsg.Importo;
                                        // Empty strings stand in for a missing Intestatario, so
                                        // sorting by name or unit never meets null from this path.
                                        rdr.Intestatario = rsg.Intestatario != null ? rsg.Intestatario.Soggetto.Descrizione : string.Empty;
                                        rdr.CodiceUnita = rsg.Intestatario != null ? rsg.Intestatario.CodiceUnitaInGestione : string.Empty;
                                        rdr.Riferimento = rsg.SpesaGestione.Spesa.InfoRiferimentoDocumento;
                                        rdr.Ordinamento = ordinamento++;
                                        if (!rsg.OmettiDescrizione)
                                        {
                                            rdr.Descrizione = string.IsNullOrEmpty(rsg.Descrizione) ? rsg.SpesaGestione.Spesa.Descrizione : rsg.Descrizione;
                                        }
                                        ccr.Righe.Add(rdr);
                                    }

                                    // Same four renumbering orders as in the Consuntivo
                                    // constructor; any other value keeps the counter keys.
                                    switch (Config.OrdinamentoIndividuali)
                                    {
                                        case OrdinamentoIndividualiConsuntrivo.DataDocumento:
                                            int ordSpesa = 0;
                                            ccr.Righe.OrderBy(x => x.DataDocumento).ThenBy(x => x.DataPagamento).ThenBy(x => x.CodiceUnita).ThenBy(x => x.Intestatario).ForEach(x => x.Ordinamento = ordSpesa++);
                                            break;
                                        case OrdinamentoIndividualiConsuntrivo.DataPagamento:
                                            ordSpesa = 0;
                                            ccr.Righe.OrderBy(x => x.DataPagamento).ThenBy(x => x.DataDocumento).ThenBy(x => x.CodiceUnita).ThenBy(x => x.Intestatario).ForEach(x => x.Ordinamento = ordSpesa++);
                                            break;
                                        case OrdinamentoIndividualiConsuntrivo.Nominativo:
                                            ordSpesa = 0;
                                            ccr.Righe.OrderBy(x => x.Intestatario).ThenBy(x => x.CodiceUnita).ThenBy(x => x.DataDocumento).ThenBy(x => x.DataPagamento).ForEach(x => x.Ordinamento = ordSpesa++);
                                            break;
                                        case OrdinamentoIndividualiConsuntrivo.UnitaImmobiliare:
                                            ordSpesa = 0;
                                            ccr.Righe.OrderBy(x => x.CodiceUnita).ThenBy(x => x.Intestatario).ThenBy(x => x.DataDocumento).ThenBy(x => x.DataPagamento).ForEach(x => x.Ordinamento = ordSpesa++);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                        // Personal sections with no accounts are not added.
                        if (mcr.Gruppi.Sum(g => g.Conti.Count) > 0)
                            Personali.Add(mcr);

                    }

                }
            }
            catch (Exception e)
            {
                // The exception is reported and construction ends normally, keeping whatever
                // sections were added before the failure.
                LogUI.ReportException(e, "Patrimoniale", true, true);
            }
        }
    }
}
