// Stand-in for the Freshdesk client's request and response types that 019 FreshdeskIntegrationUtils uses.
using System;
using System.IO;
using Newtonsoft.Json;

namespace Freshdesk
{
    public class CreateTicketRequest
    {
        public CreateTicketInfo TicketInfo { get; set; }
    }

    public class CreateTicketInfo
    {
        [JsonProperty("email")] public string Email { get; set; }
        [JsonProperty("subject")] public string Subject { get; set; }
        [JsonProperty("description")] public string Description { get; set; }
        /// <summary>1 low, 2 medium, 3 high, 4 urgent.</summary>
        [JsonProperty("priority")] public int Priority { get; set; }
        /// <summary>2 open, 3 pending, 4 resolved, 5 closed.</summary>
        [JsonProperty("status")] public int Status { get; set; }
        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)] public string TicketType { get; set; }
    }

    /// <summary>A file sent with a ticket: its content is read from the stream's current position.</summary>
    public class Attachment
    {
        public Stream Content { get; set; }
        public string FileName { get; set; }
    }

    public class TopicInfo
    {
        [JsonProperty("id")] public long Id { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("forum_id")] public long ForumId { get; set; }
        [JsonProperty("created_at")] public DateTime? CreatedAt { get; set; }
    }
}
