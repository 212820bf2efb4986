namespace TormeRa.Model.DetrazioniFiscali
{
    /// <summary>
    /// A credit-transfer communication for energy-efficiency works, whatever its year's layout
    /// (CessioneCreditoRiqualificazioneEnergetica2021…2024); the PDF writers take it and pick the
    /// layout they print.
    /// </summary>
    public interface ICessioneCreditoRiqualificazioneEnergetica
    {
    }
}
