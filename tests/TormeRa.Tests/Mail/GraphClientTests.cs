/*
 * Walks one freshly named mailbox through GraphClient operations in sequence: folders, sending
 * with an attachment, reading and flagging, moving, replying and forwarding, change subscriptions
 * and folder deletion. Each step relies on the state left by the previous one, so the calls cannot
 * be reordered freely. A new random mailbox per run keeps messages from earlier runs out of the
 * single-message assertions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TormeRa.Mail.Graph;
using TormeRa.Mail.Graph.Models;

namespace TormeRa.Tests.Mail
{
    /// <summary>GraphClient (MSAL client credentials + Graph SDK) against the Graph stand-in on https://localhost:5443 (tests/servers.sh).</summary>
    public class GraphClientTests
    {
        /// <summary>
        /// The sender address equals the mailbox being read, so a message sent to the same address
        /// lands in this client's own inbox.
        /// </summary>
        static GraphClient Client(string casella) => new GraphClient(new GraphCredentials
        {
            Username = casella, TenantId = "tenant-studio", ClientId = "graph-client", ClientSecret = "graph-secret",
            AddressFrom = casella, NameFrom = "Studio Bianchi",
        });

        /// <summary>
        /// The body is HTML wrapping the subject; empty Cc and Bcc lists are passed rather than
        /// null.
        /// </summary>
        static ClientMessage Messaggio(string oggetto, string a, params ClientAttachment[] allegati) => new ClientMessage
        {
            Subject = oggetto, BodyText = "<p>" + oggetto + " in allegato</p>", BodyContentType = BodyType.Html,
            To = new List<ClientMailbox> { new ClientMailbox { Email = a } }, Cc = new List<ClientMailbox>(), Bcc = new List<ClientMailbox>(),
            Attachments = allegati.ToList(),
        };

        [Fact]
        public void MA3_CartelleMessaggiAllegatiSottoscrizioniInvii()
        {
            // Eight hex characters of a new Guid make the mailbox name unique per run.
            var casella = "studio-" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@studio.example";
            var graph = Client(casella);

            var inbox = graph.GetFolders().Single(f => f.FolderType == FolderType.INBOX);
            var cartella = graph.CreateFolder("Condominio Aurora");
            // CreateFolder returns a pair of folder id and path; a child folder is created from
            // its parent's id and path.
            var fatture = graph.CreateFolder("Fatture", cartella.Key, cartella.Value);
            // Renaming returns the new full path, parent included.
            Assert.Equal("Condominio Aurora/Fatture 2024", graph.RenameFolder(fatture.Key, "Fatture 2024", cartella.Key, cartella.Value).Value);
            // With true, the nested folder is listed too; user-created folders have FolderType
            // NONE.
            Assert.Contains(graph.GetFolders(true), f => f.FullPath == "Condominio Aurora/Fatture 2024" && f.FolderType == FolderType.NONE);

            var pdf = Encoding.UTF8.GetBytes("%PDF preventivo");
            Assert.True(graph.SendMessage(Messaggio("Preventivo", casella,
                new ClientAttachment { FileName = "preventivo.pdf", ContentType = "application/pdf", Content = pdf }), TipoMailDaInviare.NuovoMessaggio));
            var ricevuto = graph.GetFolderMessages(inbox.Identifier, getAttachmentsContent: true).Single();
            Assert.Equal("Preventivo", ricevuto.Subject);
            // Listing a folder does not mark the message as read.
            Assert.False(ricevuto.Seen);
            Assert.Equal(pdf, ricevuto.Attachments.Single().Content);

            // Fetching the message by id marks it as read and returns the body as text without the
            // HTML tags.
            var letto = graph.GetMessageByFolderAndMessageId(inbox.Identifier, ricevuto.MessageId);
            Assert.Equal("Preventivo in allegato", letto.BodyText);
            Assert.Equal(pdf, letto.Attachments.Single().Content);
            Assert.True(graph.GetFolderMessages(inbox.Identifier).Single().Seen);
            // After this call the message is reported as unread; setting MessageFlags.Seen marks
            // it read again.
            graph.SetMessagesFolderToRead(inbox.Identifier, new List<string> { ricevuto.MessageId });
            Assert.False(graph.GetFolderMessages(inbox.Identifier).Single().Seen);
            graph.SetMessagesFolderFlag(inbox.Identifier, new List<string> { ricevuto.MessageId }, MessageFlags.Seen);
            Assert.True(graph.GetFolderMessages(inbox.Identifier).Single().Seen);

            // The move returns pairs whose value is the message's id in the destination folder.
            // That id is used from here on instead of the inbox id.
            var spostato = graph.MoveMessagesToDestinationFolder(cartella.Key, inbox.Identifier, new List<string> { ricevuto.MessageId }).Single();
            Assert.Empty(graph.GetFolderMessages(inbox.Identifier));
            Assert.Equal(spostato.Value, graph.GetFolderMessages(cartella.Key).Single().MessageId);

            var fornitore = "fornitore-" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@studio.example";
            // The reply goes back to the same mailbox with the RE: prefix; the forward reaches the
            // second mailbox with FW:.
            graph.SendMessage(Messaggio("Grazie", casella), TipoMailDaInviare.Rispondi, spostato.Value);
            graph.SendMessage(Messaggio("Inoltro", fornitore), TipoMailDaInviare.Inoltra, spostato.Value);
            Assert.Contains(graph.GetFolderMessages(inbox.Identifier), m => m.Subject == "RE: Preventivo" && m.BodyText.Contains("Grazie in allegato"));
            var inoltrato = Client(fornitore).GetFolderMessages(Client(fornitore).GetFolders().Single(f => f.FolderType == FolderType.INBOX).Identifier).Single();
            Assert.Equal("FW: Preventivo", inoltrato.Subject);

            // Subscribing returns an expiry of tomorrow. A second subscription on the same folder
            // throws until the first one is removed.
            Assert.Equal(DateTime.Today.AddDays(1), graph.SubscribeToFolderChanges(inbox.Identifier, "https://127.0.0.1/notifiche"));
            Assert.Throws<Exception>(() => graph.SubscribeToFolderChanges(inbox.Identifier, "https://127.0.0.1/notifiche"));
            Assert.True(graph.UnubscribeToFolderChanges(inbox.Identifier));
            graph.SubscribeToFolderChanges(inbox.Identifier, "https://127.0.0.1/notifiche");
            graph.UnubscribeToFolderChanges(inbox.Identifier);

            // DeleteFolder reports success as true, and the parent folder is then gone from the
            // full listing.
            Assert.True(graph.DeleteFolder(cartella.Key));
            Assert.DoesNotContain(graph.GetFolders(true), f => f.DisplayName == "Condominio Aurora");
        }
    }
}
