/*
 * Builds form-encoded POST requests for a remote postal and messaging API and reads back its JSON
 * replies. Invia turns one Postalizzazione into a single multisend request and writes the outcome
 * back onto that item. The request holds a sendlist entry for each postal, email, PEC, fax or SMS
 * batch, plus one shared files array. If the item carries a billing registry, Invia first calls
 * CreaUtente, which checks with EsisteUtenteCondominio and creates the sub-user only when needed.
 * VerificaCap is an independent call that flags recipients whose postal code the API rejects.
 * Every request uses the credentials and endpoints fixed in the constructor.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using CallApi;
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using TormeRa.ImportExport.Import.Fatture.Multidialogo;
using TormeRa.Utils;
using Ionic.Zip;
using Newtonsoft.Json.Linq;

#endregion

namespace TormeRa.Reporting.Postalizzazione.Multidialogo.MultiSend
{
    public class MultiSendSender
    {
        #region Fields

        /// <summary>
        /// Sent as the "client" field of every multisend request that Invia builds.
        /// </summary>
        private const string API_VERSION = "lorrario-v2.1";
        /// <summary>
        /// Credentials given to the constructor and added to every request as auth[user] and
        /// auth[pass]; the password is always passed through PasswordUtils.UnixMD5 before it is
        /// sent.
        /// </summary>
        private readonly string _username;
        private readonly string _password;
        /// <summary>
        /// Endpoint for the user get/set calls and the postal-code check; API_URL_MULTISEND below
        /// is used only by Invia.
        /// </summary>
        private string API_URL = "";
        private string API_URL_MULTISEND = "";

        #endregion

        public List<string> Messaggi { get; set; } = new List<string>();

        #region Initialisation

        /// <summary>
        /// Only stores the credentials; nothing is contacted here. Each endpoint comes from its app
        /// setting, and the built-in default applies only when the key is missing (null). An empty
        /// setting is kept as it is, because ?? replaces only null.
        /// </summary>
        public MultiSendSender(string username, string password)
        {
            _username = username;
            _password = password;

            API_URL = System.Configuration.ConfigurationManager.AppSettings["MultidialogoApiUrl"] ?? "https://go.multidialogo.it/api/index.php";
            API_URL_MULTISEND = System.Configuration.ConfigurationManager.AppSettings["MultidialogoMultiSendUrl"] ?? "https://go.multidialogo.it/api/index_pref.php";
        }

        #endregion

        #region Methods

        /// <summary>
        /// The three Codifica overloads turn the delivery, colour and page-mode enums into the
        /// strings the request expects, through GetDescrizioneXml. Invia uses them for
        /// delivery_type, print_color and page_mode.
        /// </summary>
        private string Codifica(MdDeliveryType valore)
        {
            return valore.GetDescrizioneXml();
        }


        private string Codifica(MdColorMode valore)
        {
            return valore.GetDescrizioneXml();
        }


        private string Codifica(MdPageMode valore)
        {
            return valore.GetDescrizioneXml();
        }


        /// <summary>
        /// Fills one dictionary with the whole request and sends it once. Batches are added in a
        /// fixed order: postal, then email and PEC, then fax, then SMS. The method never throws: a
        /// file, HTTP, JSON or duplicate-key error lands in the catch, which marks the item as
        /// failed and stores the exception message.
        /// </summary>
        public void Invia(Postalizzazione item)
        {
            try
            {
                // doc_cnt indexes the shared files[] array and sendlistIdx indexes sendlist[].
                // Both only grow and are shared by all channels, so indices stay contiguous and
                // every key is unique. Dictionary.Add would throw on a repeated key.
                var doc_cnt = 0;
                var sendlistIdx = 0;

                // Maps a source file path to the ide of its files[] entry. A document shared by
                // several email, PEC or fax recipients is then base64-encoded and uploaded only
                // once in the request. Postal documents do not use this map, because they travel
                // inside each batch's zip.
                Dictionary<string, string> sended = new Dictionary<string, string>();
                var api_data = new Dictionary<string, string>();
                api_data.Add("action", "multisend");
                api_data.Add("iomode", "json");
                api_data.Add("client", API_VERSION);
                if (!string.IsNullOrWhiteSpace(item.Note))
                    api_data.Add("memo", item.Note);
                api_data.Add("notify_email", item.EmailNotifiche);
                api_data.Add("auth[user]", _username);
                api_data.Add("auth[pass]", PasswordUtils.UnixMD5(_password));
                // When a billing registry is present, the sub-user must exist before sending. A
                // failed creation throws, and the catch below turns that into Success=false, so no
                // multisend request is made. auth[su] is the CodiceFiscale, the same value
                // CreaUtente uses as the new user's username.
                if (item.AnagraficaFatturazione != null)
                {
                    if (!CreaUtente(item.AnagraficaFatturazione))
                    {
                        throw new ApplicationException("Errore creazione utente condominiosu piattaforma multidialogo");
                    }

                    api_data.Add("auth[su]", item.AnagraficaFatturazione.CodiceFiscale);
                }

                // Splits the shipments by runtime type. An element of any other type is silently
                // ignored.
                var invioPosta = item.ELENCO_INVII.Where(i => i is PostalizzazionePosta).Cast<PostalizzazionePosta>().ToList();
                var invioEmail = item.ELENCO_INVII.Where(i => i is PostalizzazioneEmail).Cast<PostalizzazioneEmail>().ToList();
                var invioFax = item.ELENCO_INVII.Where(i => i is PostalizzazioneFax).Cast<PostalizzazioneFax>().ToList();
                var invioSMS = item.ELENCO_INVII.Where(i => i is PostalizzazioneSMS).Cast<PostalizzazioneSMS>().ToList();

                // Each postal shipment groups its InviaPosta recipients by ModalitaConsegna, and
                // every group becomes one sendposta entry with its own zip. Example: three
                // recipients, two with one delivery type and one with MultiBox, give two sendlist
                // entries and two files[] entries.
                if (invioPosta.Any())
                {
                    foreach (var spedizione in invioPosta)
                    {
                        var destinatariPosta = spedizione.DESTINATARI.Where(d => d.InviaPosta).GroupBy(d => d.ModalitaConsegna).Select(dG => dG);
                        foreach (var destinatari in destinatariPosta)
                        {
                            api_data.Add($"sendlist[{sendlistIdx}][action]", "sendposta");
                            api_data.Add($"sendlist[{sendlistIdx}][sender]", item.AnagraficaMittente.GetDenominazione());
                            // ARCHIVE mode points the API at the Param.xml descriptor written into
                            // this batch's zip below.
                            api_data.Add($"sendlist[{sendlistIdx}][posta_options][mode]", "ARCHIVE");
                            api_data.Add($"sendlist[{sendlistIdx}][posta_options][file_descriptor]", "Param.xml");
                            api_data.Add($"sendlist[{sendlistIdx}][posta_options][delivery_type]", Codifica(destinatari.Key));
                            api_data.Add($"sendlist[{sendlistIdx}][posta_options][print_color]", Codifica(spedizione.Colore));
                            api_data.Add($"sendlist[{sendlistIdx}][posta_options][page_mode]", Codifica(spedizione.Stampa));
                            api_data.Add($"sendlist[{sendlistIdx}][posta_options][staple]", spedizione.Pinzatura ? "true" : "false");
                            api_data.Add($"sendlist[{sendlistIdx}][posta_options][global_staple]", spedizione.PinzaturaGlobale ? "true" : "false");
                            api_data.Add($"sendlist[{sendlistIdx}][posta_options][optimizes_postage]", spedizione.OttimizzaAffrancatura ? "true" : "false");
                            api_data.Add($"sendlist[{sendlistIdx}][posta_options][fast_delivery]", spedizione.ServizioAccelera ? "true" : "false");

                            // The MultiBox block is added only for the group whose key is
                            // MultiBox. The group key alone decides this, not the shipment.
                            if (destinatari.Key == MdDeliveryType.MultiBox)
                            {
                                api_data.Add($"sendlist[{sendlistIdx}][posta_options][mb][denom]", spedizione.MBoxDenominazione);
                                api_data.Add($"sendlist[{sendlistIdx}][posta_options][mb][indirizzo]", spedizione.MBoxIndirizzo);
                                api_data.Add($"sendlist[{sendlistIdx}][posta_options][mb][cap]", spedizione.MBoxCap);
                                api_data.Add($"sendlist[{sendlistIdx}][posta_options][mb][citta]", spedizione.MBoxCitta);
                                api_data.Add($"sendlist[{sendlistIdx}][posta_options][mb][prov]", spedizione.MBoxProvincia);
                                api_data.Add($"sendlist[{sendlistIdx}][posta_options][mb][buste]", spedizione.MBoxTipoBusta);
                                api_data.Add($"sendlist[{sendlistIdx}][posta_options][mb][dest_sheet]", spedizione.MBoxFoglioRiepilogativo ? "true" : "false");
                                api_data.Add($"sendlist[{sendlistIdx}][posta_options][mb][subject]", spedizione.MBoxOggettoFoglioRiepilogativo);
                            }

                            // IdLogoBusta 0 means no idlogo field is sent.
                            if (spedizione.IdLogoBusta != 0)
                            {
                                api_data.Add($"sendlist[{sendlistIdx}][posta_options][idlogo]", $"{spedizione.IdLogoBusta}");
                            }

                            api_data.Add($"sendlist[{sendlistIdx}][posta_options][sender][indirizzo]", (item.AnagraficaMittente.Indirizzo.Via + " " + item.AnagraficaMittente.Indirizzo.Civico).SafeTrim());
                            api_data.Add($"sendlist[{sendlistIdx}][posta_options][sender][cap]", item.AnagraficaMittente.Indirizzo.Cap);
                            api_data.Add($"sendlist[{sendlistIdx}][posta_options][sender][citta]", item.AnagraficaMittente.Indirizzo.Comune);
                            api_data.Add($"sendlist[{sendlistIdx}][posta_options][sender][provincia]", item.AnagraficaMittente.Indirizzo.Pr);
                            // An empty or null sender country is sent as "ITALIA"; recipients
                            // below get the same fallback.
                            api_data.Add($"sendlist[{sendlistIdx}][posta_options][sender][nazione]", StringUtils.FirstNotNullNotEmpty(item.AnagraficaMittente.Indirizzo.Nazione, "ITALIA"));

                            //creiamo la map files
                            var guid = Guid.NewGuid();
                            // The batch guid names the staging folder, the zip file and the
                            // files[] ide referenced by this sendlist entry. Every group therefore
                            // gets a fresh folder under the user temp area.
                            var zipPathUtente = Path.Combine(FileUtils.UserTempFolder, "MULTIDIALOGO", guid.ToString());
                            FileUtils.CreaDirectory(zipPathUtente);
                            // Maps each source path to its copied name inside this batch. A file
                            // shared by several recipients of the group is copied once. The map is
                            // local to the group, so a file used by two groups is copied into each
                            // zip.
                            var map = new Dictionary<string, string>();
                            var document = new XDocument();
                            var mainNode = new XElement("MainNode");
                            var destinatariXml = new XElement("Destinatari");
                            mainNode.Add(destinatariXml);
                            document.Add(mainNode);
                            // Each recipient becomes a Destinatario element with its address, a
                            // Documenti list naming the copied files, and a Customs list of
                            // key/value pairs marked hidden.
                            foreach (var destinatario in destinatari)
                            {
                                var singoloDestinatarioXml = new XElement("Destinatario",
                                    new XElement("denominazione", destinatario.GetDenominazione()),
                                    new XElement("denominazione_extra", destinatario.Presso), new XElement("indirizzo", (destinatario.Indirizzo.Via + " " + destinatario.Indirizzo.Civico).SafeTrim()),
                                    new XElement("cap", destinatario.Indirizzo.Cap), new XElement("localita", destinatario.Indirizzo.Localita), new XElement("comune", destinatario.Indirizzo.Comune),
                                    new XElement("provincia", destinatario.Indirizzo.Pr), new XElement("nazione", StringUtils.FirstNotNullNotEmpty(destinatario.Indirizzo.Nazione, "ITALIA")));
                                destinatariXml.Add(singoloDestinatarioXml);

                                var docsXml = new XElement("Documenti");
                                singoloDestinatarioXml.Add(docsXml);
                                foreach (var documento in destinatario.DOCUMENTI)
                                {
                                    string nomefile = string.Empty;
                                    if (!map.ContainsKey(documento.PercorsoFile))
                                    {
                                        // The copy gets a random name that always ends in .pdf,
                                        // whatever the source extension, so only this name appears
                                        // in Param.xml.
                                        nomefile = $"{Guid.NewGuid()}.pdf";
                                        File.Copy(documento.PercorsoFile, Path.Combine(zipPathUtente, nomefile));
                                        map.Add(documento.PercorsoFile, nomefile);
                                    }
                                    else
                                    {
                                        nomefile = map[documento.PercorsoFile];
                                    }

                                    var docXml = new XElement("Documento", new XElement("nome", nomefile));
                                    docsXml.Add(docXml);
                                }

                                var refsXml = new XElement("Customs");
                                singoloDestinatarioXml.Add(refsXml);
                                foreach (var riferimento in destinatario.CODICI_POSTALIZZAZIONE)
                                {
                                    var refXml = new XElement("custom");
                                    refXml.Add(new XElement("nome", riferimento.Chiave), new XElement("valore", riferimento.Valore), new XElement("hidden", "true"));
                                    refsXml.Add(refXml);
                                }
                            }

                            // Param.xml is written indented and without an XML declaration, after
                            // all recipients have been added.
                            var settings = new XmlWriterSettings();
                            settings.Indent = true;
                            settings.OmitXmlDeclaration = true;
                            using (XmlWriter writer = XmlWriter.Create(Path.Combine(zipPathUtente, "Param.xml"), settings))
                            {
                                document.Save(writer);
                            }

                            // The zip sits in the parent MULTIDIALOGO folder, next to the staging
                            // folder, and is named after the same guid.
                            string tempFolder = Path.Combine(FileUtils.UserTempFolder, "MULTIDIALOGO");
                            string zipFileName = $"{guid}.zip";
                            string zipPath = Path.Combine(tempFolder, zipFileName);
                            // Packs the staging folder contents: Param.xml and the copied PDFs.
                            using (ZipFile zip = new ZipFile(zipPath))
                            {
                                zip.AddDirectory(zipPathUtente);
                                zip.Save();
                            }

                            // The whole zip is read into memory and sent as base64 inside the form
                            // body, with its size and the batch guid as ide; delta is the literal
                            // string "null".
                            api_data.Add($"files[{doc_cnt}][name]", zipFileName);
                            api_data.Add($"files[{doc_cnt}][size]", $"{FileUtils.GetFilesize(zipPath)}");
                            api_data.Add($"files[{doc_cnt}][data]", Convert.ToBase64String(File.ReadAllBytes(zipPath)));
                            api_data.Add($"files[{doc_cnt}][delta]", "null");
                            api_data.Add($"files[{doc_cnt}][ide]", $"{guid}");
                            doc_cnt++;

                            // A postal entry always references exactly one file, its own zip, at
                            // files[0].
                            api_data.Add($"sendlist[{sendlistIdx}][files][0][ide]", $"{guid}");

                            sendlistIdx++;
                        }
                    }
                }

                //EMAIL
                var invioEmailData = invioEmail.ToList();
                // Email and PEC run per shipment. Only recipients with the channel flag set and at
                // least one address count; a shipment with none adds no entry and leaves
                // sendlistIdx unchanged.
                if (invioEmailData.Any())
                {
                    foreach (var spedizione in invioEmailData)
                    {
                        //se ci sono invii email
                        var destinatariEmail = spedizione.DESTINATARI.Where(d => d.InviaEmail && d.IndirizziEmail.Any()).ToList();
                        if (destinatariEmail.Any())
                        {
                            api_data.Add($"sendlist[{sendlistIdx}][action]", "sendemail");
                            api_data.Add($"sendlist[{sendlistIdx}][mail_options][from]", spedizione.EmailFrom);
                            api_data.Add($"sendlist[{sendlistIdx}][mail_options][subject]", spedizione.EmailOggetto);
                            api_data.Add($"sendlist[{sendlistIdx}][mail_options][body]", spedizione.EmailCorpo);

                            // destIdx counts addresses, not recipients. Example: a recipient with
                            // two addresses and one document gives dest[0] and dest[1], both with
                            // that recipient's customs and a link to the same ide. The file is
                            // uploaded once.
                            var destIdx = 0;
                            foreach (var dest in destinatariEmail)
                            {
                                foreach (var email in dest.IndirizziEmail)
                                {
                                    api_data.Add($"sendlist[{sendlistIdx}][dest][{destIdx}][email]", email);

                                    // The nome key uses refIdx before the increment inside the
                                    // valore key, so each pair shares an index. Example:
                                    // references A and B give custom[0][nome], custom[0][valore],
                                    // custom[1][nome], custom[1][valore].
                                    int refIdx = 0;
                                    foreach (var riferimento in dest.CODICI_POSTALIZZAZIONE)
                                    {
                                        api_data.Add($"sendlist[{sendlistIdx}][dest][{destIdx}][custom][{refIdx}][nome]", riferimento.Chiave);
                                        api_data.Add($"sendlist[{sendlistIdx}][dest][{destIdx}][custom][{refIdx++}][valore]", riferimento.Valore);
                                    }

                                    int docIdx = 0;
                                    foreach (var doc in dest.DOCUMENTI)
                                    {
                                        // Uploads the file only the first time its path is seen
                                        // anywhere in this request; later recipients, including
                                        // PEC and fax ones, reuse the stored ide.
                                        if (!sended.ContainsKey(doc.PercorsoFile))
                                        {
                                            var guid = Guid.NewGuid();
                                            api_data.Add($"files[{doc_cnt}][name]", doc.NomeFile);
                                            api_data.Add($"files[{doc_cnt}][size]", $"{FileUtils.GetFilesize(doc.PercorsoFile)}");
                                            api_data.Add($"files[{doc_cnt}][data]", Convert.ToBase64String(File.ReadAllBytes(doc.PercorsoFile)));
                                            api_data.Add($"files[{doc_cnt}][delta]", "null");
                                            api_data.Add($"files[{doc_cnt}][ide]", $"{guid}");
                                            doc_cnt++;
                                            sended.Add(doc.PercorsoFile, $"{guid}");
                                        }

                                        // docIdx restarts at 0 for each address, so files[] under
                                        // every dest starts from zero.
                                        api_data.Add($"sendlist[{sendlistIdx}][dest][{destIdx}][files][{docIdx++}][ide]", sended[doc.PercorsoFile]);
                                    }

                                    destIdx++;
                                }
                            }

                            sendlistIdx++;
                        }

                        //EMAIL PEC
                        var destinatariEmailPec = spedizione.DESTINATARI.Where(d => d.InviaPec && d.IndirizziPec.Any()).ToList();
                        // PEC is a separate sendemail entry from the same shipment. It uses
                        // PecFrom as sender, reuses the email subject and body, and sets use_pec.
                        if (destinatariEmailPec.Any())
                        {
                            api_data.Add($"sendlist[{sendlistIdx}][action]", "sendemail");
                            api_data.Add($"sendlist[{sendlistIdx}][mail_options][from]", spedizione.PecFrom);
                            api_data.Add($"sendlist[{sendlistIdx}][mail_options][subject]", spedizione.EmailOggetto);
                            api_data.Add($"sendlist[{sendlistIdx}][mail_options][body]", spedizione.EmailCorpo);
                            api_data.Add($"sendlist[{sendlistIdx}][mail_options][use_pec]", "true");

                            var destIdx = 0;
                            foreach (var dest in destinatariEmailPec)
                            {
                                // use_pec_master applies to the whole entry and is set as soon as
                                // any recipient asks for it. The key check stops a second
                                // recipient from adding the same key, which would make Add throw.
                                if (dest.InviaPecMaster)
                                {
                                    if (api_data.Where(s => s.Key == $"sendlist[{sendlistIdx}][mail_options][use_pec_master]").Count() == 0)
                                    {
                                        api_data.Add($"sendlist[{sendlistIdx}][mail_options][use_pec_master]", "true");
                                    }
                                }

                                foreach (var email in dest.IndirizziPec)
                                {
                                    api_data.Add($"sendlist[{sendlistIdx}][dest][{destIdx}][email]", email);

                                    int refIdx = 0;
                                    foreach (var riferimento in dest.CODICI_POSTALIZZAZIONE)
                                    {
                                        api_data.Add($"sendlist[{sendlistIdx}][dest][{destIdx}][custom][{refIdx}][nome]", riferimento.Chiave);
                                        api_data.Add($"sendlist[{sendlistIdx}][dest][{destIdx}][custom][{refIdx++}][valore]", riferimento.Valore);
                                    }

                                    int docIdx = 0;
                                    foreach (var doc in dest.DOCUMENTI)
                                    {
                                        if (!sended.ContainsKey(doc.PercorsoFile))
                                        {
                                            var guid = Guid.NewGuid();
                                            api_data.Add($"files[{doc_cnt}][name]", doc.NomeFile);
                                            api_data.Add($"files[{doc_cnt}][size]", $"{FileUtils.GetFilesize(doc.PercorsoFile)}");
                                            api_data.Add($"files[{doc_cnt}][data]", Convert.ToBase64String(File.ReadAllBytes(doc.PercorsoFile)));
                                            api_data.Add($"files[{doc_cnt}][delta]", "null");
                                            api_data.Add($"files[{doc_cnt}][ide]", $"{guid}");
                                            doc_cnt++;
                                            sended.Add(doc.PercorsoFile, $"{guid}");
                                        }

                                        api_data.Add($"sendlist[{sendlistIdx}][dest][{destIdx}][files][{docIdx++}][ide]", sended[doc.PercorsoFile]);
                                    }

                                    destIdx++;
                                }
                            }

                            sendlistIdx++;
                        }
                    }
                }

                // FAX
                var invioFaxData = invioFax.ToList();
                // Fax entries send the sender's denomination. Each fax number is its own dest,
                // with the recipient's customs and documents, and uploads are deduplicated through
                // sended.
                if (invioFaxData.Any())
                {
                    foreach (var spedizione in invioFaxData)
                    {
                        var destinatariFax = spedizione.DESTINATARI.Where(d => d.InviaFax && d.NumeriFax.Any()).ToList();
                        if (destinatariFax.Any())
                        {
                            api_data.Add($"sendlist[{sendlistIdx}][action]", "sendfax");
                            api_data.Add($"sendlist[{sendlistIdx}][sender]", item.AnagraficaMittente.GetDenominazione());

                            var destIdx = 0;
                            foreach (var destinatario in destinatariFax)
                            {
                                foreach (var fax in destinatario.NumeriFax)
                                {
                                    api_data.Add($"sendlist[{sendlistIdx}][dest][{destIdx}][fax]", fax);

                                    int refIdx = 0;
                                    foreach (var riferimento in destinatario.CODICI_POSTALIZZAZIONE)
                                    {
                                        api_data.Add($"sendlist[{sendlistIdx}][dest][{destIdx}][custom][{refIdx}][nome]", riferimento.Chiave);
                                        api_data.Add($"sendlist[{sendlistIdx}][dest][{destIdx}][custom][{refIdx++}][valore]", riferimento.Valore);
                                    }

                                    int docIdx = 0;
                                    foreach (var doc in destinatario.DOCUMENTI)
                                    {
                                        if (!sended.ContainsKey(doc.PercorsoFile))
                                        {
                                            var guid = Guid.NewGuid();
                                            api_data.Add($"files[{doc_cnt}][name]", doc.NomeFile);
                                            api_data.Add($"files[{doc_cnt}][size]", $"{FileUtils.GetFilesize(doc.PercorsoFile)}");
                                            api_data.Add($"files[{doc_cnt}][data]", Convert.ToBase64String(File.ReadAllBytes(doc.PercorsoFile)));
                                            api_data.Add($"files[{doc_cnt}][delta]", "null");
                                            api_data.Add($"files[{doc_cnt}][ide]", $"{guid}");
                                            doc_cnt++;
                                            sended.Add(doc.PercorsoFile, $"{guid}");
                                        }

                                        api_data.Add($"sendlist[{sendlistIdx}][dest][{destIdx}][files][{docIdx++}][ide]", sended[doc.PercorsoFile]);
                                    }

                                    destIdx++;
                                }
                            }

                            sendlistIdx++;
                        }
                    }
                }

                // SMS
                var invioSMSData = invioSMS.ToList();
                // SMS entries carry only sender, message and numbers: no documents and no custom
                // references. destIdx counts every number across all recipients of the shipment.
                if (invioSMSData.Any())
                {
                    foreach (var spedizione in invioSMSData)
                    {
                        var destinatariSMS = spedizione.DESTINATARI.Where(d => d.InviaSMS && d.NumeriSMS.Any()).ToList();
                        if (destinatariSMS.Any())
                        {
                            var destIdx = 0;

                            api_data.Add($"sendlist[{sendlistIdx}][action]", "sendsms");
                            api_data.Add($"sendlist[{sendlistIdx}][sender]", spedizione.SMSFrom);
                            api_data.Add($"sendlist[{sendlistIdx}][msg]", spedizione.SMSCorpo);
                            foreach (var destinatario in destinatariSMS)
                            {
                                foreach (var numero in destinatario.NumeriSMS)
                                {
                                    // Numbers are sent through ToString, so NumeriSMS need not
                                    // hold strings.
                                    api_data.Add($"sendlist[{sendlistIdx}][dest][{destIdx}][cellulare]", numero.ToString());
                                    destIdx++;
                                }
                            }

                            sendlistIdx++;
                        }
                    }
                }
                // The whole request goes to the multisend endpoint in one POST; nothing is sent
                // before this point.
                var request2 = (HttpWebRequest)WebRequest.Create(API_URL_MULTISEND);
                request2.KeepAlive = false;
                request2.ProtocolVersion = HttpVersion.Version11;
                request2.Method = "POST";
                // build a string that contains all the POST parameters
                var api_data_template = api_data.Select(k => $"{k.Key}={WebUtility.UrlEncode(k.Value)}").Aggregate((cur, next) => $"{cur}&{next}");
                // UTF-8 is used here; after UrlEncode the body is plain ASCII anyway.
                var ByteArrayPostdata = Encoding.UTF8.GetBytes(api_data_template);

                // now some options for our request
                request2.ContentType = "application/x-www-form-urlencoded";
                // this is important - make sure you specify type this way
                request2.ContentLength = ByteArrayPostdata.Length;
                // again, important - specify length in bytes
                var requestStream = request2.GetRequestStream();
                // The body must be written completely and the stream closed before GetResponse is
                // called.
                requestStream.Write(ByteArrayPostdata, 0, ByteArrayPostdata.Length);
                requestStream.Close();
                // collects the raw response
                var response2 = (HttpWebResponse)request2.GetResponse();
                // decode the raw responce into a toke
                using var reader = new StreamReader(response2.GetResponseStream());
                var str = reader.ReadToEnd();

                // The reply is parsed as JSON; a non-JSON body throws and is reported through the
                // catch.
                MdMultiSendResponse replyObj = JToken.Parse(str).ToObject<MdMultiSendResponse>();

                // Success is true only when status equals OK in any letter case. ResultMessage
                // keeps the raw reply body even when status is not OK, so the API's own message
                // stays available.
                item.MultiSendCode = replyObj.multisendcode;
                item.Success = (replyObj.status.SafeUpper() == "OK");
                item.ResultMessage = str;
            }
            catch (Exception e)
            {
                // On any exception the item is marked failed, with the exception text and no
                // multisend code.
                item.Success = false;
                item.ResultMessage = e.Message;
                item.MultiSendCode = null;
            }
        }

        /// <summary>
        /// Returns true at once if the sub-user already exists. Otherwise it sends a "set" request
        /// for a USER whose username and both password fields are the CodiceFiscale, with billing
        /// data and the feature flags below. It returns true only for an OK status; HTTP or parse
        /// exceptions reach the caller, and Invia catches them.
        /// </summary>
        private bool CreaUtente(PostalizzazioneAnagrafica anagrafica)
        {
            if (EsisteUtenteCondominio(anagrafica))
            {
                return true;
            }

            var data = new Dictionary<string, string>();
            data.Add("action", "set");
            data.Add("iomode", "json");

            data.Add("auth[user]", _username);
            data.Add("auth[pass]", PasswordUtils.UnixMD5(_password));

            data.Add("dest[0][objtype]", "USER");
            data.Add("dest[0][id]", "");
            data.Add("dest[0][nome]", anagrafica.Nome);
            data.Add("dest[0][cognome]", anagrafica.Cognome);
            data.Add("dest[0][username]", anagrafica.CodiceFiscale);
            data.Add("dest[0][password]", anagrafica.CodiceFiscale);
            data.Add("dest[0][password2]", anagrafica.CodiceFiscale);
            data.Add("dest[0][fatt][ragionesociale]", anagrafica.RagioneSociale);
            data.Add("dest[0][fatt][indirizzo]", (anagrafica.Indirizzo.Via + " " + anagrafica.Indirizzo.Civico).SafeTrim());
            data.Add("dest[0][fatt][cap]", anagrafica.Indirizzo.Cap);
            data.Add("dest[0][fatt][comune]", anagrafica.Indirizzo.Comune);
            data.Add("dest[0][fatt][provincia]", anagrafica.Indirizzo.Pr);
            data.Add("dest[0][fatt][cf]", anagrafica.CodiceFiscale);
            // IBAN is sent only when it is not blank.
            if (!string.IsNullOrWhiteSpace(anagrafica.Iban))
            {
                data.Add("dest[0][fatt][iban]", anagrafica.Iban);
            }

            data.Add("dest[0][config][archivio_doc_attaz]", "1"); //puo' INVIARE via MultiDialogo ad altri utenti
            data.Add("dest[0][config][rubrica_attaz]", "1");
            data.Add("dest[0][config][agenda_attaz]", "1");
            data.Add("dest[0][config][newsletter_attaz]", "1");
            data.Add("dest[0][config][smsout]", "1"); //puo' INVIARE SMS
            data.Add("dest[0][config][faxout]", "1"); //puo' INVIARE FAX
            data.Add("dest[0][config][lettere]", "1"); //puo' INVIARE POSTA 

            var request2 = (HttpWebRequest)WebRequest.Create(API_URL);
            request2.KeepAlive = false;
            request2.ProtocolVersion = HttpVersion.Version11;
            request2.Method = "POST";
            // build a string that contains all the POST parameters
            string PostData = data.Select(k => $"{k.Key}={WebUtility.UrlEncode(k.Value)}").Aggregate((cur, next) => $"{cur}&{next}");
            // encoding the data we want to send using specific encoding for ascii chars
            byte[] ByteArrayPostdata = Encoding.ASCII.GetBytes(PostData);
            // now some options for our request
            request2.ContentType = "application/x-www-form-urlencoded";
            // this is important - make sure you specify type this way
            request2.ContentLength = ByteArrayPostdata.Length;
            // again, important - specify length in bytes
            var requestStream = request2.GetRequestStream();
            requestStream.Write(ByteArrayPostdata, 0, ByteArrayPostdata.Length);
            requestStream.Close();
            // collects the raw response
            var response2 = (HttpWebResponse)request2.GetResponse();
            // decode the raw responce into a toke
            using var reader = new StreamReader(response2.GetResponseStream());
            var str = reader.ReadToEnd();
            MdResponse replyObj = JToken.Parse(str).ToObject<MdResponse>();
            // Any status other than OK, in any case, counts as failure.
            return replyObj.status.SafeUpper() == "OK";
        }


        /// <summary>
        /// Sends a "get" for the USER object "self" while acting as the sub-user (auth[su] =
        /// CodiceFiscale). An OK status is taken to mean the sub-user exists, and any other status
        /// means it does not. Being public, callers can use it on its own before sending.
        /// </summary>
        public bool EsisteUtenteCondominio(PostalizzazioneAnagrafica anagrafica)
        {
            var data = new Dictionary<string, string>();
            data.Add("action", "get");
            data.Add("iomode", "json");
            data.Add("auth[user]", _username);
            data.Add("auth[pass]", PasswordUtils.UnixMD5(_password));
            data.Add("auth[su]", anagrafica.CodiceFiscale);

            data.Add("dest[0][objtype]", "USER");
            data.Add("dest[0][unique]", "self");

            // Also asks for the user configuration, though only status is read from the reply.
            data.Add("get_options[user_config]", "1");


            var request2 = (HttpWebRequest)WebRequest.Create(API_URL);
            request2.KeepAlive = false;
            request2.ProtocolVersion = HttpVersion.Version11;
            request2.Method = "POST";
            // build a string that contains all the POST parameters
            string PostData = data.Select(k => $"{k.Key}={k.Value}").Aggregate((cur, next) => $"{cur}&{next}");
            // encoding the data we want to send using specific encoding for ascii chars
            byte[] ByteArrayPostdata = Encoding.ASCII.GetBytes(PostData);
            // now some options for our request
            request2.ContentType = "application/x-www-form-urlencoded";
            // this is important - make sure you specify type this way
            request2.ContentLength = ByteArrayPostdata.Length;
            // again, important - specify length in bytes
            var requestStream = request2.GetRequestStream();
            requestStream.Write(ByteArrayPostdata, 0, ByteArrayPostdata.Length);
            requestStream.Close();
            // collects the raw response
            var response2 = (HttpWebResponse)request2.GetResponse();
            // decode the raw responce into a toke
            using var reader = new StreamReader(response2.GetResponseStream());
            var str = reader.ReadToEnd();
            // Only status is checked; the rest of the reply is ignored.
            MdResponse replyObj = JToken.Parse(str).ToObject<MdResponse>();
            return replyObj.status.SafeUpper() == "OK";
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Blank input and "ITALIA" in any letter case become "IT"; anything else is returned
        /// unchanged. Example: "Italia" gives "IT", "FRANCIA" stays "FRANCIA", and "IT" stays "IT".
        /// </summary>
        private string NormalizzaNazione(string nazione)
        {
            if (string.IsNullOrWhiteSpace(nazione))
            {
                return "IT";
            }

            if (nazione.SafeUpper().Equals("ITALIA", StringComparison.InvariantCultureIgnoreCase))
            {
                return "IT";
            }

            return nazione;
        }

        #endregion
    /// <summary>
    /// Asks the API to check the postal codes of recipients whose effective delivery type is not
    /// MultiBox and whose normalized country is IT. The effective type is the recipient's
    /// ModalitaSpedizione, or globalType when that is null. Every error entry flags the matching
    /// container as CapErrato. The method returns true only when the API reports no errors, and it
    /// never clears a flag already set.
    /// </summary>
    public bool VerificaCap(List<MdContainerGenerico> destinatariPosta, MdDeliveryType globalType)
    {

        var api_data = new Dictionary<string, string>();
        api_data.Add("action", "check_cap");
        api_data.Add("iomode", "json");

        api_data.Add("auth[user]", _username);
        api_data.Add("auth[pass]", PasswordUtils.UnixMD5(_password));
        // index counts only the included recipients, so check_cap_options indices stay contiguous.
        // Example: three recipients where the second is MultiBox give indices 0 and 1.
        var index = 0;

        foreach (var destinatario in destinatariPosta)
        {
            if ((destinatario.ModalitaSpedizione ?? globalType) != MdDeliveryType.MultiBox)
            {

                var nazione = NormalizzaNazione(destinatario.ReportContainer.DestinatarioReport.IndirizzoPerCorrispondenza.Nazione);
                if (nazione == "IT")
                {
                    // The container's UniqueId is sent as custom_id, so error entries can be
                    // matched back to containers below.
                    api_data.Add($"check_cap_options[{index}][custom_id]", $"{destinatario.UniqueId}");
                    api_data.Add($"check_cap_options[{index}][cap]", destinatario.ReportContainer.DestinatarioReport.IndirizzoPerCorrispondenza.Cap ?? "");
                    api_data.Add($"check_cap_options[{index}][affrancatura]", (destinatario.ModalitaSpedizione ?? globalType).GetDescrizioneXml() ?? "");
                    // The vector is fixed for every entry.
                    api_data.Add($"check_cap_options[{index}][vector]", "PT");
                    // Only "IT" recipients get this far, so nazione is always "IT" here.
                    api_data.Add($"check_cap_options[{index}][nazione]", nazione ?? "");
                    index++;
                }
            }
        }

        // When no recipient needs checking, the API is not called and the check passes.
        if (index == 0)
            return true;

        var request = (HttpWebRequest)WebRequest.Create(API_URL);
        request.KeepAlive = false;
        request.ProtocolVersion = HttpVersion.Version11;
        request.Method = "POST";
        // build a string that contains all the POST parameters
        string PostData = api_data.Select(k => $"{k.Key}={k.Value}").Aggregate((cur, next) => $"{cur}&{next}");
        // encoding the data we want to send using specific encoding for ascii chars
        byte[] ByteArrayPostdata = Encoding.ASCII.GetBytes(PostData);
        // now some options for our request
        request.ContentType = "application/x-www-form-urlencoded";
        // this is important - make sure you specify type this way
        request.ContentLength = ByteArrayPostdata.Length;
        // again, important - specify length in bytes
        var requestStream = request.GetRequestStream();
        requestStream.Write(ByteArrayPostdata, 0, ByteArrayPostdata.Length);
        requestStream.Close();
        // collects the raw response
        var response2 = (HttpWebResponse)request.GetResponse();
        // decode the raw responce into a toke
        using var reader = new StreamReader(response2.GetResponseStream());
        var str = reader.ReadToEnd();
        // Errors come back as an array of entries, each carrying the custom_id sent above.
        var replyObj = JToken.Parse(str).ToObject<MdCapResponse>();
        if (replyObj.errors != null && replyObj.errors.Length > 0)
        {
            foreach (var capErrato in replyObj.errors)
            {

                // custom_id is parsed back into a Guid; a value that is not a valid Guid throws,
                // and there is no catch here, so the exception reaches the caller. An id that
                // matches no container is skipped.
                var g = new Guid(capErrato.custom_id);
                var container = destinatariPosta.FirstOrDefault(x => x.UniqueId == g);
                if (container != null)
                    container.CapErrato = true;
            }
        }

        // Uses the same condition as the loop above: an empty or missing errors array means every
        // checked code was accepted.
        return replyObj.errors == null || replyObj.errors.Length == 0;
    }

    }
}
