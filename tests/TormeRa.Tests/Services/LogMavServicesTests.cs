/*
 * Tests LogMavServices on a received MAV flow. CreateLogInvio opens a log, and AddDetail is called
 * once per record in file order. Grouping depends on the Record14 seen before, so the call order
 * is part of the input. AddNotes attaches to the current group. The first test writes in one unit
 * of work and reads back through a second one on the same data layer. The second checks that a
 * non-numeric debtor code type is refused.
 */
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Logs;
using TormeRa.Model.Mav;
using TormeRa.Services.Logs;
using TormeRa.Tests.Model;
using TormeRa.Tracciati.Mav.Ricezione;

namespace TormeRa.Tests.Services
{
    /// <summary>
    /// SE3: a received MAV flow logged record by record: each Record14 opens a group that tags the records after it
    /// (Record59 lines numbered inside the group), the payment order is linked to its group, notes go to the group.
    /// </summary>
    public class LogMavServicesTests
    {
        /// <summary>
        /// A fresh model database per test instance, shared by the units of work inside that test.
        /// </summary>
        readonly IDataLayer _dl = ModelDb.Crea();

        [Fact]
        public void SE3_LogRicezioneMavPerRaggruppamento()
        {
            Guid idLog, idDisposizione;
            using (var uow = new UnitOfWork(_dl))
            {
                var condominio = new Condominio(uow) { Denominazione = "Condominio Aurora" };
                var rossi = new Soggetto(uow) { Denominazione = "Rossi Mario" };
                // The payment order belongs to a send in the condominium; the test later expects
                // the log's condominium to be this one.
                var disposizione = new DisposizioneMav(uow) { InvioMav = new InvioMav(uow) { Condominio = condominio }, Soggetto = rossi, Importo = 150.25m };
                // Committed before logging, so the payment order's Id is available for the later
                // comparison.
                uow.CommitChanges();
                idDisposizione = disposizione.Id;

                var srv = new LogMavServices(uow);
                var log = srv.CreateLogInvio("ESITI_MAV_0301.txt", AzioneMav.BANCA_INTESA);
                srv.AddDetail(log, new RecordIM { SiaMittente = "A1B2C", AbiRicevente = "03069", DataCreazione = new DateTime(2024, 3, 1) });
                // The third argument links this Record14 to the payment order, and its debtor. The
                // type code "4" is read back as the number 4.
                srv.AddDetail(log, new Record14 { NumeroProgressivo = 1, Importo = 150.25m, TipoCodiceClienteDebitore = "4", CodiceClienteDebitore = "RSSMRA80A01H501U" }, disposizione);
                srv.AddDetail(log, new Record30 { NumeroProgressivo = 1, DescrizioneDebitore1 = "ROSSI MARIO" });
                // The two Record59 of the first group are numbered 0 and 1 in Riga.
                srv.AddDetail(log, new Record59 { NumeroProgressivo = 1, RiferimentiAlDebito1 = "RATA 1" });
                srv.AddDetail(log, new Record59 { NumeroProgressivo = 1, RiferimentiAlDebito1 = "RATA 2" });
                // The note follows records of the first group, so it is tagged with that group.
                srv.AddNotes(log, "Pagato dopo la scadenza");
                // This Record14 opens a second group; its blank type code is read back as 0, and
                // it has no linked payment order.
                srv.AddDetail(log, new Record14 { NumeroProgressivo = 2, Importo = 80m, TipoCodiceClienteDebitore = " " });
                // Line numbering restarts, so this Record59 gets Riga 0 in the second group.
                srv.AddDetail(log, new Record59 { NumeroProgressivo = 2, RiferimentiAlDebito1 = "RATA 3" });
                srv.AddDetail(log, new RecordEF { NumeroDisposizioni = 2, TotImportiPositivi = 230.25m });
                uow.CommitChanges();
                idLog = log.Id;
            }

            // A fresh unit of work reloads everything from the data layer, so the checks see what
            // was committed.
            using (var uow = new UnitOfWork(_dl))
            {
                var log = uow.GetObjectByKey<LogInviiMav>(idLog);
                Assert.Equal(AzioneMav.BANCA_INTESA.GetDescrizione(), log.ProvenienzaLog);
                Assert.Equal("ESITI_MAV_0301.txt", log.NomeFile);
                Assert.Equal("Condominio Aurora", log.Condominio.Denominazione);
                Assert.Equal("A1B2C", Assert.Single(log.RecordIM).SiaMittente);
                Assert.Equal(230.25m, Assert.Single(log.RecordEF).TotImportiPositivi);

                var gruppi = log.GetRaggruppamentiList();
                // Exactly two distinct groups, one per Record14.
                Assert.Equal(2, gruppi.Distinct().Count());
                var primo = log.Record14.Single(r => r.Raggruppamento == gruppi[0]);
                var secondo = log.Record14.Single(r => r.Raggruppamento == gruppi[1]);
                Assert.Equal((150.25m, 4, idDisposizione, "Rossi Mario"), (primo.Importo, primo.TipoCodiceClienteDebitore, primo.DisposizioneMav.Id, primo.Soggetto.Denominazione));
                Assert.Equal((80m, 0), (secondo.Importo, secondo.TipoCodiceClienteDebitore));
                Assert.Null(secondo.DisposizioneMav);

                Assert.Equal(gruppi[0], Assert.Single(log.Record30).Raggruppamento);
                // Ordered by Riga, the first group's lines keep their order of arrival.
                Assert.Equal(new[] { ("RATA 1", 0), ("RATA 2", 1) }, log.Record59.Where(r => r.Raggruppamento == gruppi[0]).OrderBy(r => r.Riga).Select(r => (r.RiferimentiAlDebito1, r.Riga)));
                Assert.Equal(("RATA 3", 0), log.Record59.Where(r => r.Raggruppamento == gruppi[1]).Select(r => (r.RiferimentiAlDebito1, r.Riga)).Single());

                var nota = Assert.Single(primo.LogInviiMavNote);
                Assert.Equal(("Pagato dopo la scadenza", gruppi[0]), (nota.Note, nota.RaggruppamentoDettaglio));
            }
        }

        [Fact]
        public void SE3_TipoCodiceDebitoreNonNumericoRifiutato()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var srv = new LogMavServices(uow);
                var log = srv.CreateLogInvio("ESITI.txt", AzioneMav.BASE);
                // The non-numeric type "X" raises FormatException, and the assertion after it
                // expects no Record14 to be left on the log.
                Assert.Throws<FormatException>(() => srv.AddDetail(log, new Record14 { TipoCodiceClienteDebitore = "X" }));
                Assert.Empty(log.Record14);
            }
        }
    }
}
