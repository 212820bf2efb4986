/*
 * Checks each input dialog and picker from end to end. A dialog is built with its limits and
 * opened through Apri, which runs one handler for each window that appears; after the dialog
 * closes, its result is read back through the dialog's getters. Refusal tests pass a sequence of
 * handlers: the first fills in and confirms, Ok dismisses the message box, and the last cancels or
 * retries. The returned list has one entry per window shown, so the refusal message sits at index
 * 1. The Gestione helper builds, in one committed session, the building, owners and groupings that
 * the owner and grouping pickers read.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using TormeRa.Common.Enums;
using TormeRa.Forms.Input;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Tests.Model;
using static TormeRa.Tests.UI.Finestre;

namespace TormeRa.Tests.UI
{
    /// <summary>
    /// UI1: the input dialogs and pickers, opened modally under Xvfb, filled in through their
    /// editors and confirmed with their buttons; refused values keep the dialog open with a message.
    /// </summary>
    public class InputDialogsTests
    {
        /// <summary>
        /// Defaults to the editor name that the single-value dialogs share; the universal-code and
        /// login dialogs pass their own editor names.
        /// </summary>
        static TextEdit Testo(Form f, string nome = "txtInputValue") => Controllo<TextEdit>(f, nome);

        /// <summary>
        /// Formats with the current culture so that the typed text is what the decimal dialog
        /// parses; an invariant "12.5" could be misread under a comma-decimal culture.
        /// </summary>
        static string Numero(decimal d) => d.ToString(CultureInfo.CurrentCulture);

        [Fact]
        public void UI1_DialoghiRestituisconoIValoriInseriti()
        {
            var descr = new DescrizioneInputDialog("Nuova cartella", "Nome", "", 40, 3);
            Assert.Equal(DialogResult.OK, Apri(descr, f => { Digita(Testo(f), "Verbali 2024"); Premi(f, "Conferma"); }).Esito);
            Assert.Equal("Verbali 2024", descr.GetInputValue());

            var memo = new DescrizioneMultilineInputDialog("Note", "Testo", "");
            Assert.Equal(DialogResult.OK, Apri(memo, f => { Digita(Testo(f), "riga 1\r\nriga 2"); Premi(f, "Conferma"); }).Esito);
            Assert.Equal("riga 1\r\nriga 2", memo.GetInputValue());

            var email = new EmailInputDialog("Email", "Indirizzo", "");
            Assert.Equal(DialogResult.OK, Apri(email, f => { Digita(Testo(f), "mario.rossi@studio.example"); Premi(f, "Conferma"); }).Esito);
            Assert.Equal("mario.rossi@studio.example", email.GetInputValue());

            var data = new DataInputDialog("Scadenza", "Data", new DateTime(2024, 1, 1));
            Assert.Equal(DialogResult.OK, Apri(data, f => { Digita(Testo(f), "15/03/2024"); Premi(f, "Conferma"); }).Esito);
            Assert.Equal(new DateTime(2024, 3, 15), data.GetInputValue());

            var importo = new DecimalInputDialog("Importo", "Euro", 0m, 0m, 1000m);
            Assert.Equal(DialogResult.OK, Apri(importo, f => { Digita(Testo(f), Numero(12.5m)); Premi(f, "Conferma"); }).Esito);
            Assert.Equal(12.5m, importo.InputValue);

            var copie = new IntegerInputDialog("Copie", "Numero", 1, 1, 10);
            Assert.Equal(DialogResult.OK, Apri(copie, f => { Digita(Testo(f), "7"); Premi(f, "Conferma"); }).Esito);
            Assert.Equal(7, copie.InputValue);

            var codice = new CodiceUniversaleInputDialog();
            Assert.Equal(DialogResult.OK, Apri(codice, f =>
            {
                // The condominium field splits into two numbers: "005-012" becomes
                // CodiceCondominio 5 and CodiceStudio 12, as the tuple below shows.
                Digita(Testo(f, "txtCodiceCondominio"), "005-012");
                // The identifier "12-7/2024" becomes CodiceA 12, CodiceB 7 and Anno 2024.
                Digita(Testo(f, "txtCodiceIdentificativo"), "12-7/2024");
                Premi(f, "Conferma");
            }).Esito);
            Assert.Equal((5, 12, 12, 7, 2024), (codice.CodiceCondominio, codice.CodiceStudio, codice.CodiceA, codice.CodiceB, codice.Anno));

            var auth = new AuthDialog();
            // Before typing, only the two visible labels are checked, so any hidden label in the
            // form is ignored.
            Assert.Equal(DialogResult.OK, Apri(auth, f => { Assert.Equal(new[] { "Username", "Password" }, Tutti<Label>(f).Where(l => l.Visible).Select(l => l.Text)); Digita(Testo(f, "txtUsername"), "mrossi"); Digita(Testo(f, "txtPassword"), "segreta"); Premi(f, "Conferma"); }).Esito);
            Assert.Equal(("mrossi", "segreta"), (auth.Username, auth.Password));

            // The meeting-state picker of the offline program: the obsolete state is not offered.
            var stato = new EnumPickerDialog<StatoAssemblea>("Nuovo Stato", false);
            Assert.Equal(DialogResult.OK, Apri(stato, f =>
            {
                Assert.DoesNotContain("Inviata e Stampata", Tutti<ComboBox>(f).Single().Items.Cast<object>().Select(o => o.ToString()));
                // Selection is by display text, and "Inviato verbale" maps to
                // StatoAssemblea.Stampata, so a label and its enum name need not match.
                Scegli(f, "Inviato verbale");
                Premi(f, "Conferma");
            }).Esito);
            Assert.Equal(StatoAssemblea.Stampata, stato.ElementoSelezionato);

            // The second constructor argument removes Fax from the offered items, which the
            // handler checks before ticking.
            var tipi = new EnumMultiPickerDialog<TipoContatto>("Contatti", TipoContatto.Fax);
            Assert.Equal(DialogResult.OK, Apri(tipi, f =>
            {
                Assert.DoesNotContain("Fax", Voci(f));
                Spunta(f, "Email", "Telefono Cellulare");
                Premi(f, "Conferma");
            }).Esito);
            // The result lists Cellulare before Email although Email was ticked first, so the
            // order does not follow the ticks.
            Assert.Equal(new[] { TipoContatto.Cellulare, TipoContatto.Email }, tipi.ValoriSelezionati.ToArray());

            using (var uow = new UnitOfWork(ModelDb.Crea()))
            {
                var gestione = Gestione(uow, out var intestatari);
                var picker = new IntestatariPickerDialog(intestatari);
                // Ticks by the owner's description with unit and role; only the second owner is
                // returned.
                Assert.Equal(DialogResult.OK, Apri(picker, f => { Spunta(f, intestatari[1].DescrizioneConUnitaRuolo); Premi(f, "Conferma"); }).Esito);
                Assert.Equal(new[] { intestatari[1] }, picker.GetSelezionati());

                var corpo = gestione.Condominio.Corpi.Single();
                var scala1 = gestione.CategorieRaggruppamenti.Single().Raggruppamenti.Single(r => r.Descrizione == "Scala 1");
                var raggr = new RaggruppamentiPickDialog();
                // SetGestione must come before LoadSelezione so that the dialog knows the
                // groupings the saved selection refers to.
                raggr.SetGestione(gestione);
                // Preselects "Scala 1" by type and Id, which exist only because the fixture was
                // committed; ticking the block then adds to this selection rather than replacing
                // it.
                raggr.LoadSelezione(new List<RaggruppamentoUtilizzato> { new RaggruppamentoUtilizzato { Tipo = TipoRaggruppamentoPianoDeiConti.Raggruppamento, Id = scala1.Id } });
                // Block items are labelled "CORPO: " plus their lookup description, and this
                // dialog confirms with "Ok" rather than "Conferma".
                Assert.Equal(DialogResult.OK, Apri(raggr, f => { Spunta(f, "CORPO: " + corpo.DescrizioneLookup); Premi(f, "Ok"); }).Esito);
                Assert.Equal(new[] { corpo }, raggr.GetCorpiSelezionati());
                Assert.Equal(new[] { scala1 }, raggr.GetRaggruppamentiSelezionati());
            }
        }

        /// <summary>A refused value shows the limit it broke and keeps the dialog open; Annulla then cancels.</summary>
        [Theory]
        [InlineData("0", "Valore minimo consentito 1")]
        [InlineData("11", "Valore massimo consentito 10")]
        [InlineData("5", "Valore non consentito")]
        public void Intero_FuoriLimiteORiservatoRifiutato(string digitato, string messaggio)
        {
            // The list { 5 } holds a value refused even though it lies within 1..10, which gives
            // the third case's "Valore non consentito".
            var dlg = new IntegerInputDialog("Copie", "Numero", 1, new List<int> { 5 }, 1, 10);
            var (esito, visti) = Apri(dlg, f => { Digita(Testo(f), digitato); Premi(f, "Conferma"); }, Ok, f => Premi(f, "Annulla"));
            Assert.Equal(DialogResult.Cancel, esito);
            // visti holds the dialog, the refusal message and then the dialog again, so a refused
            // value reopens the form rather than closing it.
            Assert.Equal("MessageBoxForm: " + messaggio, visti[1]);
            Assert.Equal(3, visti.Count);
        }

        [Theory]
        [InlineData("-0.01", "Valore minimo consentito 0")]
        [InlineData("100.01", "Valore massimo consentito 100")]
        public void Decimale_FuoriLimiteRifiutato(string digitato, string messaggio)
        {
            var dlg = new DecimalInputDialog("Sconto", 10m, 0m, 100m);
            // The inline data is invariant text, re-rendered in the current culture: under a
            // comma-decimal culture, "100.01" is typed as "100,01".
            var valore = Numero(decimal.Parse(digitato, CultureInfo.InvariantCulture));
            var (esito, visti) = Apri(dlg, f => { Digita(Testo(f), valore); Premi(f, "Conferma"); }, Ok, f => Premi(f, "Annulla"));
            Assert.Equal(DialogResult.Cancel, esito);
            Assert.Equal("MessageBoxForm: " + messaggio, visti[1]);
        }

        [Fact]
        public void Descrizione_TroppoCortaRifiutata_PoiAccettata()
        {
            // This dialog demands at least 3 characters, so "ab" is refused with a message; the
            // retry with "abc" in the same dialog closes it with OK.
            var dlg = new DescrizioneInputDialog("Sigla", "", 0, 3);
            var (esito, visti) = Apri(dlg,
                f => { Digita(Testo(f), "ab"); Premi(f, "Conferma"); }, Ok,
                f => { Digita(Testo(f), "abc"); Premi(f, "Conferma"); });
            Assert.Equal(DialogResult.OK, esito);
            Assert.Equal("MessageBoxForm: Sono necessari almeno 3 caratteri", visti[1]);
            Assert.Equal("abc", dlg.GetInputValue());
        }

        [Theory]
        [InlineData("mario.rossi@")]
        [InlineData("mario rossi")]
        public void Email_NonValidaRifiutata(string indirizzo)
        {
            var (esito, visti) = Apri(new EmailInputDialog("Email", ""), f => { Digita(Testo(f), indirizzo); Premi(f, "Conferma"); }, Ok, f => Premi(f, "Annulla"));
            Assert.Equal(DialogResult.Cancel, esito);
            Assert.Equal("MessageBoxForm: Indirizzo email non valido", visti[1]);
        }

        [Theory]
        [InlineData("5-12", "12-7/2024", "Indicare codice condominio ( 000-000 )")]
        [InlineData("005-012", "12-7/24", "Indicare codice identificativo ( 0000-0000/0000 )")]
        public void CodiceUniversale_FormatoErratoRifiutato(string condominio, string identificativo, string messaggio)
        {
            var (esito, visti) = Apri(new CodiceUniversaleInputDialog(),
                f => { Digita(Testo(f, "txtCodiceCondominio"), condominio); Digita(Testo(f, "txtCodiceIdentificativo"), identificativo); Premi(f, "Conferma"); },
                Ok, f => Premi(f, "Annulla"));
            Assert.Equal(DialogResult.Cancel, esito);
            Assert.Equal("MessageBoxForm: " + messaggio, visti[1]);
        }

        /// <summary>The next code starts from the previous one, zero-padded to the masks.</summary>
        [Fact]
        public void CodiceUniversale_RiparteDalPrecedente()
        {
            // The previous code is set through the object initializer and then handed to the next
            // dialog's constructor.
            var prima = new CodiceUniversaleInputDialog { CodiceCondominio = 5, CodiceStudio = 12, CodiceA = 12, CodiceB = 7, Anno = 2024 };
            var dopo = new CodiceUniversaleInputDialog(prima);
            Assert.Equal(DialogResult.OK, Apri(dopo, f =>
            {
                // The masks zero-pad: condominium 5 shows as "005", and the identifier parts 12
                // and 7 show as "0012" and "0007".
                Assert.Equal("005-012", Testo(f, "txtCodiceCondominio").Text);
                Assert.Equal("0012-0007/2024", Testo(f, "txtCodiceIdentificativo").Text);
                Premi(f, "Conferma");
            }).Esito);
            Assert.Equal((5, 12, 12, 7, 2024), (dopo.CodiceCondominio, dopo.CodiceStudio, dopo.CodiceA, dopo.CodiceB, dopo.Anno));
        }

        /// <summary>A blank user name or password leaves the login open, with no message.</summary>
        [Fact]
        public void Auth_CampoVuotoNonConferma()
        {
            var auth = new AuthDialog();
            // There is no Ok handler here: the blank password is refused without a message box, so
            // the second handler acts on the login itself.
            var (esito, visti) = Apri(auth,
                f => { Digita(Testo(f, "txtUsername"), "mrossi"); Digita(Testo(f, "txtPassword"), "   "); Premi(f, "Conferma"); },
                f => Premi(f, "Annulla"));
            Assert.Equal(DialogResult.Cancel, esito);
            // Only two entries appear, the login before and after the refused confirmation, with
            // no message box between them.
            Assert.Equal(2, visti.Count);
        }

        [Fact]
        public void EnumPicker_ValoreObbligatorioOppureNullo()
        {
            var obbligatorio = new EnumPickerDialog<StatoAssemblea>("Nuovo Stato", false);
            // With the null option disabled, confirming without a choice is refused.
            var (esito, visti) = Apri(obbligatorio, f => Premi(f, "Conferma"), Ok, f => Premi(f, "Annulla"));
            Assert.Equal(DialogResult.Cancel, esito);
            Assert.Equal("MessageBoxForm: Selezionare un valore", visti[1]);

            // The null option is labelled "Tutti" and the items are limited to the two values
            // given, which the handler checks in order.
            var facoltativo = new EnumPickerDialog<StatoAssemblea>("Stato", true, "Tutti", new[] { StatoAssemblea.Inviata, StatoAssemblea.Stampata });
            // Preselects a value so that the test proves choosing "Tutti" overrides it and yields
            // null.
            facoltativo.SetValue(StatoAssemblea.Inviata);
            Assert.Equal(DialogResult.OK, Apri(facoltativo, f =>
            {
                Assert.Equal(new[] { "Tutti", "Inviata - assemblea (visibile su app)", "Inviato verbale" }, Tutti<ComboBox>(f).Single().Items.Cast<object>().Select(o => o.ToString()));
                Scegli(f, "Tutti");
                Premi(f, "Conferma");
            }).Esito);
            Assert.Null(facoltativo.ElementoSelezionato);

            // A type argument that is not an enum makes the constructor throw a plain Exception.
            Assert.Throws<Exception>(() => new EnumPickerDialog<int>("Numero"));
        }

        [Fact]
        public void EnumMultiPicker_TuttiNessunoEAnnulla()
        {
            var dlg = new EnumMultiPickerDialog<TipoContatto>("Contatti");
            // "Tutti" ticks every TipoContatto, so the result equals all enum values.
            Assert.Equal(DialogResult.OK, Apri(dlg, f => { Premi(f, "Tutti"); Premi(f, "Conferma"); }).Esito);
            Assert.Equal(Enum.GetValues(typeof(TipoContatto)).Cast<TipoContatto>().ToArray(), dlg.ValoriSelezionati.ToArray());

            dlg = new EnumMultiPickerDialog<TipoContatto>("Contatti");
            // A preset selection that "Nessuno" must clear; Fax is offered here because no value
            // was excluded in the constructor.
            dlg.ValoriSelezionati = new[] { TipoContatto.Email };
            Assert.Equal(DialogResult.OK, Apri(dlg, f => { Premi(f, "Nessuno"); Spunta(f, "Fax"); Premi(f, "Conferma"); }).Esito);
            Assert.Equal(new[] { TipoContatto.Fax }, dlg.ValoriSelezionati.ToArray());

            // Annulla closes with Cancel even though nothing was chosen.
            Assert.Equal(DialogResult.Cancel, Apri(new EnumMultiPickerDialog<TipoContatto>("Contatti"), f => Premi(f, "Annulla")).Esito);
        }

        [Fact]
        public void Intestatari_NessunoSceltoRifiutato()
        {
            using (var uow = new UnitOfWork(ModelDb.Crea()))
            {
                Gestione(uow, out var intestatari);
                // Confirming with no owner ticked is refused, and the handlers then cancel.
                var (esito, visti) = Apri(new IntestatariPickerDialog(intestatari), f => Premi(f, "Conferma"), Ok, f => Premi(f, "Annulla"));
                Assert.Equal(DialogResult.Cancel, esito);
                Assert.Equal("MessageBoxForm: Selezionare almeno un intestatrio", visti[1]);
            }
        }

        /// <summary>A management period of a building with one block, two owners and a "Scale" grouping.</summary>
        static Gestione Gestione(UnitOfWork uow, out List<IntestatarioUnitaImmobiliare> intestatari)
        {
            // Only one block is created, because the grouping test uses Corpi.Single().
            var condominio = new Condominio(uow) { Denominazione = "Condominio Aurora" };
            new Corpo(uow) { Condominio = condominio, Codice = "A", Descrizione = "Palazzina A" };
            var gestione = new Gestione(uow) { Condominio = condominio, Descrizione = "Ordinaria 2024", Inizio = new DateTime(2024, 1, 1), Fine = new DateTime(2024, 12, 31) };
            var u1 = new UnitaImmobiliare(uow) { Condominio = condominio, Codice = "A1" };
            var u2 = new UnitaImmobiliare(uow) { Condominio = condominio, Codice = "A2" };
            // The two owners belong to different units of the same management period, so the
            // picker lists two distinct entries.
            intestatari = new List<IntestatarioUnitaImmobiliare>
            {
                new IntestatarioUnitaImmobiliare(uow) { Gestione = gestione, UnitaImmobiliare = u1, Soggetto = new Soggetto(uow) { Denominazione = "Rossi Mario" }, CodiceUnitaInGestione = "A1" },
                new IntestatarioUnitaImmobiliare(uow) { Gestione = gestione, UnitaImmobiliare = u2, Soggetto = new Soggetto(uow) { Denominazione = "Bianchi Anna" }, CodiceUnitaInGestione = "A2" },
            };
            var scale = new CategoriaRaggruppamento(uow) { Gestione = gestione, Descrizione = "Scale" };
            // Two groupings in one category, so the preselection in the grouping test must pick
            // "Scala 1" by description.
            new Raggruppamento(uow) { CategoriaRaggruppamento = scale, Descrizione = "Scala 1" };
            new Raggruppamento(uow) { CategoriaRaggruppamento = scale, Descrizione = "Scala 2" };
            // Committed before the dialogs open, so the grouping Ids used in LoadSelezione refer
            // to saved records.
            uow.CommitChanges();
            return gestione;
        }
    }
}
