/*
 * Tests share tables, split tables and takeovers on a 2024 management built by CreaGestione on the
 * class's SQLite data layer. Each test builds its own management, commits it, and reopens it by id
 * in a new UnitOfWork. Riempi then fills the single share table with 600 and 400 thousandths and
 * lets RicalcolaQuote spread them over the holders. Most expected quotas are thousandths
 * multiplied by a holder's days and divided by the 366 days of 2024, rounded to four decimals.
 * Other tests cover validators, copying tables from budget to final account, moving the takeover
 * date, and guards on deletion.
 */
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common.Validation;
using TormeRa.Model;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Gestioni.Subentri;
using TormeRa.Model.Gestioni.Rate;

namespace TormeRa.Tests.Model
{
    /// <summary>
    /// Shares (MO8): a 2024 management with two units (600 and 400 thousandths); unit A1 changes
    /// owner on 1 July through a takeover, unit A2 has an owner and a tenant. The share table is
    /// filled and its holder quotas weighted by days, then the budget's split tables are built.
    /// </summary>
    public class RipartoTests
    {
        // One database per class: the tests of a class run one after another and use their own objects.
        static readonly IDataLayer _dl = ModelDb.Crea();

        /// <summary>
        /// 2024 has 366 days. Days from 1 January to the 1 July takeover number 182, which is
        /// Rossi's ownership.
        /// </summary>
        static readonly DateTime Inizio = new DateTime(2024, 1, 1), Fine = new DateTime(2024, 12, 31), DataSubentro = new DateTime(2024, 7, 1);
        /// <summary>
        /// The two units add up to 1000, the table total that the validators check against.
        /// </summary>
        const decimal MillesimiA1 = 600m, MillesimiA2 = 400m;

        /// <summary>Builds the management and returns its id; the takeover is in the given state.</summary>
        static Guid CreaGestione(StatoSubentro stato)
        {
            // The data set has Rossi owning A1 until the takeover and Bianchi owning it from then
            // on. On A2, Verdi is the owner and Neri the tenant.
            using (var uow = new UnitOfWork(_dl))
            {
                var c = new Condominio(uow) { Denominazione = "Condominio Aurora" };
                var g = new Gestione(uow) { Condominio = c, Descrizione = "Ordinaria 2024", Inizio = Inizio, Fine = Fine };
                var a1 = new UnitaImmobiliare(uow) { Condominio = c, Codice = "A1" };
                var a2 = new UnitaImmobiliare(uow) { Condominio = c, Codice = "A2" };

                var rossi = Intestatario(uow, g, a1, "Rossi", Inizio, 100m, 100m);
                var bianchi = Intestatario(uow, g, a1, "Bianchi", DataSubentro, 100m, 100m, nuovo: true);
                // The state comes from the caller, and
                // RicalcolaQuote_SubentroConfermatoEInizioGestione uses it to show that
                // unconfirmed takeovers are ignored.
                var subentro = new Subentro(uow) { Gestione = g, DataSubentro = DataSubentro, Stato = stato };
                var uscita = new IntestatarioSubentro(uow) { Subentro = subentro, Intestatario = rossi, Tipo = TipoIntestatarioSubentro.Uscita, ConduzioneOriginale = 100m, ProprietaOriginale = 100m };
                var ingresso = new IntestatarioSubentro(uow) { Subentro = subentro, Intestatario = bianchi, Tipo = TipoIntestatarioSubentro.NuovoIngresso, ConduzioneSubentro = 100m, ProprietaSubentro = 100m };
                // This is a second register row for Rossi at the takeover date, tied to the exit
                // record. No percentages are set on it here.
                new RegistroPercentuali(uow) { Intestatario = rossi, Subentro = uscita, DataRiferimento = DataSubentro, NumeroRiga = 2 };
                // The helper made exactly one register row for Bianchi. It is linked to the entry
                // record so that his quotas start at the takeover.
                bianchi.RegistriPercentuali.Single().Subentro = ingresso;

                // Verdi has 0 tenancy and 100 ownership, so the helper makes him Proprietario.
                // Neri, with the reverse, is Inquilino.
                Intestatario(uow, g, a2, "Verdi", Inizio, 0m, 100m);
                Intestatario(uow, g, a2, "Neri", Inizio, 100m, 0m);

                // There is only one share table, which is why Riempi can use Single.
                new TabellaMillesimale(uow) { Gestione = g, Descrizione = "Proprietà", Ordinamento = 1 };
                uow.CommitChanges();
                return g.Id;
            }
        }

        static IntestatarioUnitaImmobiliare Intestatario(UnitOfWork uow, Gestione g, UnitaImmobiliare u, string nome, DateTime dal, decimal conduzione, decimal proprieta, bool nuovo = false)
        {
            var i = new IntestatarioUnitaImmobiliare(uow) { Gestione = g, UnitaImmobiliare = u, Soggetto = new Soggetto(uow) { Denominazione = nome } };
            // The role type follows the ownership percentage: any ownership above 0 makes an
            // owner, otherwise a tenant.
            new RegistroPercentuali(uow) { Intestatario = i, DataRiferimento = dal, NumeroRiga = 1, Conduzione = conduzione, Proprieta = proprieta, Ruolo = 100m, TipoRuolo = proprieta > 0 ? RuoloIntestatario.Proprietario : RuoloIntestatario.Inquilino };
            return i;
        }

        /// <summary>Fills the share table (600/400) and recomputes the holder quotas.</summary>
        static TabellaMillesimale Riempi(UnitOfWork uow, Gestione g)
        {
            // RiempiTabella must run first so that MillesimiUnita has a row per unit to receive
            // the thousandths set below.
            var tabella = g.TabelleMillesimali.Single();
            tabella.RiempiTabella();
            foreach (var mu in tabella.MillesimiUnita)
                mu.Millesimi = mu.UnitaImmobiliare.Codice == "A1" ? MillesimiA1 : MillesimiA2;
            // The holder quotas are computed from the unit thousandths just assigned, so this call
            // has to come after the loop.
            tabella.RicalcolaQuote();
            return tabella;
        }

        /// <summary>
        /// Single throws unless exactly one holder in the table has that name.
        /// </summary>
        static MillesimiIntestatario Quote(TabellaMillesimale t, string nome) => t.MillesimiIntestatari.Single(m => m.Intestatario.Soggetto.Denominazione == nome);

        [Fact]
        public void MO8_TabellaMillesimaleSubentroETabelleRiparto()
        {
            var id = CreaGestione(StatoSubentro.Confermato);
            // 366 days, and 182 for Rossi, because the difference excludes the takeover day, which
            // belongs to Bianchi.
            var giorniAnno = (Fine - Inizio).Days + 1;
            var giorniRossi = (DataSubentro - Inizio).Days;
            using (var uow = new UnitOfWork(_dl))
            {
                var g = uow.GetObjectByKey<Gestione>(id);
                var tabella = Riempi(uow, g);

                // A1 is split by days before and after the takeover; A2 between owner and tenant.
                Assert.Equal(4, tabella.MillesimiIntestatari.Count);
                // 600 × 182 / 366 = 298.3607 for Rossi and 600 × 184 / 366 = 301.6393 for Bianchi.
                // Together they give back 600.
                Assert.Equal(Math.Round(MillesimiA1 * giorniRossi / giorniAnno, 4), Quote(tabella, "Rossi").QuotaProprieta);
                Assert.Equal(Math.Round(MillesimiA1 * (giorniAnno - giorniRossi) / giorniAnno, 4), Quote(tabella, "Bianchi").QuotaProprieta);
                Assert.Equal(MillesimiA2, Quote(tabella, "Verdi").QuotaProprieta);
                Assert.Equal(0m, Quote(tabella, "Verdi").QuotaConduzione);
                Assert.Equal(MillesimiA2, Quote(tabella, "Neri").QuotaConduzione);
                // With the quotas adding up, the share table's validator finds no errors.
                Assert.True(ValidatorFactory.Current.GetValidator(tabella.GetType()).Validate(new FluentValidation.ValidationContext<object>(tabella)).IsValid);

                // Days of ownership up to the takeover, for the outgoing owner.
                var uscita = g.Subentri.Single().Intestatari.Single(x => x.Tipo == TipoIntestatarioSubentro.Uscita);
                // The outgoing owner held ownership for 182 days before the takeover.
                Assert.Equal(giorniRossi, uscita.GetGiorniPercentualeADataSubentro(TipoPercentuale.Proprieta));
                // The confirmed takeover from CreaGestione passes its validator, so no first error
                // message comes back.
                Assert.Null(ValidatorFactory.Current.GetValidator(typeof(Subentro)).Validate(new FluentValidation.ValidationContext<object>(g.Subentri.Single())).Errors.FirstOrDefault()?.ErrorMessage);
                uow.CommitChanges();

                // The budget gets one split table per share table plus the four standard ones.
                var preventivo = new Preventivo(uow) { Gestione = g, Descrizione = "Preventivo 2024" };
                // AggiornaTabelle adds one split table per share table plus four standard ones,
                // which Ordinamento sorts after "Proprietà".
                GestioneTabelleRiparto.AggiornaTabelle(preventivo);
                Assert.Equal(new[] { "Proprietà", "Nuclei Familiari", "Nuclei Familiari x Piano", "Pro Intestatario", "Pro Soggetto" },
                    preventivo.TabelleRiparto.OrderBy(t => t.Ordinamento).Select(t => t.Descrizione));
                var riparto = preventivo.TabelleRiparto.Single(t => t.TipoRiparto == TipoTabellaRiparto.TabellaMillesimale);
                // The split table starts from the share table's quotas, so Rossi's ownership quota
                // matches, and VerificaMillesimi reports nothing.
                Assert.Equal(Quote(tabella, "Rossi").QuotaProprieta, riparto.GetQuoteIntestatario(Quote(tabella, "Rossi").Intestatario).QuotaProprieta);
                Assert.Empty(riparto.VerificaMillesimi());

                // A per-holder split over the whole year: Bianchi's share of 1000 by his days.
                var bianchi = Quote(tabella, "Bianchi").Intestatario;
                // 1000 × 184 / 366 = 502.7322, Bianchi's share of a 1000 expense by his days of
                // ownership.
                Assert.Equal(Math.Round(1000m * (giorniAnno - giorniRossi) / giorniAnno, 4), riparto.CalcolaQuote(1000m, bianchi).Proprieta);

                // A hand edit is reported by the check against the share table.
                riparto.GetQuoteIntestatario(bianchi).QuotaProprieta += 1;
                // Raising Bianchi's quota by 1 makes VerificaMillesimi return one mismatch, naming
                // him.
                Assert.Equal(bianchi, riparto.VerificaMillesimi().Single().Intestatario);
            }
        }
    

        /// <summary>The single share of a split is weighted by the holder's days only, with no percentage.</summary>
        [Fact]
        public void CalcolaQuote_QuotaUnicaPesataSuiGiorni()
        {
            var id = CreaGestione(StatoSubentro.Confermato);
            using (var uow = new UnitOfWork(_dl))
            {
                var g = uow.GetObjectByKey<Gestione>(id);
                // This split table belongs to a bare budget with no share table or quotas, so the
                // single share depends only on the holder's days.
                var riparto = new TabellaRiparto(uow) { Preventivo = new Preventivo(uow) { Gestione = g } };
                var bianchi = uow.Query<IntestatarioUnitaImmobiliare>().Single(i => i.Gestione.Id == id && i.Soggetto.Denominazione == "Bianchi");
                // 1 July to 31 December inclusive is 184 days, hence the + 1.
                var giorniBianchi = (Fine - DataSubentro).Days + 1;
                Assert.Equal(Math.Round(1000m * giorniBianchi / 366, 4), riparto.CalcolaQuote(1000m, bianchi).QuotaUnica);
            }
        }

        /// <summary>Records of a takeover count only once it is confirmed; from the first day only the opening quotas count.</summary>
        [Theory]
        [InlineData(StatoSubentro.Confermato, false, 182)]
        [InlineData(StatoSubentro.Elaborato, false, 366)]
        [InlineData(StatoSubentro.Confermato, true, 366)]
        public void RicalcolaQuote_SubentroConfermatoEInizioGestione(StatoSubentro stato, bool inizioGestione, int giorniRossi)
        {
            var id = CreaGestione(stato);
            using (var uow = new UnitOfWork(_dl))
            {
                var tabella = Riempi(uow, uow.GetObjectByKey<Gestione>(id));
                // This second recalculation replaces the one Riempi already ran, with the
                // inizioGestione flag from the case.
                tabella.RicalcolaQuote(inizioGestione);
                Assert.Equal(Math.Round(MillesimiA1 * giorniRossi / 366, 4), Quote(tabella, "Rossi").QuotaProprieta);
                // Bianchi always receives what remains of A1's 600 after Rossi's quota.
                Assert.Equal(MillesimiA1 - Quote(tabella, "Rossi").QuotaProprieta, Quote(tabella, "Bianchi").QuotaProprieta);
            }
        }

        [Fact]
        public void CopiaTabelle_DalPreventivoAlConsuntivo()
        {
            var id = CreaGestione(StatoSubentro.Confermato);
            using (var uow = new UnitOfWork(_dl))
            {
                var g = uow.GetObjectByKey<Gestione>(id);
                var tabella = Riempi(uow, g);
                uow.CommitChanges();
                var preventivo = new Preventivo(uow) { Gestione = g, Descrizione = "Preventivo 2024" };
                GestioneTabelleRiparto.AggiornaTabelle(preventivo);
                // These are the budget's quotas for the share-table split, which the test edits
                // and then copies.
                var quote = preventivo.TabelleRiparto.Single(t => t.TipoRiparto == TipoTabellaRiparto.TabellaMillesimale).Quote;
                // The 350 differs from Verdi's 400 in the share table on purpose, to show that the
                // copy keeps hand edits.
                quote.Single(q => q.Intestatario.Soggetto.Denominazione == "Verdi").QuotaProprieta = 350m;
                uow.CommitChanges();

                // The copy keeps the budget's edited quotas and adds nothing twice.
                var consuntivo = new Consuntivo(uow) { Gestione = g, Descrizione = "Consuntivo 2024" };
                // The final account receives the same table descriptions, each once, with the
                // budget's quotas, including Verdi's 350.
                GestioneTabelleRiparto.CopiaTabelle(consuntivo, preventivo);
                Assert.Equal(preventivo.TabelleRiparto.Select(t => t.Descrizione).OrderBy(d => d), consuntivo.TabelleRiparto.Select(t => t.Descrizione).OrderBy(d => d));
                var copia = consuntivo.TabelleRiparto.Single(t => t.TipoRiparto == TipoTabellaRiparto.TabellaMillesimale);
                Assert.Same(consuntivo, copia.Consuntivo);
                Assert.Equal(350m, copia.Quote.Single(q => q.Intestatario.Soggetto.Denominazione == "Verdi").QuotaProprieta);
                // The copied 350 no longer matches the share table's 400, so the check reports
                // exactly one mismatch.
                Assert.Single(copia.VerificaMillesimi());

                // A holder added after the budget gets a zero row in a new copy; the budget's table is left as it is.
                var gialli = Intestatario(uow, g, quote.Single(q => q.Intestatario.Soggetto.Denominazione == "Verdi").Intestatario.UnitaImmobiliare, "Gialli", Inizio, 0m, 0m);
                uow.CommitChanges();
                var consuntivo2 = new Consuntivo(uow) { Gestione = g, Descrizione = "Consuntivo 2024 bis" };
                GestioneTabelleRiparto.CopiaTabelle(consuntivo2, preventivo);
                // The new copy gives Gialli a zero ownership row, while the budget's own quote
                // list stays without him.
                Assert.Equal(0m, consuntivo2.TabelleRiparto.Single(t => t.TipoRiparto == TipoTabellaRiparto.TabellaMillesimale).Quote.Single(q => q.Intestatario == gialli).QuotaProprieta);
                Assert.DoesNotContain(quote, q => q.Intestatario == gialli);
            }
        }

        [Fact]
        public void CambiaDataSubentro_SpostaIRegistri()
        {
            var id = CreaGestione(StatoSubentro.Confermato);
            using (var uow = new UnitOfWork(_dl))
            {
                var g = uow.GetObjectByKey<Gestione>(id);
                var subentro = g.Subentri.Single();
                // Moving the takeover to 1 August moves the register rows along with it, so
                // Rossi's days become 182 + 31 = 213.
                subentro.CambiaDataSubentro(new DateTime(2024, 8, 1));
                Assert.Equal(new DateTime(2024, 8, 1), subentro.DataSubentro);
                var tabella = Riempi(uow, g);
                // Riempi runs after the move, so the quotas use the new date: 600 × 213 / 366 =
                // 349.1803.
                Assert.Equal(Math.Round(MillesimiA1 * 213 / 366, 4), Quote(tabella, "Rossi").QuotaProprieta);
                Assert.Equal(213m, subentro.Intestatari.Single(x => x.Tipo == TipoIntestatarioSubentro.Uscita).GetGiorniPercentualeADataSubentro(TipoPercentuale.Proprieta));
            }
        }

        [Theory]
        [InlineData("2024-03-01", "Rossi:600,Verdi:400")]
        [InlineData("2024-08-01 18:30", "Bianchi:600,Verdi:400")]
        public void GetMillesimiIntestatari_ProprietariAllaData(string data, string attesi)
        {
            // Only owners are asked for. Neri, the tenant, never appears, and A1's owner is Rossi
            // before the takeover and Bianchi after it.
            var id = CreaGestione(StatoSubentro.Confermato);
            using (var uow = new UnitOfWork(_dl))
            {
                var tabella = Riempi(uow, uow.GetObjectByKey<Gestione>(id));
                var millesimi = tabella.GetMillesimiIntestatari(DateTime.Parse(data), new[] { RuoloIntestatario.Proprietario });
                // The ":0" format prints the thousandths without decimals, and ordering by name
                // makes the string stable.
                Assert.Equal(attesi, string.Join(",", millesimi.OrderBy(m => m.Intestatario.Soggetto.Denominazione).Select(m => $"{m.Intestatario.Soggetto.Denominazione}:{m.Millesimi:0}")));
            }
        }

        [Fact]
        public void TabellaMillesimale_TotaliNonQuadrati_EliminaBloccata()
        {
            var id = CreaGestione(StatoSubentro.Confermato);
            using (var uow = new UnitOfWork(_dl))
            {
                var g = uow.GetObjectByKey<Gestione>(id);
                var tabella = Riempi(uow, g);
                // Removing Neri's tenancy leaves tenancy at 600. Adding 10 of bare ownership to
                // Verdi breaks two totals, which gives three messages.
                Quote(tabella, "Neri").QuotaConduzione = 0;
                Quote(tabella, "Verdi").QuotaNudaProprieta = 10;
                var errori = ValidatorFactory.Current.GetValidator(tabella.GetType()).Validate(new FluentValidation.ValidationContext<object>(tabella)).Errors.Select(e => e.ErrorMessage).ToList();
                Assert.Equal(new[]
                {
                    "Proprietà >> Tot. Conduzione [600.0000] +  Tot. Usufrutto [0.0000] deve coincidere con Tot. Tabella [1000.0000]",
                    "Proprietà >> Tot. Proprietà [1000.0000] +  Tot. Nuda Proprietà [10.0000] deve coincidere con Tot. Tabella [1000.0000]",
                    "Proprietà >> Tot. Usufrutto [0.0000] deve coincidere con Tot. Nuda Proprietà [10.0000]",
                }, errori.Select(e => e.Replace(',', '.')));

                // AzzeraQuote zeroes ownership, tenancy and bare ownership on every holder row.
                tabella.AzzeraQuote();
                Assert.All(tabella.MillesimiIntestatari, m => Assert.Equal(0m, m.QuotaProprieta + m.QuotaConduzione + m.QuotaNudaProprieta));
                uow.CommitChanges();

                // A ledger account that uses the table makes the later delete fail at commit with
                // a ModelException.
                new Mastro(uow) { Gestione = g, Tabella = tabella, Descrizione = "Spese generali" };
                uow.CommitChanges();
                var ex = Assert.Throws<ModelException>(() => { uow.Delete(tabella); uow.CommitChanges(); });
                Assert.EndsWith("Impossibile eliminare tabella utilizzata in piano dei conti", ex.Message);
            }
        }

        [Theory]
        [InlineData(false, false, 100, 100, "Deve essere indicata almeno una posizione in uscita")]
        [InlineData(true, true, 100, 100, null)]
        [InlineData(true, true, 100, 90, "Percentuale proprietà/nuda proprietà non interamente ripartita")]
        [InlineData(true, true, 120, 100, "PROPRIETA': valore originale (100.00%) non può essere inferiore a valore subentro (120.00%)")]
        public void SubentroValidator_UsciteIngressiPercentuali(bool uscita, bool ingresso, decimal proprietaUscente, decimal proprietaEntrante, string errore)
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var g = new Gestione(uow) { Inizio = Inizio, Fine = Fine };
                var subentro = new Subentro(uow) { Gestione = g, DataSubentro = DataSubentro };
                var i = new IntestatarioUnitaImmobiliare(uow) { Soggetto = new Soggetto(uow) { Denominazione = "Rossi" } };
                if (uscita)
                    new IntestatarioSubentro(uow) { Subentro = subentro, Intestatario = i, Tipo = TipoIntestatarioSubentro.Uscita, ProprietaOriginale = 100m, ProprietaSubentro = proprietaUscente == 100m ? 0m : proprietaUscente };
                if (ingresso)
                    new IntestatarioSubentro(uow) { Subentro = subentro, Intestatario = i, Tipo = TipoIntestatarioSubentro.Ingresso, ProprietaSubentro = proprietaEntrante };
                // Commas become dots so that expected texts such as "100.00%" match in any
                // culture.
                var errori = ValidatorFactory.Current.GetValidator(typeof(Subentro)).Validate(new FluentValidation.ValidationContext<object>(subentro)).Errors.Select(e => e.ErrorMessage.Replace(',', '.'));
                // A null error means the case must pass; otherwise, some message must contain the
                // expected text.
                if (errore == null)
                    Assert.Empty(errori);
                else
                    Assert.Contains(errori, e => e.Contains(errore));
            }
        }

        [Fact]
        public void Subentro_TipoRataEPercentualeRuolo()
        {
            // Converting each normal instalment type to its takeover type and back gives the
            // starting type.
            foreach (var tipo in new[] { TipoRata.Acconto, TipoRata.Ordinaria, TipoRata.Straordinaria, TipoRata.Dilazione, TipoRata.Conguaglio })
                Assert.Equal(tipo, Subentro.GetTipoRata(Subentro.GetTipoRata(tipo)));
            // The takeover-only type Subentro has no normal counterpart, so the conversion throws.
            Assert.Equal("Tipo rata normale non valido SUBENTRO!!!", Assert.Throws<Exception>(() => Subentro.GetTipoRata(TipoRataSubentro.Subentro)).Message);
            // Days up to the takeover are computed for ownership and similar percentages, and
            // asking for Ruolo throws.
            Assert.Equal("Invalid argument tipoPercentuale", Assert.Throws<Exception>(() => new IntestatarioSubentro().GetGiorniPercentualeADataSubentro(TipoPercentuale.Ruolo)).Message);
        }
    }
}
