/*
 * Holds a condominium name and the year the expense was incurred, both settable.
 */
namespace TormeRa.Model.DetrazioniFiscali.CessioneCredito
{
    public interface INomeFileDetrazioneFiscale
    {
        string CondominioDenominazione { get; set; }
        int AnnoSostenimentoSpesa { get; set; }
    }
}
