/*
 * Drives MultiSendSender against a locally running postal dispatch service and inspects the single
 * request it records, whose body uses bracketed field keys. Destinatario and Spedizione build a
 * shipment of two posted recipients with different delivery types, plus an email send to the same
 * people, each carrying one PDF written by Pdf. Outbox.Durante collects what the service receives
 * while Invia runs, and the outcome is read from the item rather than from exceptions. Further
 * tests cover fan-out of SMS sends, how account and billing data decide success, and which postal
 * codes VerificaCap flags.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DevExpress.Xpo;
using Ionic.Zip;
using TormeRa.ImportExport.Import.Fatture.Multidialogo;
using TormeRa.Model.Anagrafiche;
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.Postalizzazione.Multidialogo.MultiSend;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Utils;

namespace TormeRa.Tests.Reporting
{
    /// <summary>MultiSendSender against the Multidialogo stand-in on 127.0.0.1:5104 (tests/servers.sh, account md-user).</summary>
    public class MultidialogoTests
    {
        /// <summary>
        /// Each recipient is flagged for both post and email and carries one PDF. It also carries a
        /// reference keyed SOGGETTO holding the surname, which later appears as a custom field in
        /// Param.xml.
        /// </summary>
        static PostalizzazioneDestinatario Destinatario(string cognome, string cap, MdDeliveryType consegna, string pdf) => new PostalizzazioneDestinatario
        {
            Cognome = cognome, Nome = "Mario", InviaPosta = true, InviaEmail = true, ModalitaConsegna = consegna,
            Indirizzo = new PostalizzazioneIndirizzo { Via = "Via Roma", Civico = "1", Cap = cap, Comune = "Torino", Pr = "TO" },
            IndirizziEmail = { cognome.ToLower() + "@studio.example" },
            DOCUMENTI = { new PostalizzazioneDocumento { NomeFile = "sollecito.pdf", PercorsoFile = pdf } },
            CODICI_POSTALIZZAZIONE = { new PostalizzazioneRiferimento { Chiave = "SOGGETTO", Valore = cognome } },
        };

        static Postalizzazione Spedizione(string pdf, string codiceFiscale)
        {
            var item = new Postalizzazione
            {
                EmailNotifiche = "studio@studio.example", Note = "Solleciti giugno",
                AnagraficaMittente = { RagioneSociale = "Condominio Aurora", Indirizzo = { Via = "Corso Francia", Civico = "10", Cap = "10138", Comune = "Torino", Pr = "TO" } },
                AnagraficaFatturazione = new PostalizzazioneAnagrafica
                {
                    RagioneSociale = "Condominio Aurora", CodiceFiscale = codiceFiscale, Indirizzo = { Via = "Corso Francia", Cap = "10138", Comune = "Torino", Pr = "TO" },
                },
            };
            // Colour and double-sided printing appear in the request as COLOR and BOTH.
            var posta = new PostalizzazionePosta { Colore = MdColorMode.Colore, Stampa = MdPageMode.FronteRetro };
            posta.DESTINATARI.Add(Destinatario("Rossi", "10121", MdDeliveryType.Raccomandata, pdf));
            posta.DESTINATARI.Add(Destinatario("Bianchi", "10122", MdDeliveryType.Prioritaria, pdf));
            var email = new PostalizzazioneEmail { EmailFrom = "studio@studio.example", EmailOggetto = "Sollecito", EmailCorpo = "In allegato il sollecito" };
            // The email send reuses the very same recipient objects, so both sends point at one
            // PDF path.
            email.DESTINATARI.AddRange(posta.DESTINATARI);
            item.ELENCO_INVII.Add(posta);
            item.ELENCO_INVII.Add(email);
            return item;
        }

        static string Pdf()
        {
            var pdf = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            // Only the file's bytes matter here: they are compared with the copy extracted from
            // the zip.
            File.WriteAllText(pdf, "%PDF-1.4 sollecito");
            return pdf;
        }

        [Fact]
        public void RE7_PostaEdEmailAlServizioMultidialogo()
        {
            var pdf = Pdf();
            // Three letters plus 13 upper-case hex digits give a 16-character code that differs on
            // every run, so each run needs a new billing user.
            var cf = "CND" + Guid.NewGuid().ToString("N").Substring(0, 13).ToUpper();
            var item = Spedizione(pdf, cf);

            // Captures everything the service receives while Invia runs. Invia reports its outcome
            // on item instead of throwing.
            var ricevute = Outbox.Durante(() => new MultiSendSender("md-user", "md-pass").Invia(item));

            Assert.True(item.Success, item.ResultMessage);
            // One request carries the whole shipment: the billing user, every send and the file
            // list.
            var body = (Newtonsoft.Json.Linq.JObject)Assert.Single(ricevute)["Body"];
            Assert.Equal(item.MultiSendCode, (string)ricevute[0]["Extra"]["multisendcode"]);
            Assert.Equal("multisend", (string)body["action"]);
            Assert.Equal(cf, (string)body["auth[su]"]);                  // the condominium's billing user, created first
            // The password is not sent in the form it was given.
            Assert.NotEqual("md-pass", (string)body["auth[pass]"]);
            // one mail group per delivery type, then the email dispatch
            Assert.Equal(new[] { "sendposta", "sendposta", "sendemail" }, Enumerable.Range(0, 3).Select(i => (string)body[$"sendlist[{i}][action]"]));
            Assert.Equal(new[] { "RACCOMANDATA", "PRIORITARIA" }, Enumerable.Range(0, 2).Select(i => (string)body[$"sendlist[{i}][posta_options][delivery_type]"]));
            Assert.Equal("COLOR", (string)body["sendlist[0][posta_options][print_color]"]);
            Assert.Equal("BOTH", (string)body["sendlist[0][posta_options][page_mode]"]);
            // Street and house number are joined with a space. The country is filled in even
            // though the sender address sets none.
            Assert.Equal("Corso Francia 10", (string)body["sendlist[0][posta_options][sender][indirizzo]"]);
            Assert.Equal("ITALIA", (string)body["sendlist[0][posta_options][sender][nazione]"]);
            Assert.Equal(new[] { "rossi@studio.example", "bianchi@studio.example" }, new[] { 0, 1 }.Select(i => (string)body[$"sendlist[2][dest][{i}][email]"]));
            // the PDF shared by both email recipients is uploaded once
            Assert.Equal((string)body["sendlist[2][dest][0][files][0][ide]"], (string)body["sendlist[2][dest][1][files][0][ide]"]);
            Assert.Equal("sollecito.pdf", (string)body["files[2][name]"]);
            Assert.Null(body["files[3][name]"]);

            // each mail group is a zip of Param.xml and the recipients' PDFs
            using (var zip = ZipFile.Read(Path.Combine(FileUtils.UserTempFolder, "MULTIDIALOGO", (string)body["files[0][name]"])))
            {
                // The first group's zip is found under the temp MULTIDIALOGO folder by the name
                // sent in the request. That Raccomandata group holds only Rossi, so the zip
                // contains Param.xml and one PDF.
                Assert.Equal(2, zip.Count);
                var param = XDocument.Load(zip["Param.xml"].OpenReader());
                var dest = param.Root.Element("Destinatari").Elements("Destinatario").Single();
                Assert.Equal("Rossi Mario", (string)dest.Element("denominazione"));
                Assert.Equal("Via Roma 1", (string)dest.Element("indirizzo"));
                Assert.Equal("Rossi", (string)dest.Element("Customs").Element("custom").Element("valore"));
                var nome = (string)dest.Element("Documenti").Element("Documento").Element("nome");
                using (var ms = new MemoryStream())
                {
                    // The document name listed in Param.xml is the zip entry name, and its bytes
                    // must equal the source file.
                    zip[nome].Extract(ms);
                    Assert.Equal(File.ReadAllBytes(pdf), ms.ToArray());
                }
            }
        }

        /// <summary>Each SMS shipment is its own dispatch, to every number of each recipient to be texted.</summary>
        [Fact]
        public void Invia_SmsAOgniNumeroDiOgniSpedizione()
        {
            // Two SMS shipments on one item. Each becomes its own sendsms entry in the same
            // request.
            var item = new Postalizzazione { EmailNotifiche = "studio@studio.example" };
            var sollecito = new PostalizzazioneSMS { SMSFrom = "Aurora", SMSCorpo = "Sollecito rata" };
            sollecito.DESTINATARI.Add(new PostalizzazioneDestinatario { Cognome = "Rossi", InviaSMS = true, NumeriSMS = { "3331111111", "3332222222" } });
            // Verdi's flag is off here, so his number is skipped in this send, though he does
            // receive the next one.
            sollecito.DESTINATARI.Add(new PostalizzazioneDestinatario { Cognome = "Verdi", InviaSMS = false, NumeriSMS = { "3330000000" } });
            sollecito.DESTINATARI.Add(new PostalizzazioneDestinatario { Cognome = "Bianchi", InviaSMS = true, NumeriSMS = { "3333333333" } });
            var assemblea = new PostalizzazioneSMS { SMSFrom = "Aurora", SMSCorpo = "Assemblea il 10 giugno" };
            assemblea.DESTINATARI.Add(new PostalizzazioneDestinatario { Cognome = "Verdi", InviaSMS = true, NumeriSMS = { "3330000000" } });
            item.ELENCO_INVII.Add(sollecito);
            item.ELENCO_INVII.Add(assemblea);

            var ricevute = Outbox.Durante(() => new MultiSendSender("md-user", "md-pass").Invia(item));

            Assert.True(item.Success, item.ResultMessage);
            var body = (Newtonsoft.Json.Linq.JObject)Assert.Single(ricevute)["Body"];
            Assert.Equal(new[] { "sendsms", "sendsms" }, Enumerable.Range(0, 2).Select(i => (string)body[$"sendlist[{i}][action]"]));
            // Every number of a recipient is a separate destination. Rossi's two plus Bianchi's
            // one make three, with nothing at index 3.
            Assert.Equal(new[] { "3331111111", "3332222222", "3333333333" }, Enumerable.Range(0, 3).Select(i => (string)body[$"sendlist[0][dest][{i}][cellulare]"]));
            Assert.Null(body["sendlist[0][dest][3][cellulare]"]);
            Assert.Equal("Assemblea il 10 giugno", (string)body["sendlist[1][msg]"]);
            Assert.Equal("3330000000", (string)body["sendlist[1][dest][0][cellulare]"]);
        }

        /// <summary>The outcome comes back on the item (never thrown): success and dispatch code, or the error met.</summary>
        [Theory]
        [InlineData(true, false, null)]                          // no billing user: sent under the studio's account
        [InlineData(false, true, "Errore creazione utente")]      // unknown account: the billing user cannot be created
        [InlineData(false, false, "Autenticazione fallita")]
        public void Invia_EsitoSecondoAccountEFatturazione(bool accountValido, bool conFatturazione, string errore)
        {
            // For rows without billing data it is removed. No billing user is then involved, and a
            // successful request carries no auth[su].
            var item = Spedizione(Pdf(), "CND" + Guid.NewGuid().ToString("N").Substring(0, 13).ToUpper());
            if (!conFatturazione) item.AnagraficaFatturazione = null;
            // Any username other than md-user fails. Whether billing data is present decides the
            // step at which it fails, and so which message is expected.
            var ricevute = Outbox.Durante(() => new MultiSendSender(accountValido ? "md-user" : "altro", "md-pass").Invia(item));
            Assert.Equal(accountValido, item.Success);
            // A failed account leads to no dispatch request at all.
            Assert.Equal(accountValido ? 1 : 0, ricevute.Count);
            Assert.Equal(accountValido, item.MultiSendCode != null);
            if (errore != null) Assert.Contains(errore, item.ResultMessage);
            else Assert.Null(ricevute[0]["Body"]["auth[su]"]);
        }

        [Fact]
        public void VerificaCap_SegnalaSoloICapItalianiErrati()
        {
            var uow = new UnitOfWork();
            // Wraps a never-committed subject with the given postal code and country in a
            // container. A delivery type can be set per container.
            MdContainerGenerico Container(string cap, string nazione = null, MdDeliveryType? consegna = null)
            {
                var s = new Soggetto(uow) { Denominazione = "Rossi " + cap };
                s.Indirizzo.Cap = cap;
                s.Indirizzo.Nazione = nazione;
                return new MdContainerGenerico { ReportContainer = new GenericReportContainer(new SoggettoDestinatarioReport(s)), ModalitaSpedizione = consegna };
            }
            var valido = Container("10121");
            var errato = Container("1012");
            var estero = Container("75001", "FRANCIA");
            // Only two digits, but with MultiBox delivery the postal code is not checked.
            var multibox = Container("99", consegna: MdDeliveryType.MultiBox);
            var sender = new MultiSendSender("md-user", "md-pass");

            // Only the Italian four-digit code is flagged; the foreign code and the MultiBox
            // container are left alone. Any flag makes the whole check return false.
            Assert.False(sender.VerificaCap(new List<MdContainerGenerico> { valido, errato, estero, multibox }, MdDeliveryType.Prioritaria));
            Assert.Equal(new[] { false, true, false, false }, new[] { valido, errato, estero, multibox }.Select(c => c.CapErrato));
            // Once the faulty code is left out, the check passes.
            Assert.True(sender.VerificaCap(new List<MdContainerGenerico> { valido, estero }, MdDeliveryType.Prioritaria));
        }
    }
}
