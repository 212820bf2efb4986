using TormeRa.Core.Configuration;

namespace TormeRa.Common.Config
{
    /// <summary>Binds the "ms-graph" section (ms-graph.config). Nothing in the suite reads settings from it yet.</summary>
    public class MsGraphSection : FixSerializationSection
    {
    }

    /// <summary>Binds the "goToMeeting" section (goToMeeting.config). Nothing in the suite reads settings from it yet.</summary>
    public class GoToMeetingSection : FixSerializationSection
    {
    }

    /// <summary>Binds the "gmeet" section (gmeet.config). Nothing in the suite reads settings from it yet.</summary>
    public class GMeetSection : FixSerializationSection
    {
    }

    /// <summary>Binds the "webex" section (webex.config). Nothing in the suite reads settings from it yet.</summary>
    public class WebexSection : FixSerializationSection
    {
    }
}
