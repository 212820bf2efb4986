/*
 * Tests meetings and their DTOs on a database from ModelDb.Crea. CreaAssemblea saves a building
 * with two units at 600 and 400 shares, a property table, a meeting with one agenda item, a roll
 * call with Rossi present for both units and one vote, then returns the meeting id. Most tests
 * reload that meeting in a new UnitOfWork and build further votes in memory to check how
 * AssembleaVotazioneVoto sums shares. The quorum tests call the static AssembleeUtils helpers with
 * plain numbers. The DTO test feeds RigaAppello rows to CostituzioneAssemblea for the first and
 * the second call.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common.Enums;
using TormeRa.Dto;
using TormeRa.Dto.Assemblee;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.CriteriRiparto;

namespace TormeRa.Tests.Model
{
    /// <summary>
    /// Meetings (MO5) and the meeting DTOs (DT1): an Assemblea saved on a SQLite file with its share
    /// table, agenda, roll call and a vote; quorum thresholds; constitution of the meeting.
    /// </summary>
    public class AssembleeTests
    {
        /// <summary>
        /// The field is per instance, and xUnit creates a new instance for each test. Each test
        /// therefore gets its own data layer, and rows from CreaAssemblea do not pile up between
        /// tests.
        /// </summary>
        readonly IDataLayer _dl = ModelDb.Crea();

        /// <summary>Building with two units (600 and 400 shares), a meeting on it and one owner present for both units.</summary>
        Guid CreaAssemblea()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var condominio = new Condominio(uow) { Denominazione = "Condominio Aurora" };
                var gestione = new Gestione(uow) { Condominio = condominio, Descrizione = "Ordinaria 2024", Inizio = new DateTime(2024, 1, 1), Fine = new DateTime(2024, 12, 31) };
                var u1 = new UnitaImmobiliare(uow) { Condominio = condominio, Codice = "A1", Descrizione = "Appartamento 1" };
                var u2 = new UnitaImmobiliare(uow) { Condominio = condominio, Codice = "A2", Descrizione = "Appartamento 2" };
                var tabella = new TabellaMillesimale(uow) { Gestione = gestione, Descrizione = "Proprietà" };
                // The table totals 600 + 400 = 1000 shares. The quorum and constitution checks use
                // 1000 as the whole building.
                new MillesimiUnita(uow) { TabellaMillesimale = tabella, UnitaImmobiliare = u1, Millesimi = 600 };
                new MillesimiUnita(uow) { TabellaMillesimale = tabella, UnitaImmobiliare = u2, Millesimi = 400 };
                var rossi = new Soggetto(uow) { Denominazione = "Rossi Mario" };

                // The first call is on 20 March in one venue and the second on 21 March in
                // another. MO5 reads each back through GetDataSvolgimento and GetLuogoSvolgimento.
                var assemblea = new Assemblea(uow)
                {
                    Gestione = gestione,
                    Tabella = tabella,
                    Descrizione = "Assemblea ordinaria",
                    Tipo = TipoAssemblea.Ordinaria,
                    DataPreparazione = new DateTime(2024, 3, 1),
                    PrimaConvocazioneData = new DateTime(2024, 3, 20, 18, 0, 0),
                    PrimaConvocazioneSede = "Studio",
                    SecondaConvocazioneData = new DateTime(2024, 3, 21, 18, 0, 0),
                    SecondaConvocazioneSede = "Sala condominiale",
                    Note = "Rendiconto",
                };
                var odg = new OrdineDelGiorno(uow) { Assemblea = assemblea, Ord = 1, TipoDelibera = TipoDelibera.Ordinaria };
                // The convocation record gives Rossi all 1000 shares. The units he votes for are
                // set on his presence below, not here.
                new ConvocazioneSoggetto(uow) { Assemblea = assemblea, Soggetto = rossi, Convocato = true, CodiceConvocazione = "12345", Millesimi = 1000 };
                var presenza = new PresenzaSoggetto(uow) { Assemblea = assemblea, Soggetto = rossi, Stato = StatoPresenza.Presente };
                // A1 (600) votes in ordinary resolutions while A2 (400) does not. A filter on
                // DelibereOrdinarie therefore keeps 600.
                new RuoloVotazioneUnita(uow) { Presenza = presenza, Unita = u1, Millesimi = 600, TipoRuolo = RuoloIntestatario.Proprietario, DelibereOrdinarie = true };
                new RuoloVotazioneUnita(uow) { Presenza = presenza, Unita = u2, Millesimi = 400, TipoRuolo = RuoloIntestatario.Proprietario, DelibereOrdinarie = false };

                // The vote uses the meeting's own property table. The constructor that follows
                // takes a filter on role rows, the units it may count and the presences.
                var votazione = new AssembleaVotazione(uow) { Assemblea = assemblea, OrdineDelGiorno = odg, TabellaVotazione = tabella };
                // Only the units chosen as voting for ordinary resolutions count: 600 of the 1000.
                new AssembleaVotazioneVoto(uow, votazione, r => r.DelibereOrdinarie, new List<UnitaImmobiliare> { u1, u2 }, assemblea.Presenze.ToList());

                // Committing saves the vote together with the meeting, so MO5 finds exactly one
                // entry under Votazioni.
                uow.CommitChanges();
                return assemblea.Id;
            }
        }

        [Fact]
        public void MO5_AssembleaSalvataConVotoEQuorum()
        {
            var id = CreaAssemblea();

            using (var uow = new UnitOfWork(_dl))
            {
                var assemblea = uow.GetObjectByKey<Assemblea>(id);
                Assert.Equal("Condominio Aurora", assemblea.Gestione.Condominio.Denominazione);
                Assert.Equal(new DateTime(2024, 3, 21, 18, 0, 0), assemblea.GetDataSvolgimento(TipoSvolgimento.SecondaConvocazione));
                Assert.Equal("Studio", assemblea.GetLuogoSvolgimento(TipoSvolgimento.PrimaConvocazione));
                Assert.Single(assemblea.RigheOrdineDelGiorno);
                Assert.Equal(2, assemblea.Presenze.Single().Unita.Count);

                var voto = assemblea.Votazioni.Single().Voti.Single();
                Assert.Equal("Rossi Mario", voto.Soggetto.Denominazione);
                Assert.Equal(600m, voto.Millesimi);
            }

            // Two thirds of the 1000 convened shares is 666.666…, expected as 666.6667. The 600
            // present do not enter the result.
            Assert.Equal(666.6667m, AssembleeUtils.CalcolaQuorumMillesimi(TipoMaggioranza.ConvocatiDueTerzi, 1000m, 600m));
            // Heads for PresentiMeta with 10 convened and 7 present: half of 7 is 3.5, and the
            // expected threshold is 4.
            Assert.Equal(4, AssembleeUtils.CalcolaQuorumVoti(TipoMaggioranza.PresentiMeta, 10, 7));
        }

        [Fact]
        public void Quorum_PresentiEConvocati()
        {
            // Half of the 555 shares present is 277.5. Unanimity of those present needs all 555,
            // and Nessuna sets no threshold.
            Assert.Equal(277.5m, AssembleeUtils.CalcolaQuorumMillesimi(TipoMaggioranza.PresentiMeta, 1000m, 555m));
            Assert.Equal(555m, AssembleeUtils.CalcolaQuorumMillesimi(TipoMaggioranza.PresentiUnanimita, 1000m, 555m));
            Assert.Equal(0m, AssembleeUtils.CalcolaQuorumMillesimi(TipoMaggioranza.Nessuna, 1000m, 555m));
            // Two thirds of 10 convened is 6.67, and the expected 7 is the next whole head. The 3
            // present do not lower it.
            Assert.Equal(7, AssembleeUtils.CalcolaQuorumVoti(TipoMaggioranza.ConvocatiDueTerzi, 10, 3));
            // With nobody present, a third of those present gives 0.
            Assert.Equal(0, AssembleeUtils.CalcolaQuorumVoti(TipoMaggioranza.PresentiUnTerzo, 10, 0));
        }

        [Fact]
        public void Voto_UnitaConDueRuoliContataUnaVolta()
        {
            var id = CreaAssemblea();
            using (var uow = new UnitOfWork(_dl))
            {
                var assemblea = uow.GetObjectByKey<Assemblea>(id);
                var presenza = assemblea.Presenze.Single();
                // The A1 row is the only one with DelibereOrdinarie set, so this picks unit A1.
                var u1 = presenza.Unita.Single(r => r.DelibereOrdinarie).Unita;
                // The same owner also holds A1 as tenant: its 600 shares still count once.
                new RuoloVotazioneUnita(uow) { Presenza = presenza, Unita = u1, Millesimi = 600, TipoRuolo = RuoloIntestatario.Inquilino, DelibereOrdinarie = true };
                // Only A1 is offered, and both of its role rows pass the filter. The expected 600
                // rather than 1200 shows the unit is summed once, not once per row.
                var voto = new AssembleaVotazioneVoto(uow, assemblea.Votazioni.First(), r => r.DelibereOrdinarie, new List<UnitaImmobiliare> { u1 }, assemblea.Presenze.ToList());
                Assert.Equal(600m, voto.Millesimi);
            }
        }

        [Fact]
        public void Voto_MillesimiDallaTabellaDellaVotazione()
        {
            var id = CreaAssemblea();
            using (var uow = new UnitOfWork(_dl))
            {
                var assemblea = uow.GetObjectByKey<Assemblea>(id);
                var unita = assemblea.Presenze.Single().Unita.Select(r => r.Unita).ToList();
                var u1 = unita.Single(u => u.Codice == "A1");
                // A vote on the staircase table (700/300), not the meeting's property table (600/400).
                var scale = new TabellaMillesimale(uow) { Gestione = assemblea.Gestione, Descrizione = "Scale" };
                new MillesimiUnita(uow) { TabellaMillesimale = scale, UnitaImmobiliare = u1, Millesimi = 700 };
                new MillesimiUnita(uow) { TabellaMillesimale = scale, UnitaImmobiliare = unita.Single(u => u.Codice == "A2"), Millesimi = 300 };
                // The vote is on the staircase table, so A1 counts with 700 instead of 600. A2's
                // 300 is left out because its role row has DelibereOrdinarie false.
                var votazione = new AssembleaVotazione(uow) { Assemblea = assemblea, OrdineDelGiorno = assemblea.RigheOrdineDelGiorno.Single(), TabellaVotazione = scale };
                var voto = new AssembleaVotazioneVoto(uow, votazione, r => r.DelibereOrdinarie, unita, assemblea.Presenze.ToList());
                Assert.Equal(700m, voto.Millesimi);
            }
        }

        [Fact]
        public void Voto_PresenzeDiPiuSoggettiRifiutate()
        {
            var id = CreaAssemblea();
            using (var uow = new UnitOfWork(_dl))
            {
                var assemblea = uow.GetObjectByKey<Assemblea>(id);
                // The second presence belongs to another subject. Passing presences of two
                // subjects must throw exactly System.Exception, because Assert.Throws does not
                // accept subclasses.
                var altra = new PresenzaSoggetto(uow) { Assemblea = assemblea, Soggetto = new Soggetto(uow) { Denominazione = "Bianchi" } };
                var presenze = new List<PresenzaSoggetto> { assemblea.Presenze.First(), altra };
                Assert.Throws<Exception>(() => new AssembleaVotazioneVoto(uow, assemblea.Votazioni.First(), r => true, new List<UnitaImmobiliare>(), presenze));
            }
        }

        [Fact]
        public void DT1_AssembleaDtoECostituzione()
        {
            var id = CreaAssemblea();
            using (var uow = new UnitOfWork(_dl))
            {
                var assemblea = uow.GetObjectByKey<Assemblea>(id);
                // The DTO carries the meeting's id, condominium and first-call date. NoteCompilate
                // is expected true for this meeting, whose Note is "Rendiconto".
                var dto = new AssembleaDTO(assemblea);
                Assert.Equal(id, dto.Id);
                Assert.Equal("Condominio Aurora", dto.Condominio.Denominazione);
                Assert.True(dto.NoteCompilate);
                Assert.Equal(new DateTime(2024, 3, 20, 18, 0, 0), dto.PrimaConvocazioneData);

                // Roll call: the present owner holds unit 1 (600), an absent owner unit 2 (400).
                var presente = new RigaAppello { Soggetto = assemblea.Presenze.Single().Soggetto };
                // Each RigaAppelloUnita is built with its parent row and added to that row's
                // Unita. Units are picked from the condominium by code.
                presente.Unita.Add(new RigaAppelloUnita(presente) { Unita = assemblea.Gestione.Condominio.UnitaImmobiliari.First(u => u.Codice == "A1"), Millesimi = 600, DelibereOrdinarie = true });
                // Verdi is a new subject marked Assente. His 400 count in the totals but not among
                // the present, which gives 1/2 and 600/1000 below.
                var assente = new RigaAppello { Soggetto = new Soggetto(uow) { Denominazione = "Verdi" }, Assente = true };
                assente.Unita.Add(new RigaAppelloUnita(assente) { Unita = assemblea.Gestione.Condominio.UnitaImmobiliari.First(u => u.Codice == "A2"), Millesimi = 400, DelibereOrdinarie = true });
                var righe = new List<RigaAppello> { presente, assente };

                var costituzione = new CostituzioneAssemblea { Tipo = TipoDelibera.Ordinaria };
                // First call needs 2/3 of heads and shares: 1 of 2 and 600 of 1000 fail.
                costituzione.AggiornaStato(righe, TipoSvolgimento.PrimaConvocazione);
                Assert.Equal("1/2", costituzione.Presenti);
                // The shares text is formatted with four decimals. Replace turns a comma separator
                // into a dot, so the check holds under either culture.
                Assert.Equal("600.0000/1000.0000", costituzione.Millesimi.Replace(',', '.'));
                Assert.Equal("NON COSTITUITA", costituzione.Stato);
                // Second call needs 1/3: the same roll call constitutes the meeting.
                costituzione.AggiornaStato(righe, TipoSvolgimento.SecondaConvocazione);
                Assert.Equal("COSTITUITA", costituzione.Stato);
            }
        }
    }
}
