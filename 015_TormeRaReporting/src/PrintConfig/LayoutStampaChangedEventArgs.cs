/*
 * Event data carrying the paper format and page orientation of a changed print layout; the
 * constructor fills both, and they stay writable afterwards.
 */
using System;

namespace TormeRa.Reporting.PrintConfig
{
    public class LayoutStampaChangedEventArgs : EventArgs
    {
        public LayoutStampaChangedEventArgs(FormatoCarta formato, OrientamentoPagina orientamento)
        {
            FormatoCarta = formato;
            OritamentoPagina = orientamento;
        }

        public FormatoCarta FormatoCarta { get; set; }
        public OrientamentoPagina OritamentoPagina { get; set; }
    }
}
