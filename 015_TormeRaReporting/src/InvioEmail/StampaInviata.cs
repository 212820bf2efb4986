/*
 * Plain mutable property bag pairing a temporary file path and title with a report identifier.
 */
using System;

namespace TormeRa.Reporting.InvioEmail
{
    internal class StampaInviata
    {
        public Boolean DocumentoPrincipale { get; set; }

        public String TempFile { get; set; }

        public String Titolo { get; set; }

        public Guid ReportId { get; set; }
    }
}
