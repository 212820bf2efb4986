using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common.Enums;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Rate.Utils;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Model.Studi;

namespace TormeRa.Tests.Model
{
    /// <summary>
    /// Reminders (MO9): instalments and payments of one owner saved on a SQLite model database, the reminder rows of
    /// RateService, the reminders GenerazioneSolleciti builds from them, and the instalment residuals.
    /// </summary>
    public class SollecitiTests
    {
        IDataLayer _db;
        IDataLayer _dl => _db ?? (_db = ModelDb.Crea());
        static readonly DateTime Oggi = DateTime.Today;

        /// <summary>One owner with two instalments (300 due 60 days ago, 200 due 30 days ago) and 120 paid on the first 10 days ago.</summary>
        Guid CreaCondominio(decimal rata1 = 300m, decimal rata2 = 200m, decimal pagato = 120m)
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var studio = new StudioAmministratori(uow) { ShowDownPayment = false };
                var condominio = new Condominio(uow) { Denominazione = "Condominio Aurora", Studio = studio };
                var gestione = new Gestione(uow) { Condominio = condominio, Descrizione = "Ordinaria 2025", Inizio = Oggi.AddYears(-1), Fine = Oggi.AddDays(30), InviaSollecitiAutomatici = true };
                var unita = new UnitaImmobiliare(uow) { Condominio = condominio, Codice = "A1", Descrizione = "Appartamento 1" };
                var rossi = new Soggetto(uow) { Denominazione = "Rossi Mario" };
                var intestatario = new IntestatarioUnitaImmobiliare(uow) { Gestione = gestione, UnitaImmobiliare = unita, Soggetto = rossi, Codice = 1, CodiceUnitaInGestione = "A1" };
                var r1 = new Rata(uow) { Intestatario = intestatario, DataScadenza = Oggi.AddDays(-60), Descrizione = "Rata 1", Importo = rata1 };
                new Rata(uow) { Intestatario = intestatario, DataScadenza = Oggi.AddDays(-30), Descrizione = "Rata 2", Importo = rata2 };
                var versamento = new Versamento(uow) { Condominio = condominio, Soggetto = rossi, Data = Oggi.AddDays(-10), DataContabile = Oggi.AddDays(-10), ImportoComplessivo = pagato };
                new RipartizioneVersamento(uow) { Versamento = versamento, Intestatario = intestatario, Rata = r1, TipoVersamento = TipoVersamento.Rata, Importo = pagato };
                uow.CommitChanges();
                return condominio.Id;
            }
        }

        static ConfigurazioneSollecito Configurazione(UnitOfWork uow) =>
            new ConfigurazioneSollecito(uow) { GiorniScadenza = 0, ModalitaInclusioneSollecito = ModalitaInclusioneSollecito.SEMPRE };

        [Fact]
        public void MO9_SollecitiGeneratiDalleRateScadute()
        {
            var id = CreaCondominio();
            using (var uow = new UnitOfWork(_dl))
            {
                var service = new RateService(uow);
                var configurazione = Configurazione(uow);
                var righe = service.GetSollecitiBySoggetto(uow.GetObjectByKey<Condominio>(id), configurazione, true);

                var riga = Assert.Single(righe);
                Assert.Equal("Rossi Mario", riga.Nominativo);
                Assert.Equal(300m + 200m, riga.TotaleRateScadute);
                Assert.Equal(120m, riga.TotaleVersamentiSuRate);

                var sollecito = Assert.Single(service.GeneraSolleciti(righe, configurazione));
                Assert.Equal(300m + 200m - 120m, sollecito.ImportoSollecito);
                Assert.Equal(1, sollecito.NumeroSollecito);
                Assert.Equal(TipoSollecito.Primo, sollecito.TipoSollecito);
                Assert.Equal(2, sollecito.Rate.Count);
            }

            // Saved: a second run numbers the reminder as the second one.
            using (var uow = new UnitOfWork(_dl))
            {
                var salvato = uow.Query<Sollecito>().Single();
                Assert.Equal(StatoSollecito.Generato, salvato.Stato);
                var rata1 = salvato.Rate.Select(r => r.Rata).Single(r => r.Importo == 300m);
                Assert.Equal(300m - 120m, rata1.GetResiduoAl(Oggi));
                Assert.Equal(300m, rata1.GetResiduoAl(Oggi.AddDays(-11)));
                Assert.Equal(120m, rata1.GetVersatoAl(Oggi));
            }
        }

        /// <summary>Payment state of an instalment from its amount, adjustment, payments and due date (days from today).</summary>
        [Theory]
        [InlineData(0, 100, 0, -5, null)]                                         // zero base amount: no state
        [InlineData(100, 0, 100, -5, StatoPagamentoRata.Pagata)]
        [InlineData(100, 0, 120, -5, StatoPagamentoRata.Pagata)]                  // overpaid past due is paid, not overdue
        [InlineData(100, 0, 40, -1, StatoPagamentoRata.Scaduta)]
        [InlineData(100, 0, 40, 0, StatoPagamentoRata.DaPagare)]                  // due today is not yet overdue
        [InlineData(100, 0, 0, 29, StatoPagamentoRata.InScadenza)]
        [InlineData(100, 0, 0, 30, StatoPagamentoRata.DaPagare)]
        [InlineData(-100, 0, 0, 10, StatoPagamentoRata.CreditoDisponibile)]
        [InlineData(-100, 0, -40, 10, StatoPagamentoRata.CreditoDisponibileParziale)]
        [InlineData(-100, 0, -100, 10, StatoPagamentoRata.CreditoFinito)]
        public void StatoPagamentoRataPerImportiEScadenza(int importo, int conguaglio, int versato, int giorni, StatoPagamentoRata? atteso)
        {
            // Objects of the default session: nothing is saved.
            var rata = new Rata { Importo = importo, Conguaglio = conguaglio, DataScadenza = Oggi.AddDays(giorni) };
            if (versato != 0)
                rata.Versamenti.Add(new RipartizioneVersamento { Importo = versato, Versamento = new Versamento { Data = Oggi } });
            Assert.Equal(atteso, rata.GetStatoPagamentoRata());
        }

        /// <summary>The configured minimum keeps an owner only when overdue minus paid reaches it; below-threshold reminders are not generated.</summary>
        [Fact]
        public void SogliaESollecitiPerUnita()
        {
            var id = CreaCondominio();
            using (var uow = new UnitOfWork(_dl))
            {
                var service = new RateService(uow);
                var configurazione = Configurazione(uow);
                configurazione.SogliaMinima = 1000m;
                Assert.Empty(service.GetSollecitiBySoggetto(uow.GetObjectByKey<Condominio>(id), configurazione, true));

                // Without the contact option only owners with a reminder phone contact are kept.
                configurazione.SogliaMinima = 0;
                Assert.Empty(service.GetSollecitiBySoggetto(uow.GetObjectByKey<Condominio>(id), configurazione, false));

                var rate = uow.Query<Rata>().ToList();
                var generazione = new GenerazioneSolleciti(uow) { ModalitaGenerazione = 1, SogliaImporto = 500m };
                Assert.Empty(generazione.Genera(rate));                           // 380 due is below 500
                generazione.SogliaImporto = 380m;
                var sollecito = Assert.Single(generazione.Genera(rate));
                Assert.Equal(380m, sollecito.ImportoSollecito);
                Assert.Single(sollecito.Ripartizioni);                           // unit mode: the splits tied to its instalments
            }
        }

        /// <summary>An owner whose outstanding amount (500 overdue less 120 paid) reaches the minimum is kept.</summary>
        [Fact]
        public void SogliaRaggiuntaDalResiduoScaduto()
        {
            var id = CreaCondominio();
            using (var uow = new UnitOfWork(_dl))
            {
                var configurazione = Configurazione(uow);
                configurazione.SogliaMinima = 380m;
                var riga = Assert.Single(new RateService(uow).GetSollecitiBySoggetto(uow.GetObjectByKey<Condominio>(id), configurazione, true));
                Assert.Equal("Rossi Mario", riga.Nominativo);
            }
        }
    }
}
