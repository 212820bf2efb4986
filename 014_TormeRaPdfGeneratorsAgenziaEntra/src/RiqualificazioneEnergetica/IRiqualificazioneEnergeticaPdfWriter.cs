/*
 * Contract with four GeneraPdf overloads: one each for the 2021, 2022 and 2023
 * CessioneCreditoRiqualificazioneEnergetica models and one for the
 * ICessioneCreditoRiqualificazioneEnergetica interface, each returning a string.
 */
using TormeRa.Model.DetrazioniFiscali;

namespace TormeRa.PdfGenerators.AgenziaEntrate.RiqualificazioneEnergetica
{
    public interface IRiqualificazioneEnergeticaPdfWriter
    {
        string GeneraPdf(CessioneCreditoRiqualificazioneEnergetica2021 model);
        string GeneraPdf(CessioneCreditoRiqualificazioneEnergetica2022 model);
        string GeneraPdf(CessioneCreditoRiqualificazioneEnergetica2023 model);
        string GeneraPdf(ICessioneCreditoRiqualificazioneEnergetica model);
    }
}
