namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali
{
    /// <summary>
    /// A record whose content is a run of non-positional fields (8-character key + 16-character
    /// value, at most 1800 characters); NewRecord starts the continuation record of the same kind.
    /// </summary>
    public interface IRecordContenuto
    {
        string CampiNonPosizionali { get; set; }

        IRecordContenuto NewRecord();
    }
}
