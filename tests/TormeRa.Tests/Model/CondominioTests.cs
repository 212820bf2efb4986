/*
 * Tests condominium, person and supplier rules of the model on one database from ModelDb.Crea,
 * shared by every test of CondominioTests. Each test creates its own objects, so shared rows do
 * not collide. Most tests build objects in a UnitOfWork and check computed members directly. Those
 * about saving, such as funds, merging, deletion and audit, commit and then read the stored state
 * through a new UnitOfWork on the same data layer. ComuneTests uses a database of its own and
 * installs it as XpoDefault.DataLayer for the static lookups, putting the previous layer back in
 * finally.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common.Enums;
using TormeRa.Common.Validation;
using TormeRa.Model;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Audit;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Fondi;
using TormeRa.Model.Condomini.RegistroAnagrafe;
using TormeRa.Model.Fatture;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Lookups;
using TormeRa.Model.Modelli;
using TormeRa.Model.Pagamenti;
using TormeRa.Model.Spese;
using TormeRa.Model.Studi;

namespace TormeRa.Tests.Model
{
    /// <summary>
    /// Condominium and people (MO6): bank accounts and their funds, the tax funds, the delete guard,
    /// merging suppliers, the unit register, statement rows and number ranges.
    /// </summary>
    public class CondominioTests
    {
        // One database per class: the tests of a class run one after another and use their own objects.
        static readonly IDataLayer _dl = ModelDb.Crea();

        [Fact]
        public void MO6_CondominioFondiContiAccorpamentoERegistro()
        {
            Guid idCondominio, idFornitore, idAltro;
            using (var uow = new UnitOfWork(_dl))
            {
                // Banca Due is the default account. It later becomes ContoCorrenteMAV, whose only
                // fund is the default bank fund.
                var c = new Condominio(uow) { Denominazione = "Condominio Aurora" };
                new ContoCorrenteCondominio(uow) { Condominio = c, Istituto = "Banca Uno", NumeroConto = "000000000111" };
                new ContoCorrenteCondominio(uow) { Condominio = c, Istituto = "Banca Due", NumeroConto = "000000000222", Predefinito = true };
                // A1 has Foglio, Mappale and Subalterno filled, and DatiCatastaliOK accepts it.
                // The coverage test, with no Subalterno, expects false.
                var u1 = new UnitaImmobiliare(uow) { Condominio = c, Codice = "A1", Foglio = "12", Mappale = "345", Subalterno = "6" };
                // A2 is deactivated on 30 June, the boundary checked by GetUnitaAttiveAl below.
                new UnitaImmobiliare(uow) { Condominio = c, Codice = "A2", Disattivata = true, DataDisattivazione = new DateTime(2024, 6, 30) };

                // Owner of A1 from the start of the year, registered at 100%.
                var gestione = new Gestione(uow) { Condominio = c, Descrizione = "Ordinaria 2024", Inizio = new DateTime(2024, 1, 1), Fine = new DateTime(2024, 12, 31) };
                var rossi = new Soggetto(uow) { Denominazione = "Rossi Mario", CodiceFiscale = "RSSMRA80A01H501U", Tipo = TipoSoggetto.Reale };
                var intestatario = new IntestatarioUnitaImmobiliare(uow) { Gestione = gestione, UnitaImmobiliare = u1, Soggetto = rossi };
                // The register row starts on the management's first day, so A1 has a 100% owner
                // for the whole of 2024.
                new RegistroPercentuali(uow) { Intestatario = intestatario, DataRiferimento = gestione.Inizio, Ruolo = 100m, Proprieta = 100m, TipoRuolo = RuoloIntestatario.Proprietario };

                // Two suppliers to be merged: the second holds an invoice and another account.
                var edil = new Fornitore(uow) { Denominazione = "Edil Srl" };
                // edil is the supplier that survives the merge. edil2's account and invoice must
                // end up under it.
                new ContoCorrenteFornitore(uow) { Fornitore = edil, IbanEstero = "DE89370400440532013000", Predefinito = true };
                var edil2 = new Fornitore(uow) { Denominazione = "Edil S.r.l." };
                new ContoCorrenteFornitore(uow) { Fornitore = edil2, IbanEstero = "FR1420041010050500013M02606" };
                new Fattura(uow) { Condominio = c, Fornitore = edil2, NumeroFattura = "7" };
                // This commit stores the two accounts. The next block expects each of them to
                // already have its fund.
                uow.CommitChanges();
                idCondominio = c.Id;
                idFornitore = edil.Id;
                idAltro = edil2.Id;
            }

            using (var uow = new UnitOfWork(_dl))
            {
                var c = uow.GetObjectByKey<Condominio>(idCondominio);
                // Each saved account got its fund; a second pass creates none.
                Assert.Equal(new[] { "Banca Due c/c 000000000222", "Banca Uno c/c 000000000111" }, c.Fondi.Select(f => f.Descrizione).OrderBy(d => d));
                c.CreaFondiContiCorrenti();
                Assert.Equal(2, c.Fondi.Count);
                Assert.Equal("Banca Due", c.ContoCorrenteMAV.Istituto);
                // The default bank fund is expected to be the single fund of the MAV account,
                // Banca Due.
                Assert.Same(c.ContoCorrenteMAV.Fondi.Single(), c.GetFondoBancaPredefinito());

                // The three special funds are requested before the commit and again after it.
                // Assert.Same below shows the later calls return the same objects instead of
                // creating new ones.
                var eccesso = c.GetFondoVersamentiEccesso("1040");
                var crediti = c.GetFondoCreditiImposta();
                var tesoreria = c.GetFondoTesoreria(uow);
                // The treasury fund's Ordinamento is one past the highest Ordinamento of all the
                // other funds.
                Assert.Equal(c.Fondi.Where(f => f != tesoreria).Max(f => f.Ordinamento) + 1, tesoreria.Ordinamento);
                uow.CommitChanges();
                Assert.Same(eccesso, c.GetFondoVersamentiEccesso("1040"));
                Assert.Same(crediti, c.GetFondoCreditiImposta());
                Assert.Same(tesoreria, c.GetFondoTesoreria(uow));
                // Of the codes 1040 and 1019, only 1040 has a fund, so the list holds just that
                // one.
                Assert.Equal(new[] { eccesso }, c.GetFondiVersamentiEccesso(new List<string> { "1040", "1019" }));

                // A2 was deactivated on 30 June: counted on that day, not after.
                Assert.Equal(2, c.GetUnitaAttiveAl(new DateTime(2024, 6, 30)));
                // From 1 July only A1 still counts as active.
                Assert.Equal(1, c.GetUnitaAttiveAl(new DateTime(2024, 7, 1)));

                // The register is built from A1 and all of the condominium's managements. Rossi's
                // single 100% row yields one line with Quota 100.
                var registro = new RegistroAnagrafeUnita(c.UnitaImmobiliari.Single(u => u.Codice == "A1"), c.Gestioni.ToList());
                var riga = Assert.Single(registro.RegistroAnagrafe);
                Assert.Equal("Rossi Mario", riga.Soggetto.Denominazione);
                Assert.Equal(100m, riga.Quota);
                Assert.True(registro.RegistroOK);
                Assert.True(registro.DatiCatastaliOK);

                var edil = uow.GetObjectByKey<Fornitore>(idFornitore);
                var altro = uow.GetObjectByKey<Fornitore>(idAltro);
                // The list passed in holds edil itself as well as edil2, and no warnings are
                // returned. No commit follows here, yet the next UnitOfWork sees the merge, so
                // AccorpaFornitori stores its changes through the uow passed to it.
                Assert.Empty(edil.AccorpaFornitori(new List<Fornitore> { edil, altro }, uow));
            }

            using (var uow = new UnitOfWork(_dl))
            {
                var edil = uow.GetObjectByKey<Fornitore>(idFornitore);
                Assert.Null(uow.GetObjectByKey<Fornitore>(idAltro));
                Assert.Equal("7", uow.Query<Fattura>().Single(f => f.Fornitore == edil).NumeroFattura);
                // Both foreign IBANs are now accounts of edil. They are read through Iban though
                // they were set as IbanEstero.
                Assert.Equal(new[] { "DE89370400440532013000", "FR1420041010050500013M02606" }, edil.ContiCorrenti.Select(x => x.Iban).OrderBy(x => x));
            }
        }
    

        [Theory]
        [InlineData("gestione", "Condominio con gestioni collegate")]
        [InlineData("fattura", "Condominio con fatture collegate")]
        [InlineData("pagamento", "Condominio con pagamenti collegati")]
        public void EliminaCondominio_BloccatoDaiCollegati(string collegato, string messaggio)
        {
            // Each case links one kind of record to the condominium. Deleting it must then fail
            // with exactly a ModelException whose message ends with the matching text.
            using (var uow = new UnitOfWork(_dl))
            {
                var c = new Condominio(uow) { Denominazione = "Condominio Aurora" };
                if (collegato == "gestione") new Gestione(uow) { Condominio = c };
                if (collegato == "fattura") new Fattura(uow) { Condominio = c };
                if (collegato == "pagamento") new Pagamento(uow) { Condominio = c };
                uow.CommitChanges();

                var ex = Assert.Throws<ModelException>(() => { uow.Delete(c); uow.CommitChanges(); });
                Assert.EndsWith(messaggio, ex.Message);
            }
        }

        [Fact]
        public void EliminaCondominio_SenzaCollegati_ContiRimossi()
        {
            Guid idConto, idCondominio;
            using (var uow = new UnitOfWork(_dl))
            {
                var c = new Condominio(uow) { Denominazione = "Condominio Aurora" };
                idCondominio = c.Id;
                // Only the condominium is deleted. A fresh UnitOfWork finds neither it nor its
                // account, so the account goes together with a condominium that has no
                // managements, invoices or payments.
                idConto = new ContoCorrenteCondominio(uow) { Condominio = c, Istituto = "Banca Uno" }.Id;
                uow.CommitChanges();
                uow.Delete(c);
                uow.CommitChanges();
            }
            using (var uow = new UnitOfWork(_dl))
            {
                Assert.Null(uow.GetObjectByKey<Condominio>(idCondominio));
                Assert.Null(uow.GetObjectByKey<ContoCorrenteCondominio>(idConto));
            }
        }

        /// <summary>Deleting a cover template keeps the condominium that uses it and clears its cover.</summary>
        [Fact]
        public void EliminaModelloDocumento_CondominioConservato()
        {
            Guid idCondominio;
            using (var uow = new UnitOfWork(_dl))
            {
                var modello = new ModelloDocumento(uow) { Descrizione = "Copertina standard" };
                idCondominio = new Condominio(uow) { Denominazione = "Condominio Aurora", Copertina = modello }.Id;
                uow.CommitChanges();
                // Only the template is deleted. The condominium that used it as cover must still
                // be there.
                uow.Delete(modello);
                uow.CommitChanges();
            }
            // Assert.IsType fails on null, so this also proves the condominium still exists before
            // Copertina is read.
            using (var uow = new UnitOfWork(_dl))
                Assert.Null(Assert.IsType<Condominio>(uow.GetObjectByKey<Condominio>(idCondominio)).Copertina);
        }

        /// <summary>An owner registered from a given day in a 2024 management: gaps up to 24 hours are tolerated.</summary>
        [Theory]
        [InlineData(1, true)]
        [InlineData(2, true)]
        [InlineData(3, false)]
        public void RegistroAnagrafe_CoperturaDellaGestione(int giornoIngresso, bool ok)
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var c = new Condominio(uow) { Denominazione = "Condominio Aurora" };
                var u = new UnitaImmobiliare(uow) { Condominio = c, Codice = "A1", Foglio = "12", Mappale = "345" };
                var g = new Gestione(uow) { Condominio = c, Inizio = new DateTime(2024, 1, 1), Fine = new DateTime(2024, 12, 31) };
                var rossi = new Soggetto(uow) { Denominazione = "Rossi", Tipo = TipoSoggetto.Reale };
                var i = new IntestatarioUnitaImmobiliare(uow) { Gestione = g, UnitaImmobiliare = u, Soggetto = rossi };
                // Days 1 and 2 pass and day 3 fails. A start on 2 January leaves a 24-hour gap
                // after 1 January, a start on 3 January leaves 48 hours.
                new RegistroPercentuali(uow) { Intestatario = i, DataRiferimento = new DateTime(2024, 1, giornoIngresso), Ruolo = 100m, TipoRuolo = RuoloIntestatario.Proprietario };

                var registro = new RegistroAnagrafeUnita(u, new List<Gestione> { g });
                Assert.Equal(ok, registro.RegistroOK);
                // With no Subalterno the cadastral check fails. AnagraficheOK is expected false
                // for a person with only a name and a type.
                Assert.False(registro.DatiCatastaliOK);
                Assert.False(registro.AnagraficheOK);
            }
        }

        [Theory]
        [InlineData(true, "01234567890", "80012345678")]
        [InlineData(false, "01234567890", "01234567890")]
        [InlineData(false, "", "RSSMRA80A01H501U")]
        public void CodiceMittenteF24_CondominioOStudio(bool comeCondominio, string partitaIvaStudio, string atteso)
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var studio = new StudioAmministratori(uow) { PartitaIva = partitaIvaStudio, CodiceFiscale = "RSSMRA80A01H501U" };
                var c = new Condominio(uow) { Studio = studio, CodiceFiscale = "80012345678", HomeBankingInviaF24ComeCondominio = comeCondominio };
                // With HomeBankingInviaF24ComeCondominio the condominium's tax code is used.
                // Otherwise it is the office's VAT number, or the office's tax code when that
                // number is empty.
                Assert.Equal(atteso, c.GetCodiceMittenteF24());
            }
        }

        /// <summary>Sondrio MAVs go from the account of a sub-service code, preferring the default account.</summary>
        [Theory]
        [InlineData(TipoInvioPredefinitoMAV.Sondrio, "Banca Sondrio")]
        [InlineData(TipoInvioPredefinitoMAV.Nessuno, "Banca Predefinita")]
        public void ContoCorrenteMAV_SecondoInvioPredefinito(TipoInvioPredefinitoMAV invio, string atteso)
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var c = new Condominio(uow) { InvioPredefinitoMAV = invio };
                new ContoCorrenteCondominio(uow) { Condominio = c, Istituto = "Banca Predefinita", Predefinito = true };
                var sondrio = new ContoCorrenteCondominio(uow) { Condominio = c, Istituto = "Banca Sondrio" };
                // The Sondrio sub-service code points at the account that is not the default. With
                // InvioPredefinitoMAV Sondrio that account is returned, with Nessuno the default
                // one.
                new CodiceSottoservizioSondrio(uow) { Condominio = c, CodiceSottoServizio = "A1", ContoCorrenteCondominio = sondrio };
                Assert.Equal(atteso, c.ContoCorrenteMAV.Istituto);
            }
        }

        [Theory]
        [InlineData("2024-02-29", false)]
        [InlineData("2024-03-01", true)]
        [InlineData("2024-03-31", true)]
        [InlineData("2024-04-01", false)]
        public void Consigliere_InCaricaEstremiInclusi(string data, bool atteso)
        {
            // Both ends are inclusive. 1 and 31 March fall within the term, 29 February and 1
            // April do not.
            var consigliere = new ConsigliereCondominio { DataNomina = new DateTime(2024, 3, 1), DataCessazione = new DateTime(2024, 3, 31) };
            Assert.Equal(atteso, consigliere.InCaricaAl(DateTime.Parse(data)));
        }

        /// <summary>Only contacts flagged for communications count; with automatic reminders, only those flagged for them too.</summary>
        [Theory]
        [InlineData(false, "a@x.it,p@pec.it", "Pec", "333111", "EmailEPec")]
        [InlineData(true, "p@pec.it", "Pec", "", "Pec")]
        public void Soggetto_ContattiPerComunicazioni(bool sollecitoAutomatico, string email, string tipoUltima, string cellulare, string stato)
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var s = new Soggetto(uow) { Denominazione = "Rossi" };
                new ContattoSoggetto(uow) { Soggetto = s, Tipologia = TipoContatto.Email, Riferimento = "a@x.it", UtilizzaPerComunicazioni = true };
                // Without automatic reminders both e-mail and PEC flagged for communications come
                // back, PEC last. With them only the PEC, which has SollecitoAutomatico, remains.
                new ContattoSoggetto(uow) { Soggetto = s, Tipologia = TipoContatto.EmailPec, Riferimento = "p@pec.it", UtilizzaPerComunicazioni = true, SollecitoAutomatico = true };
                // The old address is not flagged for communications, so it never appears among the
                // addresses.
                new ContattoSoggetto(uow) { Soggetto = s, Tipologia = TipoContatto.Email, Riferimento = "vecchia@x.it", UtilizzaPerComunicazioni = false };
                new ContattoSoggetto(uow) { Soggetto = s, Tipologia = TipoContatto.Cellulare, Riferimento = "333111", UtilizzaPerComunicazioni = true };

                var indirizzi = s.GetIndirizziEmail(sollecitoAutomatico);
                Assert.Equal(email, string.Join(",", indirizzi.Select(x => x.Email)));
                Assert.Equal(tipoUltima, indirizzi.Last().Tipo.ToString());
                Assert.Equal(cellulare, string.Join(",", s.GetMobilePhones()));
                Assert.Equal(stato, s.StatoEmail.ToString());
                // GetContatti filters by type only. It counts the two Email contacts, including
                // the unflagged one, plus the mobile, while the EmailPec contact is left out.
                Assert.Equal(3, s.GetContatti(new List<TipoContatto> { TipoContatto.Email, TipoContatto.Cellulare }).Count);
            }
        }

        [Theory]
        [InlineData(0, 100)]
        [InlineData(50, 50)]
        [InlineData(100, 0)]
        [InlineData(120, 0)]
        public void RangeProgressivi_Rimanenza(int ultimo, int attesa)
        {
            // The range runs from 1 to 100. Last used 0 leaves 100, 50 leaves 50, and 100 or 120,
            // past the end, give 0 rather than a negative count.
            Assert.Equal(attesa, new RangeProgressivi { ValoreIniziale = 1, ValoreFinale = 100, UltimoUtilizzato = ultimo }.Rimanenza);
        }

        [Fact]
        public void RangeProgressivi_Validazione()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                // Equal start and end values, 10 and 10, break the rule that the end must be
                // greater. This must be the only error reported.
                var r = new RangeProgressivi(uow) { Condominio = new Condominio(uow), ValoreIniziale = 10, ValoreFinale = 10 };
                var errori = ValidatorFactory.Current.GetValidator(r.GetType()).Validate(r).Errors.Select(e => e.ErrorMessage).ToList();
                Assert.Equal(new[] { "Il valore finale deve essere maggiore del valore iniziale" }, errori);
            }
        }

        [Fact]
        public void RigaEstrattoconto_PagamentoConSpesePerGestione()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var c = new Condominio(uow) { Denominazione = "Aurora" };
                var g = new Gestione(uow) { Condominio = c, Descrizione = "Ordinaria 2024" };
                var p = new Pagamento(uow) { Condominio = c, DataPagamento = new DateTime(2024, 5, 2), Importo = 150m, Descrizione = "Pulizie" };
                // Two expenses, dated 20 and 10 April, with 100 and 50 paid against each. Together
                // they make up the payment's 150.
                foreach (var (giorno, importo) in new[] { (20, 100m), (10, 50m) })
                {
                    var spesa = new SpesaManuale(uow) { DataRiferimento = new DateTime(2024, 4, giorno), NumeroFattura = giorno.ToString() };
                    new SpesaGestione(uow) { Spesa = spesa, Gestione = g, Importo = importo };
                    new PagamentoSpesa(uow) { Pagamento = p, Spesa = spesa, Importo = importo };
                }

                // The payment lands in Dare, and the row balance is its negative, -150.
                var riga = new RigaEstrattoconto(p, false, true);
                Assert.Equal(150m, riga.Dare);
                Assert.Equal(-150m, riga.SaldoRiga);
                Assert.Equal("Pulizie", riga.Descrizione);
                // One condominium and management pair gives a single line: a leading space,
                // condominium, dash, management and a newline.
                Assert.Equal(" Aurora - Ordinaria 2024\n", riga._ElencoRipartizioni);
                // Detail lines sorted by the expense date.
                Assert.StartsWith("• 10/04/2024 - fatt. nr. 10", riga.Dettaglio);
                Assert.Contains("\n• 20/04/2024 - fatt. nr. 20", riga.Dettaglio);
            }
        }

        /// <summary>Each save of a person audits only the changes made since the previous save.</summary>
        [Fact]
        public void Soggetto_AuditSoloModificheDelSalvataggio()
        {
            Guid id;
            using (var uow = new UnitOfWork(_dl))
            {
                // Three commits on one object: creation, a name change and a VAT number change.
                // Each field must appear exactly once among the audit changes, so a later save
                // does not record an earlier change again.
                var s = new Soggetto(uow) { Denominazione = "Neri Carlo" };
                uow.CommitChanges();
                s.Denominazione = "Neri Carlo Alberto";
                uow.CommitChanges();
                s.PartitaIva = "01234567890";
                uow.CommitChanges();
                id = s.Id;
            }
            using (var uow = new UnitOfWork(_dl))
            {
                // Audit entries are found through the object's Id as a string.
                var campi = new XPQuery<AuditModifica>(uow).Where(m => m.Audit.ObjectId == id.ToString()).Select(m => m.Campo).ToList();
                Assert.Single(campi, "Denominazione");
                Assert.Single(campi, "PartitaIva");
            }
        }

        /// <summary>
        /// Saving a virtual person whose real links changed drops the share of the subject no longer real and
        /// gives the rest to the remaining one, so the owner's real-subject shares still sum to 100.
        /// </summary>
        [Fact]
        public void SoggettoVirtuale_LegamiCambiati_QuoteRidistribuite()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var c = new Condominio(uow) { Denominazione = "Condominio Aurora" };
                var g = new Gestione(uow) { Condominio = c, Inizio = new DateTime(2024, 1, 1), Fine = new DateTime(2024, 12, 31) };
                var eredi = new Soggetto(uow) { Denominazione = "Eredi Gialli", Tipo = TipoSoggetto.Virtuale };
                new SoggettoCollegato(uow) { Origine = eredi, Destinazione = new Soggetto(uow) { Denominazione = "Gialli Anna" }, SoggettoReale = true };
                var bruno = new SoggettoCollegato(uow) { Origine = eredi, Destinazione = new Soggetto(uow) { Denominazione = "Gialli Bruno" }, SoggettoReale = true };
                var i = new IntestatarioUnitaImmobiliare(uow) { Gestione = g, UnitaImmobiliare = new UnitaImmobiliare(uow) { Condominio = c, Codice = "A1" }, Soggetto = eredi };
                uow.CommitChanges();
                // With two real links and no explicit shares, each heir holds 50.
                Assert.Equal(new[] { 50m, 50m }, i.QuoteSoggettiReali.Select(q => q.Quota));

                // The link change and a change to the virtual person itself are saved in one
                // commit. Afterwards Anna alone holds the whole 100.
                bruno.SoggettoReale = false;
                eredi.Note = "Bruno rinuncia";
                uow.CommitChanges();
                Assert.Equal("Gialli Anna", Assert.Single(i.QuoteSoggettiReali).Soggetto.Denominazione);
                Assert.Equal(100m, i.QuoteSoggettiReali.Sum(q => q.Quota));
            }
        }

        [Fact]
        public void AccorpaFornitori_SedeDoppia_SegnalazioneSenzaSalvare()
        {
            Guid idB;
            using (var uow = new UnitOfWork(_dl))
            {
                var a = new Fornitore(uow) { Denominazione = "Edil" };
                var b = new Fornitore(uow) { Denominazione = "Edil bis" };
                new SedeFornitore(uow) { Fornitore = a, Descrizione = "Sede Roma" };
                new SedeFornitore(uow) { Fornitore = b, Descrizione = "Sede Roma" };
                uow.CommitChanges();
                idB = b.Id;

                // Both suppliers have a branch named Sede Roma. The merge returns exactly one
                // warning naming it, and the next UnitOfWork shows b still stored.
                var segnalazioni = a.AccorpaFornitori(new List<Fornitore> { b }, uow);
                Assert.Contains("Sede Roma", Assert.Single(segnalazioni).Messaggio);
            }
            using (var uow = new UnitOfWork(_dl))
                Assert.NotNull(uow.GetObjectByKey<Fornitore>(idB));
        }
    }

    /// <summary>
    /// Comune lookups open their own UnitOfWork on the default data layer (XpoDefault), so these
    /// tests share a collection with any other test that sets it.
    /// </summary>
    [Collection("XpoDefault")]
    public class ComuneTests
    {
        [Fact]
        public void Comune_CodiceFiscaleECap()
        {
            var dl = ModelDb.Crea();
            using (var uow = new UnitOfWork(dl))
            {
                var roma = new Comune(uow) { CodiceIstat = "058091", Denominazione = "Roma", CodiceFiscale = "H501", SiglaProvincia = "RM" };
                new CapComune(uow) { Comune = roma, Cap = "00199", Localita = "Roma Salario" };
                new CapComune(uow) { Comune = roma, Cap = "00118", Localita = "Roma Appia" };
                uow.CommitChanges();
            }
            // Comune's static lookups read the default data layer. It is pointed at this test's
            // database and restored in finally even when an assertion fails.
            var precedente = XpoDefault.DataLayer;
            XpoDefault.DataLayer = dl;
            try
            {
                Assert.Equal("H501", Comune.GetCodiceFiscale("Roma"));
                Assert.Null(Comune.GetCodiceFiscale("Milano"));
                // A blank name gives null, just like an unknown town.
                Assert.Null(Comune.GetCodiceFiscale(" "));
                // Roma has two postal codes, and 00118 is the one expected even though it was
                // added second.
                Assert.Equal("00118", Comune.GetCap("Roma"));
                Assert.Equal("058091", Comune.GetFromCap("00199").CodiceIstat);
                // No exact postal code: the first three digits decide.
                Assert.Equal("Roma", Comune.GetFromCap("00100").Denominazione);
                // 20100 matches no code of Roma either exactly or on its first three digits, so no
                // town is returned.
                Assert.Null(Comune.GetFromCap("20100"));
                Assert.Equal("RM", Comune.GetFromDenominazione("Roma").SiglaProvincia);
            }
            finally
            {
                XpoDefault.DataLayer = precedente;
            }
        }
    }
}
