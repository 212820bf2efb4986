/*
 * Plain data holder for a Zoom meeting response: id, host email, start and join URLs.
 */
namespace TormeRa.Common.Zoom
{
    public class ZoomMeetingResponseDto
    {
        public long id { get; set; }
        public string host_email { get; set; }
        public string start_url { get; set; }
        public string join_url { get; set; }
    }
}
