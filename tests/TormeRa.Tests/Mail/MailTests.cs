/*
 * Checks MailSender's send paths for a studio configured with a standard, a PEC and an
 * interventions account, plus the address helpers in MailUtils. Sends are captured by
 * Outbox.Durante, which returns the requests received during the call, in order. Each request is
 * indexed by Kind and Body, and the assertions read recipients, sender box and attachments from
 * the Body.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CallApi.Dto;
using DevExpress.Xpo;
using TormeRa.Common.Enums;
using TormeRa.Mail;
using TormeRa.Model.Studi;

namespace TormeRa.Tests.Mail
{
    /// <summary>MailSender through ClassCallAPI against the company API stand-in; MailUtils against the local DNS (tests/servers.sh).</summary>
    public class MailTests
    {
        /// <summary>
        /// Fixed per test instance and passed to every send, together with the installation info.
        /// </summary>
        readonly Guid _idStudio = Guid.NewGuid();
        readonly InstallazioneInfoDto _installazione = new InstallazioneInfoDto("studio_ma1", Guid.NewGuid());

        /// <summary>
        /// The studio is built on a new unit of work that is never committed; only its settings are
        /// read. The optional SMTP username lets a test remove the standard sender box.
        /// </summary>
        static StudioAmministratori Studio(string smtpUsername = "studio@studio.example") => new StudioAmministratori(new UnitOfWork())
        {
            Denominazione = "Studio Bianchi", AbilitaInvioEmail = true, AbilitaInvioEmailPEC = true, AbilitaInvioEmailInterventi = true,
            EmailComunicazioni = "studio@studio.example", SmtpHost = "localhost", SmtpPort = 2525, SmtpUsername = smtpUsername, SmtpPassword = "pw",
            EmailComunicazioniPEC = "studio@pec.studio.example", SmtpPecHost = "localhost",
            EmailInterventi = "interventi@studio.example", SmtpInterventiHost = "localhost", SmtpInterventiUsername = "interventi@studio.example", SmtpInterventiPassword = "pw",
            InviaCopiaComunicazioniEmailAStudio = true, EmailComunicazioniCopia = "archivio@studio.example", ModalitaComunicazioniCopia = ModalitaCopiaComunicazioni.Cc,
        };

        [Fact]
        public void MA1_InviiStandardInterventiPecETest()
        {
            var sender = new MailSender(Studio(), "", false);
            // One recipient has surrounding spaces and one is not an address at all, to exercise
            // cleaning and filtering.
            var msg = new SuiteEmailMessage("Convocazione assemblea", "<p>Assemblea il 12/05</p>", new List<string> { " rossi@studio.example ", "non-valido" }, true);
            msg.Attachments.Add(new SuiteEmailAttachment(Encoding.UTF8.GetBytes("ordine del giorno"), "odg.txt"));

            // CreaStandard keeps only the valid, cleaned recipients
            var mail = sender.CreaStandard(msg).Create();
            Assert.Equal(new[] { "rossi@studio.example" }, mail.To.Select(x => x.Address));
            // The HTML body converts back to plain text without tags.
            Assert.Equal("Assemblea il 12/05", mail.GetTextFromHtml().Trim());

            // Six sends in order: standard, interventions and PEC, then the three matching test
            // sends.
            var ricevute = Outbox.Durante(() =>
            {
                Assert.True(sender.InviaStandard_v1(msg, _idStudio, installazioneInfo: _installazione).Inviata);
                Assert.True(sender.InviaInterventi(new SuiteEmailMessage("Intervento 12", "Sopralluogo fissato", "rossi@studio.example"), _idStudio, _installazione).Inviata);
                Assert.True(sender.InviaPec(new SuiteEmailMessage("Diffida"), _idStudio, "Diffida", new List<string> { "rossi@pec.studio.example" }, _installazione).Inviata);
                Assert.True(sender.TestNormale(_installazione, _idStudio, Guid.NewGuid()).Inviata);
                Assert.True(sender.TestInterventi(_installazione, _idStudio, Guid.NewGuid()).Inviata);
                Assert.True(sender.TestPec(_installazione, _idStudio).Inviata);
            });
            // Each test send uses the same kind as its real counterpart.
            Assert.Equal(new[] { "tradizionale", "interventi", "pec", "tradizionale", "interventi", "pec" }, ricevute.Select(r => (string)r["Kind"]));
            // the address list is cleaned before sending; the sender box is the studio's SMTP account
            Assert.Equal(new[] { "rossi@studio.example" }, ricevute[0]["Body"]["Indirizzi"].Select(x => (string)x));
            Assert.Equal("studio@studio.example", (string)ricevute[0]["Body"]["IndirizzoOperatore"]);
            // Attachments travel inside Message.AllAttachments, with the file name in Nome.
            Assert.Equal("odg.txt", (string)ricevute[0]["Body"]["Message"]["AllAttachments"][0]["Nome"]);
            // Interventions go out from the interventions box, not the main one.
            Assert.Equal("interventi@studio.example", (string)ricevute[1]["Body"]["IndirizzoOperatore"]);
            // The PEC test message is addressed to the studio's own PEC box.
            Assert.Equal("studio@pec.studio.example", (string)ricevute[5]["Body"]["Indirizzi"][0]);
        }

        /// <summary>
        /// With skipAruba false, the fallback relay sends the message. With true, nothing is sent
        /// and the error names the missing sender box.
        /// </summary>
        [Theory]
        [InlineData(false, true, "aruba")]
        [InlineData(true, false, null)]
        public void InviaStandard_SenzaCasellaMittente_RipiegaSuAruba(bool skipAruba, bool inviata, string kind)
        {
            // no SMTP username: the API refuses the traditional send, then the aruba relay takes it unless skipped
            var sender = new MailSender(Studio(smtpUsername: null), "", false);
            RisultatoInvioEmail esito = null;
            var ricevute = Outbox.Durante(() => esito = sender.InviaStandard_v1(
                new SuiteEmailMessage("Avviso", "Rata in scadenza", "rossi@studio.example"), _idStudio, installazioneInfo: _installazione, skipAruba: skipAruba));
            Assert.Equal(inviata, esito.Inviata);
            // SingleOrDefault yields null when nothing reached the outbox, matching the null kind
            // of the second case.
            Assert.Equal(kind, (string)ricevute.SingleOrDefault()?["Kind"]);
            if (!inviata) Assert.Contains(esito.Errori, e => e.Descrizione.Contains("Casella mittente non configurata"));
        }

        [Theory]
        [InlineData("rossi@studio.example", true, true)]
        [InlineData("rossi@altro.example", true, false)]
        [InlineData("rossi@@studio.example", false, false)]
        public void MA2_ControlliIndirizzo(string indirizzo, bool formato, bool mx)
        {
            Assert.Equal(formato, MailUtils.IndirizzoEmailValido(indirizzo));
            Assert.Equal(mx, MailUtils.IndirizzoEmailValidoMx(indirizzo));
            // Cleaning strips the outer whitespace and the space inserted after the third
            // character, giving back the original address.
            Assert.Equal(indirizzo, MailUtils.PulisciIndirizzoEmail(" " + indirizzo.Insert(3, " ") + "\t"));
        }
    }
}
