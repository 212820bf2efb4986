/*
 * Wraps Microsoft Graph mail operations for one mailbox behind synchronous methods that return the
 * program's own ClientMessage, ClientFolder and ClientAttachment models. Each public call goes
 * through UseClientByUser or UseClient, which build a fresh app-only confidential client from the
 * stored credentials, attach a bearer token to every outgoing request, and run a callback against
 * either the configured user or the service root. Async Graph calls are blocked on with Result or
 * Wait, so every method returns only after the server replies. The constructor validates the
 * credentials and makes one test request, and GetFolders caches the well-known folder mapping on
 * its first call.
 */
using TormeRa.Common.Extensions;
using TormeRa.Mail.Graph.Models;
using BodyType = TormeRa.Mail.Graph.Models.BodyType;
using Microsoft.Graph;
using Microsoft.Identity.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace TormeRa.Mail.Graph
{
    /// <summary>
    /// Holds only the credentials and the folder cache; no Graph client or token is kept between
    /// calls, because each call builds its own.
    /// </summary>
    public class GraphClient
    {
        /// <summary>
        /// The .default scope asks for the application permissions already granted to the app,
        /// which the client-credentials flow used below requires.
        /// </summary>
        private static readonly string[] _scopes = new[] { "https://graph.microsoft.com/.default" };
        /// <summary>
        /// Read once when the type is first used; when the GraphAuthorityHost setting is absent
        /// this stays null, and both client builders then use the public login host and turn
        /// instance discovery on.
        /// </summary>
        private static readonly string _authorityHost = System.Configuration.ConfigurationManager.AppSettings["GraphAuthorityHost"];
        private readonly GraphCredentials _credentials;
        /// <summary>
        /// Lazily filled by GetFolders through GetMappedFoldersTypes and never refreshed
        /// afterwards, so well-known folder ids are looked up once per instance.
        /// </summary>
        private List<ClientFolder> _wellKnownFolders;

        /// <summary>
        /// Construction fails if the credentials are incomplete or the test request in
        /// InitializeClient throws, so a constructed instance has reached the mailbox at least
        /// once.
        /// </summary>
        public GraphClient(GraphCredentials credentials)
        {
            _credentials = credentials;

            InitializeClient();
        }

        /// <summary>
        /// Runs func against the Users entry for the configured Username, so every request it
        /// builds is scoped to that one mailbox.
        /// </summary>
        private T UseClientByUser<T>(Func<IUserRequestBuilder, T> func)
        {
            try
            {

                // A new confidential client application is built on every call, so no token cache
                // is shared between calls; the true argument turns on authority validation.
                IConfidentialClientApplication confidentialClient = ConfidentialClientApplicationBuilder.Create(_credentials.ClientId)
                    .WithAuthority($"{_authorityHost ?? "https://login.microsoftonline.com"}/{_credentials.TenantId}/v2.0", true).WithInstanceDiscovery(_authorityHost == null)
                    .WithClientSecret(_credentials.ClientSecret)
                    .Build();

                // The provider runs for each request the Graph client sends and blocks on the
                // token call before setting the Authorization header.
                DelegateAuthenticationProvider authProvider = new DelegateAuthenticationProvider(async requestMessage =>
                {
                    AuthenticationResult authResult = confidentialClient.AcquireTokenForClient(_scopes)
                        .ExecuteAsync().Result;

                    requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", authResult.AccessToken);
                });

                GraphServiceClient client = new GraphServiceClient(authProvider);

                return func(client.Users[_credentials.Username]);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same client setup as UseClientByUser, but func gets the root GraphServiceClient; the
        /// subscription methods use it because subscriptions live at the service root and name the
        /// user inside their resource string.
        /// </summary>
        private T UseClient<T>(Func<GraphServiceClient, T> func)
        {
            try
            {
                IConfidentialClientApplication confidentialClient = ConfidentialClientApplicationBuilder.Create(_credentials.ClientId)
                    .WithAuthority($"{_authorityHost ?? "https://login.microsoftonline.com"}/{_credentials.TenantId}/v2.0", true).WithInstanceDiscovery(_authorityHost == null)
                    .WithClientSecret(_credentials.ClientSecret)
                    .Build();

                DelegateAuthenticationProvider authProvider = new DelegateAuthenticationProvider(async requestMessage =>
                {
                    AuthenticationResult authResult = await confidentialClient.AcquireTokenForClient(_scopes)
                        .ExecuteAsync();

                    requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", authResult.AccessToken);
                });

                GraphServiceClient client = new GraphServiceClient(authProvider);

                return func(client);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds the well-known folder list by fetching each FolderType except NONE through its
        /// well-known name, giving one request per type; a failing request throws out of the loop
        /// and the whole list is lost.
        /// </summary>
        private List<ClientFolder> GetMappedFoldersTypes()
        {
            return UseClientByUser(client =>
            {
                List<ClientFolder> retList = new List<ClientFolder>();

                List<FolderType> mappedValues = Enum
                    .GetValues(typeof(FolderType))
                    .Cast<FolderType>()
                    .Where(x => x != FolderType.NONE)
                    .ToList();

                foreach (FolderType folderType in mappedValues)
                {
                    // The well-known name is used in place of a folder id, and the response
                    // carries the folder's real id, which GetFolders later matches against.
                    MailFolder folder = client.MailFolders[GetWellKnownNameByFolderType(folderType)].Request().GetAsync().Result;

                    if (folder != null)
                    {
                        retList.Add(new ClientFolder
                        {
                            Identifier = folder.Id,
                            DisplayName = folder.DisplayName,
                            FolderType = folderType,
                            ParentIdentifier = folder.ParentFolderId
                        });
                    }
                }

                return retList;
            });
        }

        /// <summary>
        /// Maps each FolderType to the well-known folder name Graph accepts as a folder key; NONE
        /// yields null and any value outside the switch throws.
        /// </summary>
        private string GetWellKnownNameByFolderType(FolderType folderType)
        {
            string retString = null;

            switch (folderType)
            {
                case FolderType.INBOX:
                    retString = "inbox";
                    break;

                case FolderType.SENT:
                    retString = "sentitems";
                    break;

                case FolderType.TRASH:
                    retString = "deleteditems";
                    break;

                case FolderType.SPAM:
                    retString = "junkemail";
                    break;

                case FolderType.ARCHIVE:
                    retString = "archive";
                    break;

                case FolderType.DRAFTS:
                    retString = "drafts";
                    break;

                case FolderType.NONE:
                    retString = null;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            return retString;
        }

        /// <summary>
        /// Builds the resource path a subscription is created with and later matched on, so
        /// subscribe and unsubscribe must produce the same string for the same folder.
        /// </summary>
        private string GetSubscriptionResourse(string folderIdentifier)
        {
            return $"users/{_credentials.Username}/mailfolders/{folderIdentifier}/messages";
        }

        /// <summary>
        /// Throws before any network call when credentials are null or any of Username, ClientId,
        /// ClientSecret or TenantId is blank; AddressFrom and NameFrom are not checked here.
        /// </summary>
        public bool InitializeClient()
        {
            if (_credentials == null ||
                string.IsNullOrWhiteSpace(_credentials.Username) ||
                string.IsNullOrWhiteSpace(_credentials.ClientId) ||
                string.IsNullOrWhiteSpace(_credentials.ClientSecret) ||
                string.IsNullOrWhiteSpace(_credentials.TenantId))
            {
                throw new Exception("Credenziali imap non corrette");
            }

            return UseClientByUser<bool>(client =>
            {
                // Requesting a single folder is enough to prove the token and mailbox access work;
                // any failure surfaces as an exception instead of a false return.
                Task.Run(async () => await client.MailFolders
                    .Request()
                    .Top(1).GetAsync())
                    .Wait();
                return true;
            });
        }

        /// <summary>
        /// Reads one message with its body in text form, optionally marks it read on the server,
        /// and maps it, fetching non-inline file attachments in a second request only when
        /// HasAttachments is true.
        /// </summary>
        public ClientMessage GetMessageByFolderAndMessageId(string folderIdentifier, string messageId, bool setAsRead = true)
        {
            return UseClientByUser<ClientMessage>(client =>
            {
                Message message = client.MailFolders[folderIdentifier].Messages[messageId].Request()
                    .Header("Prefer", "outlook.body-content-type=\"text\"")
                    .Expand("attachments")
                    .GetAsync().Result;

                // A null result ends in this exception; recipient fields, Body and From are read
                // later without null checks, so a message missing them throws a
                // NullReferenceException while mapping.
                if (message == null)
                {
                    throw new Exception("Email non trovata sul server imap");
                }

                // The update is sent only when the message is still unread, which saves a request
                // for messages already read.
                if (setAsRead && !message.IsRead.GetValueOrDefault())
                {
                    client.MailFolders[folderIdentifier].Messages[messageId].Request().UpdateAsync(new Message { IsRead = true }).Wait();
                }

                List<ClientAttachment> attachments = new List<ClientAttachment>();
                if (message.HasAttachments.GetValueOrDefault())
                {
                    attachments = this.GetMessageAttachments(folderIdentifier, messageId);
                }

                // Seen is true whenever setAsRead was requested, which matches the server state
                // after the update above; BodyContentType is a numeric cast between the two
                // BodyType enums, so their values must line up.
                ClientMessage returnMessage = new ClientMessage
                {
                    MessageId = message.Id,
                    Seen = setAsRead || message.IsRead.GetValueOrDefault(),
                    Subject = message.Subject,
                    BodyContentType = (BodyType)message.Body.ContentType,
                    BodyText = message.Body.Content,
                    BodyPreview = message.BodyPreview,
                    Attachments = attachments,
                    Cc = message.CcRecipients.Select(x => new ClientMailbox
                    {
                        Email = x.EmailAddress.Address,
                        Name = x.EmailAddress.Name
                    }).ToList(),
                    From = new List<ClientMailbox>
                    {
                        new ClientMailbox
                        {
                            Email = message.From.EmailAddress.Address,
                            Name = message.From.EmailAddress.Name
                        }
                    },
                    To = message.ToRecipients.Select(x => new ClientMailbox
                    {
                        Email = x.EmailAddress.Address,
                        Name = x.EmailAddress.Name
                    }).ToList(),
                    Date = message.SentDateTime?.DateTime
                };

                return returnMessage;
            });
        }

        /// <summary>
        /// Returns the raw bytes only for file attachments; other attachment kinds, and any
        /// exception thrown while reading, yield null.
        /// </summary>
        private byte[] GetAttachmentContent(Attachment attachment)
        {
            try
            {
                if (attachment is FileAttachment fileAttachment)
                {
                    return fileAttachment.ContentBytes;
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Lists messages sent on or after dateFrom in one folder, newest first, with bodies in
        /// text form; only the first page the service returns is mapped.
        /// </summary>
        public List<ClientMessage> GetFolderMessages(string folderIdentifier, DateTime? dateFrom = null, string additionalFilter = null, bool getAttachmentsContent = false)
        {
            return UseClientByUser<List<ClientMessage>>(client =>
            {
                // Without a start date the window defaults to six months before the local current
                // time.
                if (!dateFrom.HasValue)
                {
                    dateFrom = DateTime.Now.AddMonths(-6);
                }

                // The date goes through the ToItalianDateTime extension before formatting, and the
                // format writes a literal Z after the seconds.
                dateFrom = new DateTimeOffset(dateFrom.GetValueOrDefault()).ToItalianDateTime();

                // A caller filter is wrapped as and (...), so additionalFilter "isRead eq false"
                // produces sentDateTime ge <date> and (isRead eq false); a blank filter adds
                // nothing.
                additionalFilter = string.IsNullOrWhiteSpace(additionalFilter) ? string.Empty : $"and ({additionalFilter})";

                List<ClientMessage> retList = client.MailFolders[folderIdentifier].Messages
                    .Request()
                    .OrderBy("sentDateTime desc")
                    .Filter($"sentDateTime ge {dateFrom:yyyy-MM-ddTHH:mm:ssZ} {additionalFilter}")
                    .Expand("attachments")
                    .Header("Prefer", "outlook.body-content-type=\"text\"")
                    .GetAsync().Result
                       .Select(message => new ClientMessage
                       {
                           MessageId = message.Id,
                           Seen = message.IsRead.GetValueOrDefault(),
                           Subject = message.Subject,
                           BodyContentType = (BodyType)message.Body.ContentType,
                           BodyText = message.Body.Content,
                           BodyPreview = message.BodyPreview,
                           Attachments = message.Attachments?.Where(x => x is FileAttachment fileAttachment && !fileAttachment.IsInline.GetValueOrDefault()).Select(x => CreateClientAttachment(x, getAttachmentsContent)).ToList() ?? new List<ClientAttachment>(),
                           Cc = message.CcRecipients.Select(x => new ClientMailbox
                           {
                               Email = x.EmailAddress.Address,
                               Name = x.EmailAddress.Name
                           }).ToList(),
                           From = new List<ClientMailbox>
                           {
                               new ClientMailbox
                               {
                                   Email = message.From.EmailAddress.Address,
                                   Name = message.From.EmailAddress.Name
                               }
                           },
                           To = message.ToRecipients.Select(x => new ClientMailbox
                           {
                               Email = x.EmailAddress.Address,
                               Name = x.EmailAddress.Name
                           }).ToList(),
                           Date = message.SentDateTime?.DateTime
                       }).ToList();

                return retList;
            });
        }

        /// <summary>
        /// Copies name, type and size; Content is filled through GetAttachmentContent only when the
        /// caller asked for content, otherwise it stays null.
        /// </summary>
        private ClientAttachment CreateClientAttachment(Attachment att, bool getAttachmentsContent)
        {
            return new ClientAttachment
            {
                FileName = att.Name,
                ContentType = att.ContentType,
                Size = att.Size.GetValueOrDefault(),
                Content = getAttachmentsContent ? this.GetAttachmentContent(att) : null
            };
        }

        /// <summary>
        /// Marks each listed message read after checking it exists in the given folder; an empty
        /// list returns true without checking flag at all.
        /// </summary>
        public bool SetMessagesFolderFlag(string folderIdentifier, List<string> messagesId, MessageFlags flag)
        {
            return UseClientByUser<bool>(client =>
            {
                foreach (string messageId in messagesId)
                {
                    Message messageFound = client.MailFolders[folderIdentifier].Messages[messageId].Request().GetAsync().Result;
                    if (messageFound != null)
                    {
                        Message message = new Message();
                        // Only Seen is supported, and a different flag throws only once a message
                        // has been found, so a list of messages that are all missing still returns
                        // true.
                        if (flag != MessageFlags.Seen)
                        {
                            throw new ArgumentOutOfRangeException(nameof(flag), flag, null);
                        }

                        message.IsRead = true;

                        // The update goes through the user's top-level Messages collection by id,
                        // not through the folder path used for the lookup.
                        Message result = client.Messages[messageId].Request().UpdateAsync(message).Result;
                    }
                }

                return true;
            });
        }

        /// <summary>
        /// Sets IsRead to false on each listed message that the folder lookup finds, using the same
        /// lookup-then-update steps as SetMessagesFolderFlag.
        /// </summary>
        public bool SetMessagesFolderToRead(string folderIdentifier, List<string> messagesId)
        {
            return UseClientByUser(client =>
            {
                foreach (string messageId in messagesId)
                {
                    Message messageFound = client.MailFolders[folderIdentifier].Messages[messageId].Request().GetAsync().Result;
                    if (messageFound != null)
                    {
                        Message message = new Message();
                        message.IsRead = false;

                        Message result = client.Messages[messageId].Request().UpdateAsync(message).Result;
                    }
                }

                return true;
            });
        }

        /// <summary>
        /// Fetches up to 100 attachments in one request and returns only non-inline file
        /// attachments, with their bytes always included.
        /// </summary>
        public List<ClientAttachment> GetMessageAttachments(string folderIdentifier, string messageId)
        {
            return UseClientByUser<List<ClientAttachment>>(client =>
            {
                IMessageAttachmentsCollectionPage attachments = client.MailFolders[folderIdentifier].Messages[messageId].Attachments.Request().Top(100).GetAsync().Result;
                List<ClientAttachment> retList = new List<ClientAttachment>();
                foreach (Attachment attachment in attachments)
                {
                    if (attachment is FileAttachment fileAttachment && !fileAttachment.IsInline.GetValueOrDefault())
                    {
                        retList.Add(new ClientAttachment
                        {
                            Content = fileAttachment.ContentBytes,
                            Size = fileAttachment.Size.GetValueOrDefault(),
                            ContentType = fileAttachment.ContentType,
                            FileName = fileAttachment.Name
                        });
                    }
                }

                return retList;
            });
        }

        /// <summary>
        /// Moves each message to the destination folder and returns pairs of the id passed in and
        /// the id from the move response, so callers can track the message in its new folder.
        /// </summary>
        public List<KeyValuePair<string, string>> MoveMessagesToDestinationFolder(string destinationfolderIdentifier, string currentfolderIdentifier, List<string> messagesId)
        {
            return UseClientByUser(client =>
            {
                List<KeyValuePair<string, string>> returnList = new List<KeyValuePair<string, string>>();

                // The destination is fetched first so a bad folder id fails before any message
                // moves; a failure during the loop throws, and moves already done stay done.
                MailFolder destinationFolder = client.MailFolders[destinationfolderIdentifier].Request().GetAsync().Result;

                if (destinationFolder == null)
                {
                    throw new Exception("Cartella non trovata sul server imap");
                }

                messagesId.ForEach(id =>
                {
                    IMessageMoveRequest moveRequest = client.MailFolders[currentfolderIdentifier].Messages[id].Move(destinationFolder.Id).Request();
                    KeyValuePair<string, string> item = new KeyValuePair<string, string>(id, moveRequest.PostAsync().Result.Id);
                    returnList.Add(item);
                });

                return returnList;
            });
        }

        /// <summary>
        /// Lists folders at the mailbox root, or under folderIdentifier when one is given, tagging
        /// each with its FolderType from the cached well-known list, or NONE when its id is not
        /// there.
        /// </summary>
        public List<ClientFolder> GetFolders(bool withSubFolders = false, string folderIdentifier = null, string folderPath = null)
        {
            if (_wellKnownFolders == null)
            {
                _wellKnownFolders = GetMappedFoldersTypes();
            }

            return UseClientByUser<List<ClientFolder>>(client =>
            {
                List<ClientFolder> retList = new List<ClientFolder>();

                List<ClientFolder> foldersFound = new List<ClientFolder>();
                // A root folder's FullPath is just its name, while a child's is folderPath plus
                // the name, so a child Work under Inbox becomes Inbox/Work; each level reads at
                // most 1000 folders.
                if (folderIdentifier == null)
                {
                    foldersFound = client.MailFolders.Request().Top(1000).GetAsync().Result.Select(x => new ClientFolder
                    {
                        Identifier = x.Id,
                        DisplayName = x.DisplayName,
                        ParentIdentifier = x.ParentFolderId,
                        FolderType = _wellKnownFolders.FirstOrDefault(k => k.Identifier == x.Id)?.FolderType ?? FolderType.NONE,
                        FullPath = x.DisplayName
                    }).ToList();
                }
                else
                {
                    foldersFound = client.MailFolders[folderIdentifier].ChildFolders.Request().Top(1000).GetAsync().Result
                        .Select(x => new ClientFolder
                        {
                            Identifier = x.Id,
                            DisplayName = x.DisplayName,
                            ParentIdentifier = x.ParentFolderId,
                            FolderType = _wellKnownFolders.FirstOrDefault(k => k.Identifier == x.Id)?.FolderType ?? FolderType.NONE,
                            FullPath = $"{folderPath}/{x.DisplayName}"
                        }).ToList();
                }

                // With subfolders, each folder is added before its descendants by a recursive call
                // that passes its id and FullPath, giving a depth-first list with one request per
                // folder.
                if (withSubFolders)
                {
                    foreach (ClientFolder folderFound in foldersFound)
                    {
                        retList.Add(folderFound);

                        List<ClientFolder> folderFoundChilds = GetFolders(true, folderFound.Identifier, folderFound.FullPath);

                        if (folderFoundChilds.Count > 0)
                        {
                            retList.AddRange(folderFoundChilds);
                        }
                    }
                }
                else
                {
                    retList.AddRange(foldersFound);
                }

                return retList;
            });

        }

        /// <summary>
        /// Creates the folder at the root when no parent id is given, otherwise under that parent,
        /// and returns the new id with a path built from parentFullPath.
        /// </summary>
        public KeyValuePair<string, string> CreateFolder(string newFolderName, string parentfolderIdentifier = null, string parentFullPath = null)
        {
            return UseClientByUser<KeyValuePair<string, string>>(client =>
            {
                MailFolder newFolder;

                if (string.IsNullOrWhiteSpace(parentfolderIdentifier))
                {
                    MailFolder requestAdd = client.MailFolders.Request().AddAsync(new MailFolder
                    {
                        DisplayName = newFolderName
                    }).Result;

                    newFolder = requestAdd;
                }
                else
                {
                    // The parent is fetched first so a bad id fails with this message, and the
                    // child is then added under the id the server returned.
                    MailFolder parentFolder = client.MailFolders[parentfolderIdentifier].Request().GetAsync().Result;

                    if (parentFolder == null)
                    {
                        throw new Exception("Cartella padre non trovata sul server imap");
                    }

                    MailFolder requestAdd = client.MailFolders[parentFolder.Id].ChildFolders.Request().AddAsync(new MailFolder
                    {
                        DisplayName = newFolderName
                    }).Result;

                    newFolder = requestAdd;
                }

                // With parentFullPath Inbox and new name Work the path is Inbox/Work; a blank
                // parentFullPath gives just the display name returned by the server.
                return new KeyValuePair<string, string>(newFolder.Id, !string.IsNullOrWhiteSpace(parentFullPath) ? $"{parentFullPath}/{newFolder.DisplayName}" : newFolder.DisplayName);
            });
        }

        /// <summary>
        /// Renames by updating DisplayName only, then returns the id from the response with the
        /// path rebuilt from parentFullPath the same way as CreateFolder.
        /// </summary>
        public KeyValuePair<string, string> RenameFolder(string currentFolderIdentifier, string newFolderName, string parentFolderIdentifier = null, string parentFullPath = null)
        {
            return UseClientByUser<KeyValuePair<string, string>>(client =>
            {
                MailFolder requestUpdate = client.MailFolders[currentFolderIdentifier].Request().UpdateAsync(new MailFolder
                {
                    DisplayName = newFolderName
                }).Result;

                return new KeyValuePair<string, string>(requestUpdate.Id, !string.IsNullOrWhiteSpace(parentFullPath) ? $"{parentFullPath}/{requestUpdate.DisplayName}" : requestUpdate.DisplayName);
            });
        }

        /// <summary>
        /// Moves a folder under another folder and returns the id from the move response with a
        /// path built from destinationFullPath.
        /// </summary>
        public KeyValuePair<string, string> MoveFolder(string currentFolderIdentifier, string destinationFolderIdentifier, string destinationFullPath = null)
        {
            return UseClientByUser<KeyValuePair<string, string>>(client =>
            {
                MailFolder requestMove = client.MailFolders[currentFolderIdentifier].Move(destinationFolderIdentifier).Request().PostAsync().Result;

                return new KeyValuePair<string, string>(requestMove.Id, !string.IsNullOrWhiteSpace(destinationFullPath) ? $"{destinationFullPath}/{requestMove.DisplayName}" : requestMove.DisplayName);
            });
        }

        /// <summary>
        /// Deletes the folder and blocks until the request finishes; any failure surfaces as an
        /// exception, so true is the only value returned.
        /// </summary>
        public bool DeleteFolder(string folderIdentifier)
        {
            return UseClientByUser<bool>(client =>
            {
                Task.Run(async () =>
                {
                    await client.MailFolders[folderIdentifier].Request().DeleteAsync();
                }).Wait();

                return true;
            });
        }

        /// <summary>
        /// Creates one change subscription for a folder's messages with notifications sent to
        /// endpointCallback, after removing expired ones for the same resource and URL, and returns
        /// the expiration it set.
        /// </summary>
        public DateTime SubscribeToFolderChanges(string folderIdentifier, string endpointCallback)
        {
            return UseClient<DateTime>(client =>
            {
                DateTimeOffset today = new DateTimeOffset(DateTime.Now);

                string resource = GetSubscriptionResourse(folderIdentifier);
                // Matches need both the resource and the callback URL, so subscriptions on the
                // same folder with another URL are ignored here.
                List<Subscription> subscriptionsFound = client.Subscriptions.Request().GetAsync().Result
                    .Where(x => x.Resource == resource && x.NotificationUrl == endpointCallback)
                    .ToList();

                List<Subscription> subscriptionsExpired = subscriptionsFound.Where(x => x.ExpirationDateTime < today).ToList();

                if (subscriptionsExpired.Any())
                {
                    foreach (Subscription sub in subscriptionsExpired)
                    {
                        Task.Run(async () =>
                        {
                            await client.Subscriptions[sub.Id].Request().DeleteAsync();
                        }).Wait();
                    }
                }

                // Any matching subscription expiring after now blocks creation; one expiring
                // exactly now is neither deleted above nor counted here.
                if (subscriptionsFound.Any(x => x.ExpirationDateTime > today))
                {
                    throw new Exception("Sono già presenti delle sottoscrizioni attive");
                }

                // The expiration is midnight at the start of the next local day, so the
                // subscription lasts under 24 hours and the returned date tells the caller when to
                // renew.
                DateTime expirationDate = today.AddDays(1).Date;
                // The change type is every GraphSubscriptionChangeType value's description joined
                // with commas, so adding an enum value changes what is subscribed to.
                string changeType = string.Join(",", Enum.GetValues(typeof(GraphSubscriptionChangeType)).Cast<GraphSubscriptionChangeType>().Select(x => x.GetDescription()));
                Subscription subscription = new Subscription
                {
                    ChangeType = changeType,
                    NotificationUrl = endpointCallback,
                    Resource = resource,
                    ClientState = Guid.NewGuid().ToString(),
                    IncludeResourceData = false,
                    ExpirationDateTime = new DateTimeOffset(expirationDate)
                };

                Subscription sub2 = client.Subscriptions.Request().AddAsync(subscription).Result;
                return expirationDate;
            });
        }

        /// <summary>
        /// Deletes every subscription whose resource matches the folder, whatever its callback URL,
        /// one request at a time.
        /// </summary>
        public bool UnubscribeToFolderChanges(string folderIdentifier)
        {
            return UseClient<bool>(client =>
            {
                foreach (Subscription sub in client.Subscriptions.Request().GetAsync().Result
                    .Where(x => x.Resource == GetSubscriptionResourse(folderIdentifier)))
                {
                    Task.Run(async () => await client.Subscriptions[sub.Id].Request().DeleteAsync()).Wait();
                }

                return true;
            });
        }

        /// <summary>
        /// Sends a new message, a reply or a forward from the configured sender address; for
        /// replies the original body is first merged into the new body as HTML.
        /// </summary>
        public bool SendMessage(ClientMessage message, TipoMailDaInviare mailType, string originalMessageId = null, string originalFolderIdentifier = null)
        {
            return UseClientByUser<bool>(client =>
            {
                // The merge happens only when an original id is given and the original has a
                // non-empty body; AddReplyBodyMessage gets that body, its sent time and its sender
                // address.
                if (originalMessageId != null && (mailType == TipoMailDaInviare.Rispondi || mailType == TipoMailDaInviare.RispondiTutti))
                {
                    Message originalMessage = client.Messages[originalMessageId].Request().GetAsync().Result;
                    if (originalMessage != null && !string.IsNullOrWhiteSpace(originalMessage.Body.Content))
                    {
                        message.BodyText = message.BodyText.AddReplyBodyMessage(originalMessage.Body.Content, originalMessage.SentDateTime.GetValueOrDefault().DateTime, originalMessage.From.EmailAddress.Address);
                        message.BodyContentType = BodyType.Html;
                    }
                }

                // Only email addresses are copied for To, Cc and Bcc, so recipient names are
                // dropped; message.To, Cc, Bcc and Attachments must be non-null or building this
                // throws.
                Message messageToSend = new Message
                {
                    IsReadReceiptRequested = message.IsReadReceiptRequested,
                    Subject = message.Subject,
                    Body = new ItemBody
                    {
                        ContentType = (Microsoft.Graph.BodyType)message.BodyContentType,
                        Content = message.BodyText
                    },
                    From = new Recipient
                    {
                        EmailAddress = new EmailAddress
                        {
                            Address = _credentials.AddressFrom,
                            Name = _credentials.NameFrom
                        }
                    },
                    ToRecipients = message.To
                        .Select(x => new Recipient
                        {
                            EmailAddress = new EmailAddress
                            {
                                Address = x.Email
                            }
                        })
                        .ToList(),
                    CcRecipients = message.Cc
                        .Select(x => new Recipient
                        {
                            EmailAddress = new EmailAddress
                            {
                                Address = x.Email
                            }
                        })
                        .ToList(),
                    BccRecipients = message.Bcc
                        .Select(x => new Recipient
                        {
                            EmailAddress = new EmailAddress
                            {
                                Address = x.Email
                            }
                        })
                        .ToList(),
                    Attachments = new MessageAttachmentsCollectionPage()
                };

                // Each attachment is sent as a file attachment; one without a file name gets a
                // random GUID as its name.
                message.Attachments.ForEach(att =>
                {
                    messageToSend.Attachments.Add(new FileAttachment
                    {
                        ODataType = "#microsoft.graph.fileAttachment",
                        ContentBytes = att.Content,
                        ContentType = att.ContentType,
                        Name = att.FileName ?? Guid.NewGuid().ToString(),
                        IsInline = att.IsInline,
                        ContentId = att.ContentId
                    });
                });

                switch (mailType)
                {
                    // SendMail is asked to save a copy in Sent Items.
                    case TipoMailDaInviare.NuovoMessaggio:
                        Task.Run(async () =>
                        {
                            await client
                               .SendMail(messageToSend, true)
                               .Request()
                               .PostAsync();
                        }).Wait();
                        break;
                    // Both reply values call Reply on the original message.
                    case TipoMailDaInviare.Rispondi:
                    case TipoMailDaInviare.RispondiTutti:
                        if (originalMessageId == null)
                        {
                            throw new Exception("Indicare il messaggio a cui rispondere");
                        }

                        Task.Run(async () =>
                        {
                            await client
                               .Messages[originalMessageId]
                               .Reply(messageToSend)
                               .Request()
                               .PostAsync();
                        }).Wait();
                        break;

                    // Forward sends only the To recipients and the body text as the comment, so
                    // the subject, Cc, Bcc and attachments built above are not part of a forward.
                    case TipoMailDaInviare.Inoltra:
                        if (originalMessageId == null)
                        {
                            throw new Exception("Indicare il messaggio da inoltrare");
                        }

                        Task.Run(async () =>
                        {
                            await client
                               .Messages[originalMessageId]
                               .Forward(messageToSend.ToRecipients, null, messageToSend.Body.Content)
                               .Request()
                               .PostAsync();
                        }).Wait();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(mailType), mailType, null);
                }

                return true;
            });
        }

        /// <summary>
        /// Sends each message in order as a new message; SendMessage returns true or throws, so an
        /// exception stops the loop and messages already sent stay sent.
        /// </summary>
        public bool SendMessages(List<ClientMessage> messages)
        {
            foreach (ClientMessage message in messages)
            {
                if (!SendMessage(message, TipoMailDaInviare.NuovoMessaggio))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
