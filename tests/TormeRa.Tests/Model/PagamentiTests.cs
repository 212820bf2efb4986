/*
 * Tests the invoice and payment model against one SQLite data layer built once for the class by
 * ModelDb. The tests cover instalment due dates and amounts, the payment of an instalment, F24
 * forms that pay withholdings with a tax credit or an earlier overpayment, and how payments split
 * across managements. They also cover cash collection batches, supplier transfer batches, and
 * late-payment penalty and interest. Most tests open their own UnitOfWork on the shared layer, and
 * they commit before a step that reads from the database. The IsRiconciliato test instead uses the
 * default UnitOfWork inside an Ambiente scope, which is why the class joins the "XpoDefault" xUnit
 * collection.
 */
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common.Enums;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Fondi;
using TormeRa.Model.Fatture;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Model.Movimenti;
using TormeRa.Model.Pagamenti;
using TormeRa.Model.Pagamenti.Bonifici;
using TormeRa.Model.Pagamenti.F24;
using TormeRa.Model.Spese;
using TormeRa.Pagamenti;

namespace TormeRa.Tests.Model
{
    /// <summary>
    /// Invoices and payments (MO7): due dates from the payment terms, the invoice schedule, its
    /// payment, the F24 for its withholdings with a tax credit, the payments booked on the expenses
    /// per management; collection batches, supplier transfer batches, late-payment penalty and
    /// interest.
    /// </summary>
    [Collection("XpoDefault")]
    public class PagamentiTests
    {
        // One database per class: the tests of a class run one after another and use their own objects.
        static readonly IDataLayer _dl = ModelDb.Crea();

        /// <summary>
        /// Follows one invoice from its instalments through a bank payment, the expense split over
        /// two managements, and the F24 for its withholding. Each stage relies on the objects and
        /// commits of the stage before it.
        /// </summary>
        [Fact]
        public void MO7_FatturaScadenzePagamentiEF24()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var c = new Condominio(uow) { Denominazione = "Condominio Aurora" };
                var banca = new Fondo(uow) { Condominio = c, Descrizione = "Banca" };
                var g1 = new Gestione(uow) { Condominio = c, Descrizione = "Ordinaria 2024" };
                var g2 = new Gestione(uow) { Condominio = c, Descrizione = "Riscaldamento 2024" };
                var condizione = new CondizionePagamento(uow) { Descrizione = "30-60 gg" };
                new ScadenzaCondizionePagamento(uow) { CondizionePagamento = condizione, NumeroScadenza = 1, GiorniScadenza = 30 };
                new ScadenzaCondizionePagamento(uow) { CondizionePagamento = condizione, NumeroScadenza = 2, GiorniScadenza = 60 };
                var fattura = new Fattura(uow) { Condominio = c, NumeroFattura = "7", DataFattura = new DateTime(2024, 1, 15), CondizionePagamento = condizione, NettoAPagare = 1000.01m, Ritenute = 200m, CodiceTributo = "1040" };

                // The two-rate condition gives two instalments, numbered by NumeroRata, which the
                // ordering on the next line relies on.
                fattura.CreaScadenze();
                var scadenze = fattura.Scadenze.OrderBy(s => s.NumeroRata).ToList();
                // These are 30 and 60 days after 15 January 2024. Since 2024 is a leap year, 60
                // days lands on 15 March, not 16 March.
                Assert.Equal(new[] { new DateTime(2024, 2, 14), new DateTime(2024, 3, 15) }, scadenze.Select(s => s.DataScadenza));
                // 1000.01 split in two gives 500 for the first instalment, and the last one takes
                // the leftover cent, 500.01.
                Assert.Equal(new[] { 500m, 500.01m }, scadenze.Select(s => s.Importo));
                // The 200 of withholding splits evenly, because it divides exactly.
                Assert.Equal(new[] { 100m, 100m }, scadenze.Select(s => s.ImportoRitenute));
                // The first instalment is typed Acconto and the last one Saldo.
                Assert.Equal(new[] { TipoScadenzaFattura.Acconto, TipoScadenzaFattura.Saldo }, scadenze.Select(s => s.TipoScadenza).ToArray());

                // The first instalment is paid by bank; the invoice keeps the rest as residual.
                var pagamento = new Pagamento(uow) { Condominio = c, Fondo = banca, DataPagamento = new DateTime(2024, 2, 14), Importo = 500m, Tipo = TipoPagamento.Normale };
                // The link row, not the Pagamento alone, is what ties the 500 to the first
                // instalment and makes it count in TotalePagato.
                new PagamentoScadenzaFattura(uow) { Pagamento = pagamento, Scadenza = scadenze[0], Importo = 500m };
                Assert.Equal(500m, fattura.TotalePagato);
                // 1000.01 + 200 − 500 = 700.01, so the residual is measured on net plus
                // withholding.
                Assert.Equal(1000.01m + 200m - 500m, fattura.Residuo);

                // The expense of the invoice, 75/25 over two managements, takes that payment.
                var spesa = new SpesaFattura(uow) { Condominio = c, Fattura = fattura, Importo = 1200.01m, ImportoRitenute = 200m };
                new SpesaGestione(uow) { Spesa = spesa, Gestione = g1, Importo = 750.01m, Ritenute = 150m };
                new SpesaGestione(uow) { Spesa = spesa, Gestione = g2, Importo = 250m, Ritenute = 50m };
                // Payments are looked up in the database, so the work so far is saved first.
                uow.CommitChanges();
                // The first call creates the expense payment and returns true because something
                // changed.
                Assert.True(spesa.AggiornaPagamenti());
                var ps = spesa.Pagamenti.Single();
                // 500 × 750.01 / 1000.01 = 375.00125, rounded to 375.00 for the first management.
                Assert.Equal(Math.Round(500m * 750.01m / 1000.01m, 2), ps.Ripartizioni.Single(r => r.Gestione == g1).Importo);
                // The parts must add up to the payment, so the second management takes the 125.00
                // that remains rather than its own rounded share.
                Assert.Equal(ps.Ripartizioni.Sum(r => r.Importo), ps.Importo);
                // A second call with nothing changed returns false. This is how the test shows the
                // update can be repeated without effect.
                Assert.False(spesa.AggiornaPagamenti());

                // F24 for the first instalment's withholding, 30 offset by a tax credit.
                var f24 = new ModelloF24(uow) { Condominio = c, FondoPagamenti = banca, DataVersamento = new DateTime(2024, 3, 16) };
                // This constructor takes the instalment, so the row carries the instalment's 100
                // of withholding and the invoice's tax code.
                new RigaErario(uow, scadenze[0]) { Modello = f24 };
                // A credit-use row with 30 of credit lowers what the bank has to pay.
                new RigaErario(uow) { Modello = f24, CodiceTributo = "6781", UtilizzoCredito = true, ImportoCredito = 30m };
                // The total is 100 of withholding less 30 of credit, which gives 70.
                Assert.Equal(70m, f24.ImportoTotale);
                Assert.True(f24.AggiornaPagamenti());
                // The update produces two payments. GetPagamento returns the bank one on
                // FondoPagamenti, and GetPagamentoCrediti returns the 30 on a fund flagged as tax
                // credit.
                var banco = f24.GetPagamento();
                var crediti = f24.GetPagamentoCrediti();
                Assert.Equal(70m, banco.Importo);
                Assert.Same(banca, banco.Fondo);
                Assert.Equal(30m, crediti.Importo);
                Assert.True(crediti.Fondo.CreditoImposta);
                // Between them, the bank and credit payments cover the whole 100 of the
                // instalment's withholding (70 + 30).
                Assert.Equal(100m, f24.Pagamenti.SelectMany(p => p.PagamentiScadenzeFattura).Where(x => x.Scadenza == scadenze[0]).Sum(x => x.ImportoRitenute));
                Assert.False(f24.AggiornaPagamenti());

                // The F24 expense splits both payments on the managements' withholdings (150/50).
                var spesaF24 = new SpesaF24(uow) { Condominio = c, ModelloF24 = f24, Importo = 100m, ImportoRitenute = 100m };
                new SpesaGestione(uow) { Spesa = spesaF24, Gestione = g1, Ritenute = 75m };
                new SpesaGestione(uow) { Spesa = spesaF24, Gestione = g2, Ritenute = 25m };
                uow.CommitChanges();
                Assert.True(spesaF24.AggiornaPagamenti());
                // Each of the F24's two payments is split 75/25 on the managements' withholdings,
                // so the first management gets 70 × 0.75 = 52.5 and 30 × 0.75 = 22.5.
                Assert.Equal(new[] { 22.5m, 52.5m }, spesaF24.Pagamenti.Select(p => p.Ripartizioni.Single(r => r.Gestione == g1).Importo).OrderBy(x => x));

                uow.CommitChanges();
            }
        }
    

        /// <summary>Due dates: plain day offsets, or from the end of the invoice month to the end of the month reached.</summary>
        [Theory]
        [InlineData(false, "", "2024-01-15", "2024-01-15")]
        [InlineData(false, "30,60", "2024-03-10", "2024-04-09,2024-05-09")]
        [InlineData(true, "30", "2024-02-10", "2024-03-31")]
        [InlineData(true, "0", "2023-12-31", "2023-12-31")]
        public void GetScadenze_GiorniEFineMese(bool fineMese, string giorni, string data, string attese)
        {
            // An empty day list gives the invoice date itself. With ScadenzeDaFineMese set, 10
            // February goes to 29 February, then 30 days to 30 March, and the end of that month is
            // 31 March. An offset of 0 from 31 December stays on 31 December.
            using (var uow = new UnitOfWork(_dl))
            {
                var condizione = new CondizionePagamento(uow) { ScadenzeDaFineMese = fineMese };
                // RemoveEmptyEntries turns the empty string into zero condition rows, which is the
                // first case.
                foreach (var g in giorni.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    new ScadenzaCondizionePagamento(uow) { CondizionePagamento = condizione, GiorniScadenza = int.Parse(g) };
                Assert.Equal(attese.Split(',').Select(DateTime.Parse), condizione.GetScadenze(DateTime.Parse(data)));
            }
        }

        /// <summary>
        /// Each instalment gets the share rounded to cents, and the last one absorbs the
        /// difference. 100 over three gives 33.33, 33.33 and 33.34. 0.05 over two gives 0.02 and
        /// 0.03. The negative amount of a credit note behaves the same way with its sign.
        /// </summary>
        [Theory]
        [InlineData(100, 3, "33.33,33.33,33.34")]
        [InlineData(0.05, 2, "0.02,0.03")]
        [InlineData(1000, 4, "250,250,250,250")]
        [InlineData(-100, 3, "-33.33,-33.33,-33.34")]                           // credit note
        public void CreaScadenze_UltimaAssorbeArrotondamento(decimal netto, int rate, string attese)
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var condizione = new CondizionePagamento(uow);
                for (var i = 1; i <= rate; i++)
                    new ScadenzaCondizionePagamento(uow) { CondizionePagamento = condizione, GiorniScadenza = 30 * i };
                var fattura = new Fattura(uow) { DataFattura = new DateTime(2024, 1, 1), CondizionePagamento = condizione, NettoAPagare = netto, Ritenute = Math.Round(netto / 3, 2) };
                fattura.CreaScadenze();
                var scadenze = fattura.Scadenze.OrderBy(s => s.NumeroRata).ToList();
                Assert.Equal(attese.Split(',').Select(x => decimal.Parse(x, System.Globalization.CultureInfo.InvariantCulture)), scadenze.Select(s => s.Importo));
                Assert.Equal(Math.Round(netto / 3, 2), scadenze.Sum(s => s.ImportoRitenute));
            }
        }

        /// <summary>
        /// With no payment condition, CreaScadenze creates nothing. CreaScadenzaSingola puts the
        /// whole net on one date. Once instalments exist, CreaScadenze refuses to run again even
        /// after a condition is set.
        /// </summary>
        [Fact]
        public void CreaScadenze_ScadenzeEsistentiOSenzaCondizione()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var fattura = new Fattura(uow) { DataFattura = new DateTime(2024, 1, 1), NettoAPagare = 100m };
                fattura.CreaScadenze();
                Assert.Empty(fattura.Scadenze);

                var singola = fattura.CreaScadenzaSingola(new DateTime(2024, 2, 1));
                Assert.Equal(100m, singola.Importo);
                fattura.CondizionePagamento = new CondizionePagamento(uow);
                var ex = Assert.Throws<Exception>(() => fattura.CreaScadenze());
                Assert.Equal("Impossibile rigenerare le scadenze della fattura prima di averle eliminate", ex.Message);
            }
        }

        /// <summary>
        /// Runs on the default data layer that Ambiente sets up, not on the class's _dl, so the
        /// lookup sees only the condition committed here.
        /// </summary>
        [Fact]
        public void IsRiconciliato_DalFlagDellaCondizione()
        {
            using (new TormeRa.Tests.ImportExport.Ambiente())
            {
                using (var uow = new UnitOfWork())
                {
                    new CondizionePagamento(uow) { Descrizione = "Bonifico 30 gg", MantieniInElencoScadenzeSeNonRiconciliata = true };
                    uow.CommitChanges();
                }

                // The type "Bonifico" is matched to the saved condition "Bonifico 30 gg", whose
                // MantieniInElencoScadenzeSeNonRiconciliata flag decides the result.
                Assert.True(Pagamento.IsRiconciliato("Bonifico"));
                // No condition of that type: not kept.
                Assert.False(Pagamento.IsRiconciliato("Contanti"));
            }
        }

        /// <summary>
        /// The invoice is committed first, so the check on linked invoices runs at the delete's
        /// commit and raises a ModelException rather than a plain exception.
        /// </summary>
        [Fact]
        public void EliminaCondizionePagamento_ConFatture_ModelException()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var condizione = new CondizionePagamento(uow) { Descrizione = "Vista fattura" };
                new Fattura(uow) { CondizionePagamento = condizione };
                uow.CommitChanges();
                var ex = Assert.Throws<TormeRa.Model.ModelException>(() => { uow.Delete(condizione); uow.CommitChanges(); });
                Assert.EndsWith("Condizione pagamento con fatture collegate", ex.Message);
            }
        }

        /// <summary>
        /// GetFondoVersamentiEccesso gives the condominium's fund for overpayments under tax code
        /// 1628, and the F24 draws 40 from it. The test then changes the payment date to check how
        /// payments are rebuilt.
        /// </summary>
        [Fact]
        public void ModelloF24_VersamentoInEccessoEDataCambiata()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var c = new Condominio(uow);
                var banca = new Fondo(uow) { Condominio = c, Descrizione = "Banca" };
                var eccesso = c.GetFondoVersamentiEccesso("1628");
                var fattura = new Fattura(uow) { Condominio = c, NumeroFattura = "9", DataFattura = new DateTime(2024, 1, 10), CodiceTributo = "1040" };
                var scadenza = new ScadenzaFattura(uow) { Fattura = fattura, NumeroRata = 1, ImportoRitenute = 100m, DataScadenza = new DateTime(2024, 2, 10) };
                uow.CommitChanges();

                // 100 of withholding, 40 of it covered by an earlier overpayment.
                var f24 = new ModelloF24(uow) { Condominio = c, FondoPagamenti = banca, DataVersamento = new DateTime(2024, 3, 16) };
                // The 100 of withholding comes from the instalment passed to the constructor,
                // since the invoice here has no net amount or condition.
                new RigaErario(uow, scadenza) { Modello = f24 };
                new RigaErario(uow) { Modello = f24, CodiceTributo = "1628", VersamentoInEccesso = true, ImportoCredito = 40m };
                // 40 of the 100 is paid from the overpayment fund and the remaining 60 from the
                // bank. Each payment carries its part of the instalment's withholding.
                Assert.True(f24.AggiornaPagamenti());
                var pagEccesso = f24.GetPagamento(eccesso);
                Assert.Equal(40m, pagEccesso.Importo);
                Assert.Equal(40m, pagEccesso.PagamentiScadenzeFattura.Single().ImportoRitenute);
                // Called with null and the overpayment fund, this returns the other payment, the
                // 60 from the bank, as the following asserts show.
                var pagBanca = f24.GetPagamento(null, eccesso);
                Assert.Equal(60m, pagBanca.Importo);
                Assert.Equal(60m, pagBanca.PagamentiScadenzeFattura.Single().ImportoRitenute);
                Assert.False(f24.AggiornaPagamenti());

                // A new payment date rebuilds the payments and keeps the suspended-registration flag.
                pagBanca.SospendiRegistrazionePagamento = true;
                // Changing DataVersamento makes the next AggiornaPagamenti return true and replace
                // the payments.
                f24.DataVersamento = new DateTime(2024, 3, 18);
                Assert.True(f24.AggiornaPagamenti());
                var nuovo = f24.GetPagamento(null, eccesso);
                // The bank payment is a new object, dated on the new day. It still carries the
                // SospendiRegistrazionePagamento flag set on the old one, and the F24 still holds
                // only two payments.
                Assert.NotSame(pagBanca, nuovo);
                Assert.Equal(new DateTime(2024, 3, 18), nuovo.DataPagamento);
                Assert.True(nuovo.SospendiRegistrazionePagamento);
                Assert.Equal(2, f24.Pagamenti.Count);
            }
        }

        /// <summary>Penalty brackets by days of delay on 1000 due 16 January 2024.</summary>
        [Theory]
        [InlineData("2024-01-16", 0)]
        [InlineData("2024-01-26", 10)]
        [InlineData("2024-01-30", 14)]
        [InlineData("2024-01-31", 15)]
        [InlineData("2024-02-15", 15)]
        [InlineData("2024-02-16", 16.70)]
        [InlineData("2024-04-15", 16.70)]
        [InlineData("2024-04-16", 37.50)]
        [InlineData("2025-07-31", 42.90)]
        [InlineData("2026-07-31", 50)]
        public void SanzioneRavvedimentoOperoso_Scaglioni(string pagamento, decimal attesa)
        {
            // Delays of 0, 10 and 14 days give 0, 10 and 14, which is one unit per day on 1000.
            // From 15 to 30 days the penalty is 15. From 31 to 90 days it is 16.70, and at 91 days
            // it is 37.50. Later dates reach 42.90 and then 50.
            Assert.Equal(attesa, PagamentiUtils.CalcolaSanzioneRavvedimentoOperoso(new DateTime(2024, 1, 16), DateTime.Parse(pagamento), 1000m));
        }

        /// <summary>A due date in August to December, paid over 90 days late before the next 31 July, takes the 3.75% bracket.</summary>
        [Fact]
        public void SanzioneRavvedimentoOperoso_ScadenzaDopoLuglio()
        {
            // 16 August to 16 December is 122 days, past 90 and before the next 31 July, which
            // gives 37.50 on 1000.
            Assert.Equal(37.50m, PagamentiUtils.CalcolaSanzioneRavvedimentoOperoso(new DateTime(2024, 8, 16), new DateTime(2024, 12, 16), 1000m));
        }

        /// <summary>Legal interest per calendar year on the days of delay (hard-coded rates 1999-2019).</summary>
        [Theory]
        [InlineData("2019-01-16", "2019-02-15", 0.66)]
        [InlineData("2018-12-17", "2019-01-16", 0.45)]
        [InlineData("2019-03-01", "2019-03-01", 0)]
        [InlineData("2021-03-01", "2021-06-01", 0)]
        public void InteressiRavvedimentoOperoso_TassoPerAnno(string scadenza, string pagamento, decimal attesi)
        {
            // Thirty days within 2019 give 0.66. A delay that straddles the year end gives 0.45,
            // since each year's days use that year's rate. A zero-day delay gives 0, and so does a
            // delay in 2021, which lies after the hard-coded years.
            Assert.Equal(attesi, PagamentiUtils.CalcolaInteressiRavvedimentoOperoso(DateTime.Parse(scadenza), DateTime.Parse(pagamento), 1000m));
        }

        [Fact]
        public void DistintaGestioneIncassi_MovimentiPerFondo()
        {
            // The id carries the batch into a second UnitOfWork, so the movements are read back
            // from the database rather than from memory.
            Guid id;
            using (var uow = new UnitOfWork(_dl))
            {
                var c = new Condominio(uow);
                var cassa = new Fondo(uow) { Condominio = c, Descrizione = "Cassa" };
                var banca = new Fondo(uow) { Condominio = c, Descrizione = "Banca" };
                var interni = new Fondo(uow) { Condominio = c, Descrizione = "Cassa interna" };
                // FondoDestinazione receives the amount put in the batch, and
                // FondoDestinazioneCassa receives the collected cash left out of it.
                var distinta = new DistintaGestioneIncassi(uow) { Condominio = c, FondoDestinazione = banca, FondoDestinazioneCassa = interni, Data = new DateTime(2024, 5, 3), DescrizioneMovimento = "Versamento in banca" };
                // 150 collected in cash, 130 of it taken to the bank.
                new Versamento(uow) { Condominio = c, Fondo = cassa, DistintaGestioneIncassi = distinta, ImportoComplessivo = 100m, ImportoInDistinta = 100m };
                new Versamento(uow) { Condominio = c, Fondo = cassa, DistintaGestioneIncassi = distinta, ImportoComplessivo = 50m, ImportoInDistinta = 30m };
                // The batch amount is the sum of ImportoComplessivo, 100 + 50, not of
                // ImportoInDistinta.
                Assert.Equal(150m, distinta.Importo);
                uow.CommitChanges();
                id = distinta.Id;
            }
            using (var uow = new UnitOfWork(_dl))
            {
                // The tuples are sorted by fund name and then amount, so the comparison does not
                // depend on the order in which movements were stored.
                var m = uow.GetObjectByKey<DistintaGestioneIncassi>(id).Movimenti.Select(x => (x.Fondo.Descrizione, x.Segno, x.Importo)).OrderBy(x => x.Descrizione).ThenBy(x => x.Importo).ToList();
                // 130 leaves Cassa for Banca, and the 20 held back from the second collection (50
                // − 30) leaves Cassa for Cassa interna.
                Assert.Equal(new[]
                {
                    ("Banca", SegnoMovimento.Entrata, 130m),
                    ("Cassa", SegnoMovimento.Uscita, 20m),
                    ("Cassa", SegnoMovimento.Uscita, 130m),
                    ("Cassa interna", SegnoMovimento.Entrata, 20m),
                }, m);
            }
        }

        [Fact]
        public void DistintaGestioneIncassi_SenzaVersamenti_NonValida()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                // With no collections, the amount is zero, so validation fails on amount alone.
                // The destination fund is set so that its own rule does not add a second error.
                var distinta = new DistintaGestioneIncassi(uow) { DescrizioneMovimento = "Vuota", FondoDestinazione = new Fondo(uow) };
                // FluentValidation reports the rules; Assert.Single requires exactly one error.
                var errori = TormeRa.Common.Validation.ValidatorFactory.Current.GetValidator(distinta.GetType()).Validate(new FluentValidation.ValidationContext<object>(distinta)).Errors;
                Assert.Equal("Impossibile salvare distinta con importo uguale o inferiore a zero", Assert.Single(errori).ErrorMessage);
            }
        }

        [Fact]
        public void DistintaBonifico_CausaleEImportoDalleScadenze()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var fornitore = new Fornitore(uow) { Denominazione = "Edil Srl" };
                var fattura = new Fattura(uow) { Fornitore = fornitore, NumeroFattura = "7", DataFattura = new DateTime(2024, 1, 15) };
                var acconto = new ScadenzaFattura(uow) { Fattura = fattura, TipoScadenza = TipoScadenzaFattura.Acconto, DataScadenza = new DateTime(2024, 2, 1) };
                var saldo = new ScadenzaFattura(uow) { Fattura = fattura, TipoScadenza = TipoScadenzaFattura.Saldo, DataScadenza = new DateTime(2024, 3, 1) };
                var distinta = new DistintaBonifico(uow) { Fornitore = fornitore };
                // With no instalment rows, the description is an empty string and the amount is 0.
                distinta.CompilaCausale();
                distinta.RicalcolaImporto();
                Assert.Equal("", distinta.Causale);
                Assert.Equal(0m, distinta.ImportoDistinta);

                // The Saldo row is added before the Acconto row.
                new ScadenzaDistintaBonifico(uow) { Distinta = distinta, Scadenza = saldo, ImportoPagato = 300m };
                new ScadenzaDistintaBonifico(uow) { Distinta = distinta, Scadenza = acconto, ImportoPagato = 200.5m };
                distinta.CompilaCausale();
                distinta.RicalcolaImporto();
                // The Acconto comes first even though it was added second. It is due earlier, and
                // each part gives the invoice number and the invoice date as dd/MM/yy.
                Assert.Equal("Acconto ft. 7 del 15/01/24 - Saldo ft. 7 del 15/01/24", distinta.Causale);
                // The batch amount is the sum of ImportoPagato, 300 + 200.5.
                Assert.Equal(500.5m, distinta.ImportoDistinta);
            }
        }
    }
}
