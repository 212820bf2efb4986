/*
 * One record per label position fed to the IndirizzoBusta report; records left without a Soggetto
 * fill the skipped positions at the start.
 */
using TormeRa.Model;

namespace TormeRa.Reporting.Stampe.Etichette
{
    public class EtichettaDS
    {
        #region Properties

        public int Numero { get; set; }

        public IIndirizzoEtichetta Soggetto { get; set; }

        public string NoteRiga1 { get; set; }

        public string NoteRiga2 { get; set; }

        public bool DestinatarioAggiuntivo { get; set; }

        #endregion Properties
    }
}
