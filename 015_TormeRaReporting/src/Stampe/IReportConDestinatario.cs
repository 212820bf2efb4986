/*
 * Marks a report that exposes one read-only IDestinatarioReport recipient.
 */
using TormeRa.Reporting.Destinatari;

namespace TormeRa.Reporting.Stampe
{
    public interface IReportConDestinatario
    {
        IDestinatarioReport Destinatario { get; }
    }
}
