using System.Collections.Generic;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Reporting.MergeHandlers
{
    /// <summary>
    /// Classe che contiene le informazioni necessarie al merging
    /// in base alla modalità che è stata richiesta.
    /// </summary>
    public class SoggettoMergingInformation
    {
        /// <summary>
        /// Condominio associato alla stampa
        /// </summary>
        public Condominio Condominio { get; private set; }
        /// <summary>
        /// Eventuale gestione associata alla stampa
        /// </summary>
        public Gestione Gestione { get; private set; }
        /// <summary>
        /// Modalità richiesta
        /// </summary>
        public SoggettoMergingMode MergingMode { get; private set; }
        /// <summary>
        /// Elenco di soggetti associati alla stampa
        /// </summary>
        public List<Soggetto> Soggetti { get; set; }

        /// <summary>
        /// Costruttore per la modalità <see cref="SoggettoMergingMode.ElencoSoggetti"/>
        /// </summary>
        /// <param name="condominio"></param>
        /// <param name="elencoSoggetti"></param>
        public SoggettoMergingInformation(Condominio condominio, List<Soggetto> elencoSoggetti)
        {
            Condominio = condominio;
            Gestione = null;
            MergingMode = SoggettoMergingMode.ElencoSoggetti;
            // The list is stored as given, not copied, so later changes by the caller show up
            // here; Soggetti stays public-settable for that reason too.
            Soggetti = elencoSoggetti;
        }

        /// <summary>
        /// Costruttore per la modalità <see cref="SoggettoMergingMode.Intestatari"/>
        /// </summary>
        /// <param name="gestione"></param>
        public SoggettoMergingInformation(Gestione gestione)
        {
            // Gestione must not be null; the condominio is always taken from it, so Condominio and
            // Gestione stay consistent in this mode.
            Condominio = gestione.Condominio;
            Gestione = gestione;
            // Soggetti is left null in this mode and in the Soggetti mode; consumers must not
            // assume a list.
            MergingMode = SoggettoMergingMode.Intestatari;
        }

        /// <summary>
        /// Costruttore per la modalità <see cref="SoggettoMergingMode.Soggetti"/>
        /// </summary>
        /// <param name="condominio"></param>
        public SoggettoMergingInformation(Condominio condominio)
        {
            Condominio = condominio;
            Gestione = null;
            // Gestione stays null here, so Soggetti mode covers the condominio without a specific
            // gestione.
            MergingMode = SoggettoMergingMode.Soggetti;
        }
    }
}
