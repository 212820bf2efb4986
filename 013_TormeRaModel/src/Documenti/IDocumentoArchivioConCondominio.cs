/*
 * A temporary archive document that can also give an export folder without the condominium.
 */
namespace TormeRa.Model.Documenti
{
    public interface IDocumentoArchivioConCondominio : IDocumentoArchivioTemporaneo
    {
        string GetCartellaEsportazioneSenzaCondominio();
    }
}
