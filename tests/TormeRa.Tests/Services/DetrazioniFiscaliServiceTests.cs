using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common.Segnalazioni;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Services.DetrazioniFiscali;
using TormeRa.Tests.Model;

namespace TormeRa.Tests.Services
{
    /// <summary>
    /// SE2: deduction shares filled from the owners' real-subject shares (three heirs of a virtual subject, 1/3 each:
    /// the rounding gap goes to the last one), or 100% to the owner himself when he has none; committed by the service.
    /// </summary>
    public class DetrazioniFiscaliServiceTests
    {
        readonly IDataLayer _dl = ModelDb.Crea();

        (Guid eredi, Guid rossi) CreaIntestatari(int anno)
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var condominio = new Condominio(uow) { Denominazione = "Condominio Aurora" };
                var gestione = new Gestione(uow) { Condominio = condominio, Descrizione = "Ordinaria", Inizio = new DateTime(anno, 1, 1), Fine = new DateTime(anno, 12, 31) };
                var eredita = new Soggetto(uow) { Denominazione = "Eredi Verdi", Tipo = TipoSoggetto.Virtuale };
                foreach (var nome in new[] { "Verdi Anna", "Verdi Bruno", "Verdi Carla" })
                    new SoggettoCollegato(uow) { Origine = eredita, Destinazione = new Soggetto(uow) { Denominazione = nome }, SoggettoReale = true };
                var rossi = new Soggetto(uow) { Denominazione = "Rossi Mario" };
                // Saving the owner of the virtual subject splits 100 among its real subjects (33.333… each).
                var eredi = new IntestatarioUnitaImmobiliare(uow) { Gestione = gestione, UnitaImmobiliare = new UnitaImmobiliare(uow) { Condominio = condominio, Codice = "A1" }, Soggetto = eredita };
                var proprietario = new IntestatarioUnitaImmobiliare(uow) { Gestione = gestione, UnitaImmobiliare = new UnitaImmobiliare(uow) { Condominio = condominio, Codice = "A2" }, Soggetto = rossi };
                uow.CommitChanges();
                return (eredi.Id, proprietario.Id);
            }
        }

        /// <summary>The caller's owners, from the caller's unit of work, handed to a service with its own.</summary>
        List<Segnalazione> Compila()
        {
            using (var uow = new UnitOfWork(_dl))
                return new DetrazioniFiscaliService(new UnitOfWork(_dl)).CompilaQuoteIntestatari(uow.Query<IntestatarioUnitaImmobiliare>().ToList());
        }

        [Fact]
        public void SE2_CompilaQuoteIntestatari()
        {
            var (idEredi, idRossi) = CreaIntestatari(2024);
            var segnalazioni = Compila();

            Assert.Empty(segnalazioni);
            using (var uow = new UnitOfWork(_dl))
            {
                var eredi = uow.GetObjectByKey<IntestatarioUnitaImmobiliare>(idEredi);
                var reali = eredi.QuoteSoggettiReali.ToList();
                var quote = eredi.QuoteDetrazioneSoggetti.ToList();
                Assert.Equal(reali.Select(q => q.Soggetto.Id).OrderBy(x => x), quote.Select(q => q.Soggetto.Id).OrderBy(x => x));
                Assert.Equal(100m, quote.Sum(q => q.Quota));
                Assert.Equal(2, quote.Count(q => q.Quota == Math.Round(100m / 3, 2)));
                Assert.Equal(100m - 2 * Math.Round(100m / 3, 2), quote.Single(q => q.Quota != Math.Round(100m / 3, 2)).Quota);
                Assert.All(quote, q => Assert.Equal(2024, q.AnnoRiferimento));

                var rossi = uow.GetObjectByKey<IntestatarioUnitaImmobiliare>(idRossi);
                var unica = Assert.Single(rossi.QuoteDetrazioneSoggetti);
                Assert.Equal(rossi.Soggetto.Id, unica.Soggetto.Id);
                Assert.Equal(100m, unica.Quota);
            }
        }

        [Fact]
        public void SE2_GiaCompilatiSaltatiEDoppioniSegnalati()
        {
            var (idEredi, idRossi) = CreaIntestatari(2023);
            using (var uow = new UnitOfWork(_dl))
            {
                // Rossi already has a share: he is left as he is. The heirs list Anna twice (the second at 0%): both
                // get a deduction share, the total is still brought to 100, and the repeat is flagged for review.
                var rossi = uow.GetObjectByKey<IntestatarioUnitaImmobiliare>(idRossi);
                new SoggettoIntestatarioQuotaDetrazione(uow) { Intestatario = rossi, Soggetto = rossi.Soggetto, Quota = 50, AnnoRiferimento = 2023 };
                var eredi = uow.GetObjectByKey<IntestatarioUnitaImmobiliare>(idEredi);
                new SoggettoRealeQuota(uow) { Intestatario = eredi, Soggetto = eredi.QuoteSoggettiReali.First().Soggetto, Quota = 0 };
                uow.CommitChanges();
            }
            var segnalazioni = Compila();

            Assert.Contains("Eredi Verdi", Assert.Single(segnalazioni).Messaggio);
            using (var uow = new UnitOfWork(_dl))
            {
                Assert.Equal(50m, Assert.Single(uow.GetObjectByKey<IntestatarioUnitaImmobiliare>(idRossi).QuoteDetrazioneSoggetti).Quota);
                var quote = uow.GetObjectByKey<IntestatarioUnitaImmobiliare>(idEredi).QuoteDetrazioneSoggetti;
                Assert.Equal(4, quote.Count);
                Assert.Equal(100m, quote.Sum(q => q.Quota));
            }
        }
    }
}
