/*
 * Tests the tax-deduction model around one fixed case. CreaPratica commits a complete 2023 case
 * and returns the year id: one unit held by two owners at 60/40, one 10,000 expense split at 65%
 * and 5,000 ceded. The fact tests and the layout-year tests reload that case in a new unit of
 * work, recompute the statements and check amounts derived from the class constants. The other
 * theories test rate assignment and its errors, CIR rounding, deductible-share methods and
 * per-year owner quotas; most build small graphs in units of work they never commit. All tests
 * share one static data layer, so each call to CreaPratica adds a new, separate case.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Spese;
using TormeRa.Model.Fatture;
using TormeRa.Common.Enums;

namespace TormeRa.Tests.Model
{
    /// <summary>
    /// Tax deductions (MO4): a deduction case for 2023 on one unit held by two owners (60/40); the
    /// ledger split of a qualifying expense flows into each owner's statement (expenses, deductible
    /// share, credit transfer) and into the per-beneficiary list; expense percentages by type.
    /// </summary>
    public class DetrazioniTests
    {
        // One database per class: the tests of a class run one after another and use their own objects.
        static readonly IDataLayer _dl = ModelDb.Crea();

        /// <summary>
        /// Every expected amount is derived from these constants: the 60% owner's expenses are
        /// 10000 × 60 / 100 = 6000, the 40% owner's are 4000, and the 60% owner's ceded
        /// contribution is 5000 × 60 / 100 = 3000.
        /// </summary>
        const decimal Spesa = 10000m, Cessione = 5000m, QuotaRossi = 60m, QuotaBianchi = 40m;

        /// <summary>Builds the case and returns the year id.</summary>
        Guid CreaPratica()
        {
            // The case is committed in this unit of work, so callers can reload it by the returned
            // id in their own unit of work.
            using (var uow = new UnitOfWork(_dl))
            {
                var condominio = new Condominio(uow) { Denominazione = "Condominio Aurora", CondominioMinimo = false };
                var gestione = new Gestione(uow) { Condominio = condominio, Descrizione = "Straordinaria 2023", Inizio = new DateTime(2023, 1, 1), Fine = new DateTime(2023, 12, 31) };
                var unita = new UnitaImmobiliare(uow) { Condominio = condominio, Codice = "A1", Descrizione = "Appartamento 1" };
                var rossi = new Soggetto(uow) { Denominazione = "Rossi Mario", CodiceFiscale = "RSSMRA80A01H501U" };
                var bianchi = new Soggetto(uow) { Denominazione = "Bianchi Anna", CodiceFiscale = "BNCNNA82B41F205Z" };
                var intestatario = new IntestatarioUnitaImmobiliare(uow) { Gestione = gestione, UnitaImmobiliare = unita, Soggetto = rossi };
                // Both quota rows are for reference year 2023, matching the year of the deduction
                // record, and the two quotas add up to 100.
                new SoggettoIntestatarioQuotaDetrazione(uow) { Intestatario = intestatario, Soggetto = rossi, Quota = QuotaRossi, AnnoRiferimento = 2023 };
                new SoggettoIntestatarioQuotaDetrazione(uow) { Intestatario = intestatario, Soggetto = bianchi, Quota = QuotaBianchi, AnnoRiferimento = 2023 };

                // The case ties the building to the 2023 management through GestioneDetrazione,
                // and the year record hangs off the case. The ledger account used by the split row
                // sits under a master account of that same management.
                var pratica = new PraticaDetrazioneFiscale(uow) { Condominio = condominio, Descrizione = "Cappotto" };
                new GestioneDetrazione(uow) { Pratica = pratica, Gestione = gestione };
                var anno = new AnnoDetrazione(uow) { Pratica = pratica, Anno = 2023 };
                var mastro = new MastroAnnoDetrazione(uow) { Anno = anno, Mastro = new Mastro(uow) { Gestione = gestione, Descrizione = "Lavori" } };
                var conto = new ContoAnnoDetrazione(uow) { MastroDetrazione = mastro };
                // The expense behind the split, split on the ledger and used for the credit transfer.
                var spesa = new SpesaManuale(uow) { DataRiferimento = new DateTime(2023, 6, 1) };
                // Detrazione marks this management share of the expense as deductible; its amount
                // equals the full 10,000 expense.
                var sg = new SpesaGestione(uow) { Spesa = spesa, Gestione = gestione, Detrazione = true, Importo = Spesa };
                // A single split row of type TIPO_3 at 65% covers the whole amount, so the
                // deductible maximum is 65% of each owner's share.
                new RipartizioneSpesaGestione(uow) { SpesaGestione = sg, TipologiaDetrazione = TipologiaInterventoDetrazione.TIPO_3, PercentualeDetrazione = 65, Importo = Spesa };
                var intervento = new InterventoDetrazione(uow) { Pratica = pratica, Descrizione = "Cappotto", AnnoRiferimento = 2023 };
                // ImportoUtilizzato uses the whole expense for the intervention, and Cessione
                // flags it for credit transfer.
                new SpesaDetrazione(uow) { Anno = anno, Spesa = spesa, Intervento = intervento, ImportoUtilizzato = Spesa, Cessione = true };

                // CodiceRiferimento holds the expense id as text; this is what links the split row
                // to the expense. The row carries the full amount and the full 5,000 ceded for the
                // shared holder.
                new DettaglioRipartizione(uow) { CodiceRiferimento = spesa.Id.ToString(), ContoDetrazione = conto, Intestatario = intestatario, Importo = Spesa, ContributoCessioneImporto = Cessione, TipologiaDetrazione = TipologiaInterventoDetrazione.TIPO_3 };

                // Rossi paid all his share, Bianchi half of hers; 65% of the expense is deductible.
                new ProspettoDetrazione(uow) { Anno = anno, Soggetto = rossi, Unita = unita, ImportoVersamenti = 6000m, MassimoDeducibile = 3900m, MassimoDeducibileOrigin = 3900m, ImportoNonCeduto = 0m, CreditoAccettato = true, CodiceFiscaleCessionario = "01234567890" };
                // 2600 is 65% of this owner's 4000 expenses; she paid 2000 of them, so this
                // statement is only half paid.
                new ProspettoDetrazione(uow) { Anno = anno, Soggetto = bianchi, Unita = unita, ImportoVersamenti = 2000m, MassimoDeducibile = 2600m, MassimoDeducibileOrigin = 2600m };
                uow.CommitChanges();
                // The id is read after the commit, once the object has been saved.
                return anno.Id;
            }
        }

        [Fact]
        public void MO4_ProspettiDetrazioneDaRipartizioneConCessione()
        {
            var id = CreaPratica();
            using (var uow = new UnitOfWork(_dl))
            {
                var anno = uow.GetObjectByKey<AnnoDetrazione>(id);
                var rossi = anno.Prospetti.Single(p => p.Soggetto.Denominazione == "Rossi Mario");
                var bianchi = anno.Prospetti.Single(p => p.Soggetto.Denominazione == "Bianchi Anna");

                // Only the 60% owner's transfer is refreshed before the totals are recomputed.
                // Both calls run before the commit, so the assertions read saved values.
                rossi.AggiornaCessione();
                anno.AggiornaConteggiProspetti();
                uow.CommitChanges();

                // Each owner's expenses are the 10,000 expense times that owner's 2023 quota: 6000
                // and 4000.
                Assert.Equal(Spesa * QuotaRossi / 100, rossi.TotaleSpese);
                Assert.Equal(Spesa * QuotaBianchi / 100, bianchi.TotaleSpese);
                // Fully paid: the whole maximum is deductible; part of it was ceded.
                Assert.Equal(3900m, rossi.QuotaDeducibile);
                Assert.True(rossi.CessioneCredito);
                // The ceded contribution is the owner's quota of the split row's 5,000: 3000. What
                // remains not ceded is 3900 − 3000 = 900.
                Assert.Equal(Cessione * QuotaRossi / 100, rossi.GetContributoCessioneImporto());
                Assert.Equal(3900m - Cessione * QuotaRossi / 100, rossi.ImportoNonCeduto);
                // Half paid: payments times the rounded deductible ratio (2600 / 4000 = 65%).
                Assert.Equal(Math.Round(2000m * 0.65m, 2), bianchi.QuotaDeducibile);
                // 2000 paid against 4000 expenses, so the test expects this statement to count as
                // not fully paid; 2000 × 0.65 gives 1300 deductible.
                Assert.False(bianchi.IsPagatoInteramente());

                // The test expects one entry per owner, ordered by tax code rather than by
                // creation order.
                var dt = anno.GetDTSoggettoList(anno.Prospetti.ToList());
                Assert.Equal(new[] { "BNCNNA82B41F205Z", "RSSMRA80A01H501U" }, dt.Select(x => x.SoggettoCf));
                var dtRossi = dt.Single(x => x.SoggettoCf == "RSSMRA80A01H501U");
                Assert.True(dtRossi.CreditoCeduto);
                // The test expects flag value 1 for the owner whose payments cover all of his
                // expenses.
                Assert.Equal(1, dtRossi.FlagPagamento);
                // The owner's quota for the single management reaches the list unchanged: 60.
                Assert.Equal(QuotaRossi, dtRossi.Prospetti.Single().QuoteGestione.Single().Quote.Values.Single());
                Assert.Equal("A1", dtRossi.CodiceUnita);

                // A split row with no expense reference adds nothing and stops no total.
                var riga = anno.Mastri.Single().ContiDetrazione.Single().Ripartizioni.Single();
                // This extra row has an empty reference and a zero amount. It is created in the
                // same unit of work, so the query on the next line sees it.
                new DettaglioRipartizione(uow) { CodiceRiferimento = "", ContoDetrazione = riga.ContoDetrazione, Intestatario = riga.Intestatario, Importo = 0m, TipologiaDetrazione = TipologiaInterventoDetrazione.TIPO_3 };
                Assert.Equal(0m, rossi.GetSpeseGestionePerTipologiaDetrazionePerCessionario(riga.Intestatario.Gestione, TipologiaInterventoDetrazione.TIPO_3, "01234567890", riga.Intestatario.Id));

                // CIR amounts: only the accepted transfer (Rossi) gives a row, scaled by ceded / (ceded + not ceded).
                anno.CalcolaImportiTracciatoCir();
                // Assert.Single fails unless exactly one CIR row exists across both statements,
                // and it returns that row.
                var cir = Assert.Single(anno.Prospetti.SelectMany(p => p.ImportiCir));
                var ceduto = Cessione * QuotaRossi / 100;
                Assert.Equal(TipologiaInterventoDetrazione.TIPO_3, cir.TipoIntervento);
                Assert.Equal(Spesa * QuotaRossi / 100, cir.ImportoSpese);
                // Worked: ceded 3000, not ceded 900, so floor(3000 × 3000 / 3900) =
                // floor(2307.69…) = 2307.
                Assert.Equal(Math.Floor(Cessione * QuotaRossi / 100 * ceduto / (ceduto + rossi.ImportoNonCeduto.Value)), cir.CessioneArrotondato);
                // Right after the calculation no CIR amount has been edited by hand, so the record
                // reports no change.
                Assert.False(anno.IsCirModificato());
            }
        }
    

        [Fact]
        public void CalcolaImportiPrecompilata_SpesaPerSoggetto()
        {
            var id = CreaPratica();
            using (var uow = new UnitOfWork(_dl))
            {
                var anno = uow.GetObjectByKey<AnnoDetrazione>(id);
                // The calculation runs on the case for 2023. The assertions below expect one row
                // per owner, with that owner's expense share and the full 10,000 transfer amount
                // on each row.
                anno.Pratica.CalcolaImportiPrecompilata(2023);
                var importi = anno.GetImportiPrecompilata().OrderBy(x => x.Soggetto.Denominazione).ToList();
                Assert.Equal(new[] { Spesa * QuotaBianchi / 100, Spesa * QuotaRossi / 100 }, importi.Select(x => x.ImportoSpesa));
                Assert.All(importi, x => Assert.Equal(Spesa, x.ImportoBonifico));
                Assert.All(importi, x => Assert.Equal(TipologiaInterventoDetrazione.TIPO_3, x.TipoIntervento));
                Assert.False(anno.IsPrecompilataModificata());

                // Unchanged inputs: a second run keeps the stored rows.
                var ids = importi.Select(x => x.Id).ToList();
                // Matching ids after the rerun show that the rows were reused, not deleted and
                // recreated.
                anno.Pratica.CalcolaImportiPrecompilata(2023);
                Assert.Equal(ids, anno.GetImportiPrecompilata().OrderBy(x => x.Soggetto.Denominazione).Select(x => x.Id));
            }
        }

        /// <summary>Credit-transfer communication of each layout year: one document, one beneficiary (the owner who ceded).</summary>
        [Theory]
        [InlineData(2021)]
        [InlineData(2022)]
        [InlineData(2023)]
        [InlineData(2024)]
        public void CessioneCredito_ListaPerAnno(int layout)
        {
            var id = CreaPratica();
            using (var uow = new UnitOfWork(_dl))
            {
                var anno = uow.GetObjectByKey<AnnoDetrazione>(id);
                var rossi = anno.Prospetti.Single(p => p.Soggetto.Denominazione == "Rossi Mario");
                rossi.AggiornaCessione();
                anno.AggiornaConteggiProspetti();
                uow.CommitChanges();

                // The expense year matches the case year, and an empty protocol list means no
                // earlier transmissions are given.
                var model = new RiqualificazioneEnergeticaDialogModel { AnnoSostenimentoSpesa = 2023, ProtocolliPrimaTrasmissione = new List<RiqualificazioneEnergeticaProtocolliDialogModel>() };
                // The method name is built from the layout year, for example 2022 gives
                // GetCessioneCreditoRiqualificazioneEnergetica2022List. A year with no such method
                // makes GetMethod return null, and the Invoke call then throws.
                var lista = (IList)typeof(AnnoDetrazione).GetMethod($"GetCessioneCreditoRiqualificazioneEnergetica{layout}List").Invoke(anno, new object[] { model });
                var documento = Assert.Single(lista.Cast<object>());
                // The local helper reads a property by name through reflection; the cast throws if
                // that property is not an int.
                int Valore(string nome) => (int)documento.GetType().GetProperty(nome).GetValue(documento);

                var ceduto = Cessione * QuotaRossi / 100;
                Assert.Equal((int)(Spesa * QuotaRossi / 100), Valore("ImportoComplessivaSpesaSostenuta"));
                // Same figure as the CIR row: (int)floor(3000 × 3000 / 3900) = 2307, truncated to
                // a whole number.
                Assert.Equal((int)Math.Floor(ceduto * ceduto / (ceduto + rossi.ImportoNonCeduto.Value)), Valore("TotaleImportoCedutoOScontato"));
                Assert.Single((IList)documento.GetType().GetProperty("Beneficiari").GetValue(documento));
            }
        }

        [Theory]
        [InlineData(TipologiaInterventoDetrazione.TIPO_3, false, null, null, 65)]
        [InlineData(TipologiaInterventoDetrazione.TIPO_5, false, null, null, 50)]
        [InlineData(TipologiaInterventoDetrazione.TIPO_3, true, null, null, null)]
        // Superbonus types take the invoice rate; off a superbonus invoice a dependent work without a driving one keeps its own.
        [InlineData(TipologiaInterventoDetrazione.TIPO_1, false, DetrazioniFiscaliSuperbonusFattura.Superbonus90, null, 90)]
        [InlineData(TipologiaInterventoDetrazione.TIPO_4, false, DetrazioniFiscaliSuperbonusFattura.Superbonus110, TipologiaInterventoDetrazione.TIPO_1, 110)]
        [InlineData(TipologiaInterventoDetrazione.TIPO_4, false, DetrazioniFiscaliSuperbonusFattura.NoSuperbonus, TipologiaInterventoDetrazione.TIPO_3, 65)]
        public void SetPercentualeDetrazione_DaTipologiaOSconto(TipologiaInterventoDetrazione tipo, bool sconto, DetrazioniFiscaliSuperbonusFattura? superbonus, TipologiaInterventoDetrazione? altra, int? attesa)
        {
            using (var uow = new UnitOfWork(_dl))
            {
                // A null superbonus choice leaves the expense empty; any other choice wraps it in
                // an invoice carrying that setting.
                var sg = NuovaSpesaGestione(uow, superbonus);
                var r = new RipartizioneSpesaGestione(uow) { SpesaGestione = sg, TipologiaDetrazione = tipo, IsRipartizioneSconto = sconto, Importo = 100m };
                // The optional second split row, of 50, gives the first row a companion type on
                // the same expense share.
                if (altra != null)
                    new RipartizioneSpesaGestione(uow) { SpesaGestione = sg, TipologiaDetrazione = altra, Importo = 50m };
                SpesaDetrazione.SetPercentualeDetrazione(sg);
                Assert.Equal(attesa, r.PercentualeDetrazione);
            }
        }

        [Theory]
        [InlineData(null, "Indicare le ripartizioni")]
        [InlineData((int)TipologiaInterventoDetrazione.TIPO_A, "Indicare le tipologie di detrazione")]
        [InlineData(0, "Indicare le tipologie di detrazione")]
        [InlineData((int)TipologiaInterventoDetrazione.TIPO_1, "Edil Srl (Ft. nr. F-12")]
        public void SetPercentualeDetrazione_Errori(int? tipo, string messaggio)
        {
            using (var uow = new UnitOfWork(_dl))
            {
                // The invoice carries no superbonus, so a superbonus type such as TIPO_1 fails.
                // The expected error names the supplier and the invoice number.
                var sg = NuovaSpesaGestione(uow, DetrazioniFiscaliSuperbonusFattura.NoSuperbonus);
                // When tipo is null no split row is added at all. A tipo of 0 adds a row whose
                // type is null, because 0 is mapped to null.
                if (tipo != null)
                    new RipartizioneSpesaGestione(uow) { SpesaGestione = sg, TipologiaDetrazione = tipo == 0 ? null : (TipologiaInterventoDetrazione?)tipo, Importo = 100m };
                // xUnit's Assert.Throws matches the exact type, so a subclass of Exception would
                // fail this test.
                var ex = Assert.Throws<Exception>(() => SpesaDetrazione.SetPercentualeDetrazione(sg));
                Assert.Contains(messaggio, ex.Message);
            }
        }

        /// <summary>A deductible expense share; with a superbonus choice, the expense is an invoice carrying it.</summary>
        static SpesaGestione NuovaSpesaGestione(UnitOfWork uow, DetrazioniFiscaliSuperbonusFattura? superbonus = null)
        {
            var gestione = new Gestione(uow) { Inizio = new DateTime(2023, 1, 1), Fine = new DateTime(2023, 12, 31) };
            var spesa = superbonus == null ? null : new SpesaFattura(uow) { Fattura = new Fattura(uow) { NumeroFattura = "F-12", Fornitore = new Fornitore(uow) { Denominazione = "Edil Srl" }, SuperbonusConfig = superbonus } };
            return new SpesaGestione(uow) { Gestione = gestione, Spesa = spesa, Detrazione = true, Importo = 100m };
        }

        [Theory]
        [InlineData(10.5, 11, 10.99, 10)]
        [InlineData(10.49, 10, 0.5, 0)]
        public void ImportiCir_SpeseArrotondateCessioneTroncata(decimal spese, decimal speseAttese, decimal cessione, decimal cessioneAttesa)
        {
            var cir = new ProspettoDetrazioneImportiCir { ImportoSpese = spese, Cessione = cessione };
            // The expense is rounded and the ceded amount is truncated: 10.5 → 11 and 10.99 → 10;
            // 10.49 → 10 and 0.5 → 0.
            cir.SetImportiArrotondati();
            Assert.Equal(speseAttese, cir.ImportoSpeseArrotondato);
            Assert.Equal(cessioneAttesa, cir.CessioneArrotondato);
            Assert.False(cir.IsImportiCirModificata());
        }

        [Theory]
        [InlineData(MetodoCalcoloQuotaDeducibile.Pagato, 0, 1000, 650)]
        [InlineData(MetodoCalcoloQuotaDeducibile.Versato, 500, 1000, 325)]
        [InlineData(MetodoCalcoloQuotaDeducibile.Versato, 1000, 0, 0)]
        public void AggiornaQuotaDeducibile_MetodoEVersamenti(MetodoCalcoloQuotaDeducibile metodo, decimal versato, decimal spese, decimal attesa)
        {
            using (var uow = new UnitOfWork(_dl))
            {
                // The calculation method is set on the year record, and the statement reads it
                // from there.
                var anno = new AnnoDetrazione(uow) { Anno = 2023, MetodoCalcoloQuotaDeducibile = metodo };
                var p = new ProspettoDetrazione(uow) { Anno = anno, ImportoVersamenti = versato, TotaleSpese = spese, MassimoDeducibile = 650m, MassimoDeducibileOrigin = 650m };
                // With Pagato, payments are ignored and the full 650 maximum applies. With
                // Versato, 500 of 1000 paid gives 650 × 500 / 1000 = 325. With zero expenses the
                // result is 0 rather than a division by zero.
                p.AggiornaQuotaDeducibile();
                Assert.Equal(attesa, p.QuotaDeducibile);
            }
        }

        [Fact]
        public void QuoteDetrazione_UltimoAnnoNonSuccessivo()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var rossi = new Soggetto(uow) { Denominazione = "Rossi" };
                var i = new IntestatarioUnitaImmobiliare(uow) { Soggetto = rossi };
                new SoggettoIntestatarioQuotaDetrazione(uow) { Intestatario = i, Soggetto = rossi, Quota = 50m, AnnoRiferimento = 2019 };
                new SoggettoIntestatarioQuotaDetrazione(uow) { Intestatario = i, Soggetto = rossi, Quota = 70m, AnnoRiferimento = 2021 };
                // The lookup takes the latest quota whose reference year is not after the asked
                // year. For 2020 that is the 2019 quota of 50, for 2024 the 2021 quota of 70, and
                // for 2018 there is none, so the result is 0.
                Assert.Equal(50m, i.GetQuotaSoggetto(2020, rossi.Id));
                Assert.Equal(70m, i.GetQuotaSoggetto(2024, rossi.Id));
                Assert.Equal(0m, i.GetQuotaSoggetto(2018, rossi.Id));
            }
        }
    }
}
