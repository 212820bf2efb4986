/*
 * Sends support requests and fetches update topics through a Freshdesk service, using a key and
 * base URI that Configure stores in static fields. Configure must run first. Until both the key
 * and the URI are set, ServiceEnabled is false, GetAggiornamenti returns null and InviaRichiesta
 * only shows a notice. InviaRichiesta checks the user's email, gathers ticket data from
 * CompilaTicketDialog and passes it to CreateTicket, which builds the request, the custom fields
 * and an optional attachment. Both network paths switch the process-wide ServicePointManager
 * protocol to TLS 1.2 and put the previous value back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Windows.Forms;
using TormeRa.Common;
using TormeRa.CoreUI.Logging;
using TormeRa.Utils;
using Freshdesk;

namespace TormeRa.Assistenza.FreshdeskIntegration
{
   /// <summary>
   /// The numeric values are cast to int and sent as the ticket's Priority; Description holds the
   /// Italian label.
   /// </summary>
   public enum FreshdeskTicketPriority
   {
      [System.ComponentModel.Description("Bassa")]
      Low = 1,
      [System.ComponentModel.Description("Normale")]
      Medium = 2,
      [System.ComponentModel.Description("Alta")]
      High = 3,
      [System.ComponentModel.Description("Urgente")]
      Urgent = 4
   }


   public static class FreshdeskIntegrationUtils
   {
      public static string[] TipologieSegnalazioni =
      {
         "Assistenza uso del software",
         "Assistenza contabile"
      };

      private static string API_KEY = "";

      private static Uri API_URI = null;

      public static bool ServiceEnabled => SERVICE_ENABLED;
      
      /// <summary>
      /// Only Configure sets this field; ServiceEnabled exposes it read-only.
      /// </summary>
      private static bool SERVICE_ENABLED = false;

      /// <summary>
      /// A blank uri leaves API_URI as it was, so Configure(validUri, "k") followed by
      /// Configure("", "k") keeps the first URI and stays enabled. The key is always overwritten.
      /// Because the key is assigned first, a string that new Uri rejects throws after the key has
      /// changed but before the flag is updated.
      /// </summary>
      public static void Configure(string uri, string apiKey)
      {
         API_KEY = apiKey;

         if (!String.IsNullOrWhiteSpace(uri))
            API_URI = new Uri(uri);

         SERVICE_ENABLED = !String.IsNullOrWhiteSpace(apiKey) && API_URI != null;
      }


      /// <summary>
      /// Returns true when the current user has an email. Otherwise the exception is reported
      /// through LogUI and false is returned, so callers simply stop.
      /// </summary>
      public static bool ConfiguraAmbiente()
      {
         try
         {
            if(String.IsNullOrWhiteSpace(SuiteApp.CurrentUtente.Email))
               throw new ApplicationException("Dati utente incompleti, configurare il proprio indirizzo email (File -> Dati Operatore");

            return true;
         }
         catch (Exception ex)
         {
            LogUI.ReportException(ex, "Configura Assistenza", true, true);
            return false;
         }
      }


      /// <summary>
      /// Returns null when the service is disabled. Otherwise a new FreshdeskService fetches the
      /// topics for path and alternateUrl under TLS 1.2.
      /// </summary>
      public static TopicInfo[] GetAggiornamenti(string path, string alternateUrl)
      {
         if (!SERVICE_ENABLED)
            return null;


         var backupProtocol = ServicePointManager.SecurityProtocol;
         ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12; // force TLS 1.2

         try
         {
            var fd = new FreshdeskService(API_KEY, API_URI);
            return fd.GetTopics(path,alternateUrl);
         }
         finally
         {
            // Restores the previous protocol even when GetTopics throws.
            ServicePointManager.SecurityProtocol = backupProtocol;
         }
      }


      /// <summary>
      /// Returns true without sending when the service is disabled, and true after sending; send
      /// failures reach the caller as exceptions. Custom fields are added only for non-blank
      /// values. At most one attachment is sent, as a read stream opened on the file.
      /// </summary>
      private static bool CreateTicket(FreshdeskTicketPriority priorita, string tipo, string email, string subject,
                                       string body, string studio, string condominio, string gestione, FileInfo allegato)
      {
         if (!SERVICE_ENABLED)
            return true;

         var fd = new FreshdeskService(API_KEY, API_URI);

         var ticketRequest = new CreateTicketInfo()
         {
            Email = email,
            Subject = subject,
            Description = body,
            Priority = (int)priorita,
            Status = 2,
            TicketType = tipo,
         };

         var names = new Dictionary<string, string>();

         if (!String.IsNullOrWhiteSpace(studio))
            names.Add("studio_202547", studio);
         if (!String.IsNullOrWhiteSpace(condominio))
            names.Add("condominio_202547", condominio);
         if (!String.IsNullOrWhiteSpace(gestione))
            names.Add("gestione_202547", gestione);

         Collection<Attachment> attachs = new Collection<Attachment>();

         if (allegato != null)
            attachs.Add(new Attachment()
            {
               Content = File.OpenRead(allegato.FullName),
               FileName = allegato.Name,
            });

         fd.CreateTicketWithAttachment(new CreateTicketRequest { TicketInfo = ticketRequest }, attachs, names);

         return true;
      }


      /// <summary>
      /// The order of steps matters. The service and the user's email are checked before the
      /// dialog, and TLS 1.2 stays in force for both the dialog and the send. The previous protocol
      /// is restored afterwards whether the dialog returns OK or not.
      /// </summary>
      public static void InviaRichiesta(Form form)
      {
         if (!ServiceEnabled)
         {
            Msg.Information("Servizio assistenza non configurato");
            return;
         }

         if (!ConfiguraAmbiente())
            return;

         var backupProtocol = ServicePointManager.SecurityProtocol;
         ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12; // force TLS 1.2

         var dlg = new CompilaTicketDialog();

         if (dlg.ShowDialog() == DialogResult.OK)
         {
            var waitUtils = new WaitUtils(form, "Richiesta di assistenza");

            try
            {
               waitUtils.Open();

               // A null lookup becomes "-", which is not blank, so this path always sends all
               // three custom fields.
               var result = CreateTicket(dlg.Priorita, dlg.TipoSegnalazione,
                                          SuiteApp.CurrentUtente.Email, dlg.Oggetto, dlg.Messaggio,
                                          dlg.Studio == null ? "-" : dlg.Studio.DescrizioneLookup,
                                          dlg.Condominio == null ? "-" : dlg.Condominio.DescrizioneLookup,
                                          dlg.Gestione == null ? "-" : dlg.Gestione.DescrizioneLookup,
                                          dlg.Allegato);

               waitUtils.Close();

               if(result) 
                  Msg.Information("Richiesta inviata correttamente");
            }
            catch (Exception ex)
            {
               // The wait window is closed both on success, before the confirmation message, and
               // here before the error report.
               waitUtils.Close();
               LogUI.ReportException(ex, "Invia Richeista Assistenza", true, true);
            }
         }


         // ristoro
         ServicePointManager.SecurityProtocol = backupProtocol;
      }
   }
}
