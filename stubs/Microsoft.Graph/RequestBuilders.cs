// Stand-in for Microsoft Graph SDK 4.x's request builders that 012 GraphClient walks: users/{id} with its
// mailFolders (childFolders, messages, move), messages (attachments, move, reply, forward), sendMail, and subscriptions.
using System;
using System.Collections.Generic;

namespace Microsoft.Graph
{
    /// <summary>
    /// Unlike the Graph SDK, whose request builders also have a Request(IEnumerable&lt;Option&gt;
    /// options) overload for query and header options, every builder derived from this one offers
    /// only a parameterless Request().
    /// </summary>
    public abstract class BaseRequestBuilder
    {
        protected BaseRequestBuilder(GraphServiceClient client, string url) { Client = client; RequestUrl = url; }
        protected GraphServiceClient Client { get; }
        public string RequestUrl { get; }
        protected string Append(string segment) => RequestUrl + "/" + segment;
        protected static string Id(string id) => Uri.EscapeDataString(id);
    }

    public interface IUserRequestBuilder
    {
        MailFoldersRequestBuilder MailFolders { get; }
        MessagesRequestBuilder Messages { get; }
        SendMailRequestBuilder SendMail(Message message, bool? saveToSentItems = null);
    }

    public class UserRequestBuilder : BaseRequestBuilder, IUserRequestBuilder
    {
        internal UserRequestBuilder(GraphServiceClient client, string url) : base(client, url) { }
        public MailFoldersRequestBuilder MailFolders => new MailFoldersRequestBuilder(Client, Append("mailFolders"));
        public MessagesRequestBuilder Messages => new MessagesRequestBuilder(Client, Append("messages"));
        public SendMailRequestBuilder SendMail(Message message, bool? saveToSentItems = null) =>
            new SendMailRequestBuilder(Client, Append("sendMail"), new { message, saveToSentItems });
    }

    public class SendMailRequestBuilder : BaseRequestBuilder
    {
        private readonly object _parameters;
        internal SendMailRequestBuilder(GraphServiceClient client, string url, object parameters) : base(client, url) => _parameters = parameters;
        public ActionRequest<object> Request() => new ActionRequest<object>(Client, RequestUrl, _parameters);
    }

    /// <summary>users/{id}/mailFolders and mailFolders/{id}/childFolders.</summary>
    public class MailFoldersRequestBuilder : BaseRequestBuilder
    {
        internal MailFoldersRequestBuilder(GraphServiceClient client, string url) : base(client, url) { }
        public MailFolderRequestBuilder this[string id] => new MailFolderRequestBuilder(Client, Append(Id(id)));
        public CollectionRequest<MailFolder, CollectionPage<MailFolder>> Request() => new CollectionRequest<MailFolder, CollectionPage<MailFolder>>(Client, RequestUrl);
    }

    public class MailFolderRequestBuilder : BaseRequestBuilder
    {
        internal MailFolderRequestBuilder(GraphServiceClient client, string url) : base(client, url) { }
        public EntityRequest<MailFolder> Request() => new EntityRequest<MailFolder>(Client, RequestUrl);
        public MessagesRequestBuilder Messages => new MessagesRequestBuilder(Client, Append("messages"));
        public MailFoldersRequestBuilder ChildFolders => new MailFoldersRequestBuilder(Client, Append("childFolders"));
        public MoveRequestBuilder<MailFolder> Move(string destinationId) => new MoveRequestBuilder<MailFolder>(Client, Append("move"), destinationId);
    }

    public class MoveRequestBuilder<T> : BaseRequestBuilder where T : class
    {
        private readonly string _destinationId;
        internal MoveRequestBuilder(GraphServiceClient client, string url, string destinationId) : base(client, url) => _destinationId = destinationId;
        public ActionRequest<T> Request() => new ActionRequest<T>(Client, RequestUrl, new { destinationId = _destinationId });
    }

    /// <summary>users/{id}/messages and mailFolders/{id}/messages.</summary>
    public class MessagesRequestBuilder : BaseRequestBuilder
    {
        internal MessagesRequestBuilder(GraphServiceClient client, string url) : base(client, url) { }
        public MessageRequestBuilder this[string id] => new MessageRequestBuilder(Client, Append(Id(id)));
        public CollectionRequest<Message, CollectionPage<Message>> Request() => new CollectionRequest<Message, CollectionPage<Message>>(Client, RequestUrl);
    }

    public class MessageRequestBuilder : BaseRequestBuilder
    {
        internal MessageRequestBuilder(GraphServiceClient client, string url) : base(client, url) { }
        public EntityRequest<Message> Request() => new EntityRequest<Message>(Client, RequestUrl);
        public AttachmentsRequestBuilder Attachments => new AttachmentsRequestBuilder(Client, Append("attachments"));
        public MessageMoveRequestBuilder Move(string destinationId) => new MessageMoveRequestBuilder(Client, Append("move"), destinationId);
        public ActionRequestBuilder Reply(Message message = null, string comment = null) =>
            new ActionRequestBuilder(Client, Append("reply"), new { message, comment });
        public ActionRequestBuilder Forward(IEnumerable<Recipient> toRecipients = null, Message message = null, string comment = null) =>
            new ActionRequestBuilder(Client, Append("forward"), new { toRecipients, message, comment });
    }

    public class MessageMoveRequestBuilder : BaseRequestBuilder
    {
        private readonly string _destinationId;
        internal MessageMoveRequestBuilder(GraphServiceClient client, string url, string destinationId) : base(client, url) => _destinationId = destinationId;
        public IMessageMoveRequest Request() => new MessageMoveRequest(Client, RequestUrl, new { destinationId = _destinationId });
    }

    public class ActionRequestBuilder : BaseRequestBuilder
    {
        private readonly object _parameters;
        internal ActionRequestBuilder(GraphServiceClient client, string url, object parameters) : base(client, url) => _parameters = parameters;
        public ActionRequest<object> Request() => new ActionRequest<object>(Client, RequestUrl, _parameters);
    }

    public class AttachmentsRequestBuilder : BaseRequestBuilder
    {
        internal AttachmentsRequestBuilder(GraphServiceClient client, string url) : base(client, url) { }
        public CollectionRequest<Attachment, MessageAttachmentsCollectionPage> Request() =>
            new CollectionRequest<Attachment, MessageAttachmentsCollectionPage>(Client, RequestUrl);
    }

    public class SubscriptionsRequestBuilder : BaseRequestBuilder
    {
        internal SubscriptionsRequestBuilder(GraphServiceClient client, string url) : base(client, url) { }
        public SubscriptionRequestBuilder this[string id] => new SubscriptionRequestBuilder(Client, Append(Id(id)));
        public CollectionRequest<Subscription, CollectionPage<Subscription>> Request() => new CollectionRequest<Subscription, CollectionPage<Subscription>>(Client, RequestUrl);
    }

    public class SubscriptionRequestBuilder : BaseRequestBuilder
    {
        internal SubscriptionRequestBuilder(GraphServiceClient client, string url) : base(client, url) { }
        public EntityRequest<Subscription> Request() => new EntityRequest<Subscription>(Client, RequestUrl);
    }
}
