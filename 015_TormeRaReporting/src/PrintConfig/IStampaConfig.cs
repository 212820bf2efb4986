namespace TormeRa.Reporting.PrintConfig
{
    /// <summary>A print configuration edited by ConfiguraStampaDialog and saved as a user preset.</summary>
    public interface IStampaConfig
    {
    }
}
