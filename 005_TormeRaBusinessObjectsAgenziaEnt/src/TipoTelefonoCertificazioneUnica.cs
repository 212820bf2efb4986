/*
 * Phone kinds, each tagged with a one-letter short description, T or F.
 */
namespace TormeRa.BusinessObjects.AgenziaEntrate.CU
{
    using TormeRa.Common.Attributes;

    public enum TipoTelefonoCertificazioneUnica
    {
        [ShortDescription("T")]
        Telefono,
        [ShortDescription("F")]
        Fax
    }
}
