/*
 * Checks the model's numbering and date rules: sequence numbers from GeneratoreSequenza, notice
 * and next-deadline dates from IntervalloUtils, and the actions an Intervento allows. It also
 * checks the decoding of bank cause codes and MAV/896 outcome codes, and a reading template saved
 * to XML and loaded into a new reading. Only the database tests touch _dl, whose first use creates
 * the data layer. Every unit of work in one test then shares that layer, which is what lets a
 * sequence continue from one unit of work to the next. xUnit builds a new class instance for each
 * test, so each test starts with no layer.
 */
using System.Drawing;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Letture;
using TormeRa.Model.Mav;
using TormeRa.Model.Movimenti;
using TormeRa.Model.Scadenzario;
using TormeRa.Model.Scadenzario.Interventi;
using TormeRa.Model.Scadenzario.Scadenze;
using TormeRa.Model.Sequenze;
using TormeRa.Model.TD896;
using TormeRa.Common.Enums;

namespace TormeRa.Tests.Model
{
    /// <summary>
    /// Numbering and scheduling (MO11): sequences on a SQLite model database, deadline dates, the actions a work
    /// request allows in each state, bank cause and MAV/896 outcome codes, and the reading template XML.
    /// </summary>
    public class SequenzeTests
    {
        /// <summary>
        /// Null until _dl is first read.
        /// </summary>
        IDataLayer _db;
        /// <summary>
        /// Creates the layer on first read and returns the same one afterwards, so the two units of
        /// work below see the same stored counters.
        /// </summary>
        IDataLayer _dl => _db ?? (_db = ModelDb.Crea());

        [Fact]
        public void MO11_SequenzeScadenzeInterventiECodiciBanca()
        {
            // Numbers run on per category and section, and survive a new unit of work.
            using (var uow = new UnitOfWork(_dl))
            {
                // The counter is keyed by category and section: Interventi "A" gives 1 and then 2,
                // while Mav "A" starts its own count at 1.
                Assert.Equal(1, GeneratoreSequenza.GeneraNuovoCodice(uow, CategoriaSequenza.Interventi, "A"));
                Assert.Equal(2, GeneratoreSequenza.GeneraNuovoCodice(uow, CategoriaSequenza.Interventi, "A"));
                Assert.Equal(1, GeneratoreSequenza.GeneraNuovoCodice(uow, CategoriaSequenza.Mav, "A"));
            }
            // The first unit of work was disposed without CommitChanges, so getting 3 here shows
            // the generator stores each new number by itself, without the caller's commit.
            using (var uow = new UnitOfWork(_dl))
            {
                Assert.Equal(3, GeneratoreSequenza.GeneraNuovoCodice(uow, CategoriaSequenza.Interventi, "A"));
                // A new section of the same category starts again at 1.
                Assert.Equal(1, GeneratoreSequenza.GeneraNuovoCodice(uow, CategoriaSequenza.Interventi, "B"));

                var scadenza = new ScadenzaManuale(uow) { DataScadenza = new DateTime(2025, 6, 10), Avviso = TipoIntervallo.Giorni, AvvisoIntervallo = 5, Periodicita = TipoIntervallo.Mesi, PeriodicitaIntervallo = 3 };
                // The notice is the deadline minus AvvisoIntervallo counted in Avviso units, here
                // five days earlier.
                Assert.Equal(new DateTime(2025, 6, 5), IntervalloUtils.CalcolaDataAvviso(scadenza));
                // The next deadline is the deadline plus PeriodicitaIntervallo counted in
                // Periodicita units, here three months later on the same day of the month.
                Assert.Equal(new DateTime(2025, 9, 10), IntervalloUtils.CalcolaDataProssimaScadenza(scadenza));

                var intervento = new Intervento(uow) { Stato = StatoScadenzario.Aperto, Priorita = PrioritaScadenzario.Alta, DataInserimento = new DateTime(2025, 5, 3) };
                // For an Intervento the notice comes from DataInserimento and the priority; with
                // Alta it falls three days after insertion.
                Assert.Equal(new DateTime(2025, 5, 6), IntervalloUtils.CalcolaDataAvviso(intervento));
                // An open request can still be refused but cannot be opened a second time.
                Assert.True(intervento.AzioneValida(TipoAzioneIntervento.Rifiuta));
                Assert.False(intervento.AzioneValida(TipoAzioneIntervento.Apertura));
            }

            // The cause and outcome decoders are static lookups and need no unit of work.
            Assert.Equal("Commissioni", CausaleCbi.DecodificaCausale("16"));
            // Spaces around the outcome code are ignored.
            Assert.Equal(StatoMav.Pagato, StatoMavUtils.Decodifica(" 07000 "));
            Assert.Equal(Stato896.Richiamato, Stato896Utils.Decodifica("07008"));
        }

        [Fact]
        public void MO11_LetturaSalvataERilettaInXml()
        {
            // The template text is the only thing carried from the first unit of work to the
            // second.
            string xml;
            using (var uow = new UnitOfWork(_dl))
            {
                var lettura = new Lettura(uow) { Descrizione = "Acqua fredda" };
                var voce = new LetturaVoce(uow) { Lettura = lettura, Codice = "AF", Descrizione = "Acqua fredda m3", Coefficiente = 1.5f, Colore = Color.Red, Ordinamento = 2, Formula = "[AF]*2", Tipo = TipoVoceLettura.Normale };
                voce.Ruoli.Add(new LetturaRuoloVoce(uow) { Ruolo = RuoloIntestatario.Inquilino });
                // The band points back to its item through Voce, while the role is only added to
                // Ruoli.
                voce.Fasce.Add(new LetturaFasciaVoce(uow) { Voce = voce, Min = 0, Max = 50.5m, Coefficiente = 0.8f });
                lettura.Voci.Add(voce);
                // Serialises the reading with its items and, for each item, its roles and bands.
                xml = lettura.SaveToXML();
            }

            using (var uow = new UnitOfWork(_dl))
            {
                // A new, empty reading in a different unit of work, so everything checked below
                // comes from the XML alone.
                var copia = new Lettura(uow);
                Assert.True(copia.LoadFromXML(xml));
                var voce = copia.Voci.Single();
                Assert.Equal(("AF", "Acqua fredda m3", 1.5f, 2, "[AF]*2"), (voce.Codice, voce.Descrizione, voce.Coefficiente, voce.Ordinamento, voce.Formula));
                // Colours are compared by ARGB value, because a Color rebuilt from numbers does
                // not equal the named Color.Red under Color equality.
                Assert.Equal(Color.Red.ToArgb(), voce.Colore.ToArgb());
                Assert.Equal(RuoloIntestatario.Inquilino, voce.Ruoli.Single().Ruolo);
                Assert.Equal((0m, 50.5m, 0.8f), (voce.Fasce.Single().Min, voce.Fasce.Single().Max, voce.Fasce.Single().Coefficiente));

                // A document that is not a reading template is refused and leaves the reading as it was.
                Assert.False(copia.LoadFromXML("<altro/>"));
                // Even a modello root holding a voce element is refused when the item carries only
                // a code.
                Assert.False(copia.LoadFromXML("<modello><voce codice=\"X\"/></modello>"));
                // After both refusals, the item loaded from the good XML is still the only one.
                Assert.Single(copia.Voci);
            }
        }

        /// <summary>
        /// Each code must map to the same-named state in both enumerations; a leading or trailing
        /// space makes no difference.
        /// </summary>
        [Theory]
        [InlineData("07006", StatoMav.ResoAlCarico, Stato896.ResoAlCarico)]
        [InlineData("07008", StatoMav.Richiamato, Stato896.Richiamato)]
        [InlineData(" 07000", StatoMav.Pagato, Stato896.Pagato)]
        [InlineData("07010", StatoMav.Radiato, Stato896.Radiato)]
        [InlineData("07011 ", StatoMav.PagatoDopoRadiazione, Stato896.PagatoDopoRadiazione)]
        public void EsitiMav896Decodificati(string esito, StatoMav mav, Stato896 td896) =>
            Assert.Equal((mav, td896), (StatoMavUtils.Decodifica(esito), Stato896Utils.Decodifica(esito)));

        [Fact]
        public void EsitiECausaliSconosciuti()
        {
            // An unknown outcome raises an Exception whose message names the rejected code, in
            // both decoders.
            Assert.Contains("07999", Assert.Throws<Exception>(() => StatoMavUtils.Decodifica("07999")).Message);
            Assert.Contains("07999", Assert.Throws<Exception>(() => Stato896Utils.Decodifica("07999")).Message);
            // DecodificaCausale reads its description from the same list that is exposed as
            // Elenco.
            Assert.Equal(CausaleCbi.DecodificaCausale("48"), CausaleCbi.Elenco.Single(c => c.Codice == "48").Descrizione);
            Assert.Equal("Causale non decodificata", CausaleCbi.DecodificaCausale("1"));   // codes keep their leading zero
        }

        /// <summary>Actions allowed by the derived state (stored state, done flag, supplier and its answer).</summary>
        [Theory]
        [InlineData(StatoScadenzario.Nuovo, false, null, TipoAzioneIntervento.Apertura, true)]
        [InlineData(StatoScadenzario.Chiuso, false, null, TipoAzioneIntervento.Apertura, true)]
        [InlineData(StatoScadenzario.Chiuso, false, null, TipoAzioneIntervento.Chiusura, false)]
        [InlineData(StatoScadenzario.Aperto, false, "", TipoAzioneIntervento.AperturaPortale, true)]   // assigned to a supplier
        [InlineData(StatoScadenzario.Aperto, false, "S", TipoAzioneIntervento.CambiaFornitore, false)] // accepted by the supplier
        [InlineData(StatoScadenzario.Aperto, false, "N", TipoAzioneIntervento.CambiaFornitore, true)]  // refused by the supplier
        [InlineData(StatoScadenzario.Aperto, true, null, TipoAzioneIntervento.Rifiuta, false)]        // done
        [InlineData(StatoScadenzario.Chiuso, false, null, TipoAzioneIntervento.AggiungiCommento, true)]
        public void AzioniValidePerStato(StatoScadenzario stato, bool effettuato, string accettato, TipoAzioneIntervento azione, bool valida)
        {
            // Fornitore is set only when an answer value is given. A null row therefore means no
            // supplier at all, while "" means a supplier that has not answered yet.
            var intervento = new Intervento { Stato = stato, FlagEffettuato = effettuato, FlagAccettato = accettato, Fornitore = accettato == null ? null : new Fornitore() };
            Assert.Equal(valida, intervento.AzioneValida(azione));
        }

        /// <summary>
        /// Every row starts from the last day of March. One month back is clamped to the 28th, the
        /// last day of February in that year. One year on stays on the 31st. Thirty-one days back
        /// also lands on the 28th. Nessuno ignores the count and returns the start unchanged.
        /// </summary>
        [Theory]
        [InlineData(TipoIntervallo.Mesi, -1, "2025-02-28")]      // clamped to the last day of February
        [InlineData(TipoIntervallo.Anni, 1, "2026-03-31")]
        [InlineData(TipoIntervallo.Giorni, -31, "2025-02-28")]
        [InlineData(TipoIntervallo.Nessuno, 5, "2025-03-31")]
        public void IntervalliAggiunti(TipoIntervallo tipo, int intervallo, string atteso) =>
            Assert.Equal(DateTime.Parse(atteso), IntervalloUtils.AggiungiIntervallo(new DateTime(2025, 3, 31), tipo, intervallo));
    }
}
