/*
 * Data-transfer shapes for showing a MAV send log. Each header describes one file, with its
 * amount, insert data, user and source, and holds a collection of detail rows. Each detail row
 * names a subject, a condominium, an amount and a grouping, and may carry a matched Versamento
 * with its reconciliation state.
 */
using TormeRa.Model.Gestioni.Versamenti;
using MoreLinq;
using System.Collections.ObjectModel;

namespace TormeRa.Model.Logs
{
    public class LogInviiMavDto
    {
        public string NomeFile { get; set; }
        public string DataInserimento { get; set; }
        public string Data { get; set; }
        public decimal Importo { get; set; }
        public string UtenteInserimento { get; set; }
        public string ProvenienzaLog { get; set; }
        public Collection<LogInviiDetailDto> Raggruppamenti { get; set; }
    }
    public class LogInviiDetailDto
    {
        public string Soggetto { get; set; }
        public string Condominio { get; set; }
        public decimal Importo { get; set; }
        public string DescrizioneRaggruppamento { get; set; }
        public Versamento Versamento { get; set; }
        /// <summary>
        /// Derived rather than stored: true exactly when Versamento is set, and it has no setter.
        /// </summary>
        public bool VersamentoAssociato => Versamento != null;
        public Movimenti.StatoRiconciliazioneEsteso StatoRiconciliazioneEstesoVersamento { get; set; }
        public string RiferimentoIncassoVersamento { get; set; }
    }
}
