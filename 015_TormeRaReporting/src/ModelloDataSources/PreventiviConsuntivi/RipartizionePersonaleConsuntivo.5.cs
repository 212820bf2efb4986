using TormeRa.Model.Gestioni.PreventiviConsuntivi;


namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi
{
    public partial class RipartizionePersonaleConsuntivo : CambiaDestinatarioDataSource
    {
    }
}
