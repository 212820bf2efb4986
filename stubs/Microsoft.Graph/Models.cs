// Stand-in for Microsoft Graph SDK 4.x's mail model classes that 012 GraphClient reads and writes, with their
// Graph v1.0 JSON form (camelCase names, "@odata.type", attachments told apart by their "@odata.type").
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Microsoft.Graph
{
    public class Entity
    {
        public string Id { get; set; }
        [JsonProperty("@odata.type")] public string ODataType { get; set; }
    }

    public class MailFolder : Entity
    {
        public string DisplayName { get; set; }
        public string ParentFolderId { get; set; }
    }

    /// <summary>
    /// Only some of the SDK's Message properties are here, so other fields in a Graph answer are
    /// dropped when read, and they are never sent.
    /// </summary>
    public class Message : Entity
    {
        public string Subject { get; set; }
        public ItemBody Body { get; set; }
        public string BodyPreview { get; set; }
        public Recipient From { get; set; }
        public IEnumerable<Recipient> ToRecipients { get; set; }
        public IEnumerable<Recipient> CcRecipients { get; set; }
        public IEnumerable<Recipient> BccRecipients { get; set; }
        public bool? IsRead { get; set; }
        public bool? IsReadReceiptRequested { get; set; }
        public bool? HasAttachments { get; set; }
        public DateTimeOffset? SentDateTime { get; set; }
        [JsonConverter(typeof(AttachmentsPageConverter))] public IMessageAttachmentsCollectionPage Attachments { get; set; }
    }

    public enum BodyType
    {
        Text = 0,
        Html = 1
    }

    public class ItemBody
    {
        public BodyType? ContentType { get; set; }
        public string Content { get; set; }
    }

    public class Recipient
    {
        public EmailAddress EmailAddress { get; set; }
    }

    public class EmailAddress
    {
        public string Address { get; set; }
        public string Name { get; set; }
    }

    [JsonConverter(typeof(AttachmentConverter))]
    public class Attachment : Entity
    {
        public string Name { get; set; }
        public string ContentType { get; set; }
        public int? Size { get; set; }
        public bool? IsInline { get; set; }
    }

    public class FileAttachment : Attachment
    {
        public byte[] ContentBytes { get; set; }
        public string ContentId { get; set; }
    }

    public class Subscription : Entity
    {
        public string ChangeType { get; set; }
        public string NotificationUrl { get; set; }
        public string Resource { get; set; }
        public string ClientState { get; set; }
        public bool? IncludeResourceData { get; set; }
        public DateTimeOffset? ExpirationDateTime { get; set; }
    }

    /// <summary>One page of a collection answer.</summary>
    public class CollectionPage<T> : List<T>
    {
    }

    public interface IMessageAttachmentsCollectionPage : IList<Attachment>
    {
    }

    public class MessageAttachmentsCollectionPage : CollectionPage<Attachment>, IMessageAttachmentsCollectionPage
    {
    }

    internal static class GraphJson
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            DateParseHandling = DateParseHandling.DateTimeOffset,
            Converters = { new StringEnumConverter(new CamelCaseNamingStrategy()) },
        };

        private static readonly JsonSerializer Serializer = JsonSerializer.Create(Settings);

        public static T To<T>(JToken json) where T : class =>
            json == null || json.Type == JTokenType.Null ? null : json.ToObject<T>(Serializer);
    }

    /// <summary>Reads an attachment as FileAttachment when its "@odata.type" says so.</summary>
    internal sealed class AttachmentConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(Attachment);
        public override bool CanWrite => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            var json = JObject.Load(reader);
            // Only "#microsoft.graph.fileAttachment" gets a subtype; item and reference
            // attachments come back as a plain Attachment, whereas the SDK maps each "@odata.type"
            // to its own derived class.
            var target = string.Equals((string)json["@odata.type"], "#microsoft.graph.fileAttachment", StringComparison.OrdinalIgnoreCase)
                ? new FileAttachment() : new Attachment();
            serializer.Populate(json.CreateReader(), target);
            return target;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
    }

    /// <summary>A message's attachments as the JSON array Graph uses.</summary>
    internal sealed class AttachmentsPageConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(IMessageAttachmentsCollectionPage).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            var page = new MessageAttachmentsCollectionPage();
            page.AddRange(serializer.Deserialize<List<Attachment>>(reader));
            return page;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartArray();
            foreach (var a in (IMessageAttachmentsCollectionPage)value) serializer.Serialize(writer, a, a.GetType());
            writer.WriteEndArray();
        }
    }
}
