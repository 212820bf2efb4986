/*
 * Saves one payment with two splits, one Invio896 batch and one bill linked to an instalment. It
 * then loads three list views with GetObjectsFromQuery, from the SQL text built by each view's
 * SelectQuery helper, and checks the joined columns row by row. The data is committed in one
 * UnitOfWork and read in a second, so the queries run against stored rows. The last test checks
 * that the highlighted-subjects lookup returns nothing when given no ids.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using TormeRa.Common.Utils;
using TormeRa.Model._896.DTO;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Rate.DTO;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Model.TD896;
using TormeRa.Model.Versamenti.DTO;

namespace TormeRa.Tests.Model
{
    /// <summary>
    /// List queries (MO12) on the SQL Server stand-in (an MSSqlConnectionProvider connection string served from a
    /// SQLite file): the list views whose T-SQL SQLite can run are loaded into their QueryView classes through
    /// GetObjectsFromQuery; the others (OUTER APPLY, FOR XML PATH, TOP, ISNULL, DECLARE) are T-SQL only.
    /// </summary>
    public class ElencoQueryTests
    {
        /// <summary>
        /// This is an instance field, not a static one, and xUnit makes a new test-class instance
        /// for each test. Each test therefore creates a database named MO12_ followed by a fresh
        /// 32-digit hex GUID and shares no rows.
        /// </summary>
        readonly IDataLayer _dl = XpoUtils.CreateDatabaseAndDataLayer(
            MSSqlConnectionProvider.GetConnectionString("127.0.0.1", "MO12_" + Guid.NewGuid().ToString("N")), typeof(Condominio).Assembly);

        /// <summary>
        /// Quotes each GUID in its default hyphenated form and joins them with commas for use as an
        /// SQL value list. Two ids give 'id1','id2'; a single id gives one quoted value.
        /// </summary>
        static string Ids(params Guid[] ids) => string.Join(",", ids.Select(x => $"'{x}'"));

        [Fact]
        public void MO12_ElenchiCaricatiDalleQueryDellaVista()
        {
            Guid idVersamento, idInvio, idBill;
            using (var uow = new UnitOfWork(_dl))
            {
                var condominio = new Condominio(uow) { Denominazione = "Condominio Aurora" };
                var gestione = new Gestione(uow) { Condominio = condominio, Descrizione = "Ordinaria 2025", DescrizioneBreve = "ORD25", Tipo = TipoGestione.Ordinaria, Inizio = new DateTime(2025, 1, 1), Fine = new DateTime(2025, 12, 31) };
                var unita = new UnitaImmobiliare(uow) { Condominio = condominio, Codice = "B2" };
                var rossi = new Soggetto(uow) { Denominazione = "Rossi Mario" };
                var intestatario = new IntestatarioUnitaImmobiliare(uow) { Gestione = gestione, UnitaImmobiliare = unita, Soggetto = rossi, Codice = 7, CodiceUnitaInGestione = "B2" };
                var rata = new Rata(uow) { Intestatario = intestatario, DataScadenza = new DateTime(2025, 3, 1), Descrizione = "Rata marzo", Importo = 100m };
                var versamento = new Versamento(uow) { Condominio = condominio, Soggetto = rossi, Data = new DateTime(2025, 3, 5), ImportoComplessivo = 100m };
                new RipartizioneVersamento(uow) { Versamento = versamento, Intestatario = intestatario, Rata = rata, TipoVersamento = TipoVersamento.Rata, Importo = 80m };
                new RipartizioneVersamento(uow) { Versamento = versamento, Intestatario = intestatario, TipoVersamento = TipoVersamento.Acconto, Importo = 20m };
                var invio = new Invio896(uow);
                new Disposizione896(uow) { Invio896 = invio, Soggetto = rossi, DescrizioneDelDebito = "Rata marzo", DataScadenza = rata.DataScadenza, Importo = 100m, Stato = Stato896.Pagato };
                new Disposizione896(uow) { Invio896 = invio, DescrizioneDelDebito = "Senza soggetto", DataScadenza = rata.DataScadenza, Importo = 5m };
                var bill = new MobyPayBill(uow);
                // The bill row refers to the bill and to the instalment by their ids, not by
                // object references.
                new MobyPayBillRata(uow) { MobypayBill = bill.Id, Rata = rata.Id, Importo = 100m, NumeroUtilizzi = 2 };
                uow.CommitChanges();
                (idVersamento, idInvio, idBill) = (versamento.Id, invio.Id, bill.Id);
            }

            // A new UnitOfWork is used for reading, so the checked rows come back through the view
            // queries.
            using (var uow = new UnitOfWork(_dl))
            {
                var ripartizioni = uow.GetObjectsFromQuery<RipartizioneVersamentoElencoQueryView>(RipartizioneVersamentoElencoViewUtils.SelectQuery(Ids(idVersamento))).ToList();
                Assert.Equal(2, ripartizioni.Count);
                // Both split rows repeat the payment's id and date along with the holder's code 7,
                // unit code B2 and management short name ORD25, all taken from the joined records.
                Assert.All(ripartizioni, r => Assert.Equal((idVersamento, 7, "B2", "ORD25", new DateTime(2025, 3, 5)), (r.Versamento, r.IntestatarioCodice, r.IntestatarioCodiceUnitaInGestione, r.GDescrizioneBreve, r.Data)));
                var suRata = ripartizioni.Single(r => r.TipoVersamento == TipoVersamento.Rata);
                Assert.Equal((80m, "Rata marzo"), (suRata.Importo, suRata.RataDescrizione));
                // The deposit split has no instalment, so its instalment description comes back
                // null.
                Assert.Null(ripartizioni.Single(r => r.TipoVersamento == TipoVersamento.Acconto).RataDescrizione);

                var disposizioni = uow.GetObjectsFromQuery<Disposizione896ElencoQueryView>(Disposizione896ElencoViewUtils.SelectQuery(Ids(idInvio))).ToList();
                // Ordered by amount, descending. The 100 entry carries the subject name and
                // Pagato. The 5 entry has no subject, so its name is null and its state is the
                // enum default.
                Assert.Equal(new[] { ("Rossi Mario", 100m, Stato896.Pagato), ((string)null, 5m, default(Stato896)) },
                    disposizioni.OrderByDescending(d => d.Importo).Select(d => (d.SoggettoDenominazione, d.Importo, d.Stato)));
                Assert.All(disposizioni, d => Assert.Equal(idInvio, d.Invio896));

                // This helper takes the bill id itself, not a quoted list.
                var rateBill = uow.GetObjectsFromQuery<RataMobypayRataElencoQueryView>(RataMobypayRataElencoViewUtils.SelectQuery(idBill)).ToList();
                var riga = Assert.Single(rateBill);
                // One row is expected: instalment description, management description, holder code
                // 7, use count 2 and amount 100.
                Assert.Equal(("Rata marzo", "Ordinaria 2025", 7, 2, 100m), (riga.DescrizioneRata, riga.DescrizioneGestione, riga.Codice, riga.NumeroUtilizzi, riga.Importo));
            }
        }

        /// <summary>The highlighted-people query is T-SQL only (table variable); with no ids no batch is sent at all.</summary>
        [Fact]
        public void SoggettiEvidenziatiSenzaIdNessunaQuery()
        {
            using (var uow = new UnitOfWork(_dl))
                Assert.Empty(SoggettoQuery.GetSoggettiEvidenziati(new List<Guid>(), uow, new List<Guid> { Guid.NewGuid() }));
        }
    }
}
