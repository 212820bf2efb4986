/*
 * Holds one summary row of rate and payments for a holder, with the lists behind it and contact
 * data, and derives balances from the stored totals. For example, TotaleRateScadute 1000,
 * TotaleVersamentiSuRate 600, Personali 0 and TotaleVersamenti 700 give
 * TotaleVersamentiRateSuccessive 100, Situazione 400 and Morosita 300.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Model.Gestioni.Versamenti;

namespace TormeRa.Model.Gestioni.Rate.Utils
{
    public class RigaRiepilogoRateVersamenti : IContattiProvider
    {
        /// <summary>
        /// Every list and the dictionary start empty so callers can add to them at once. Id is a
        /// new random Guid per instance, not taken from any stored record.
        /// </summary>
        public RigaRiepilogoRateVersamenti()
        {
            RateDaSollecitare = new List<Rata>();
            Rate = new List<Rata>();
            RipartizioniVersamenti = new List<RipartizioneVersamento>();
            InfoRate = new Dictionary<string, InfoRata>();
            ElencoContatti = new List<IContatto>();
            IdIntestatari = new List<Guid>();
            Solleciti = new List<Sollecito>();
            Id = Guid.NewGuid();
        }

        public Guid Id { get; set; }

        public Guid IdSoggetto { get; set; }

        public Guid IdIntestatario { get; set; }

        public int Codice { get; set; }

        public string Corpo { get; set; }

        public string CodiceUnita { get; set; }

        public string Nominativo { get; set; }

        public RuoloIntestatario Ruolo { get; set; }

        public StatoSollecitoRigariepilogoRateVersamenti StatoSollecito { get; set; }

        public string Gestione { get; set; }

        public decimal TotaleRate { get; set; }

        public decimal TotaleRateScadute { get; set; }

        public decimal TotaleVersamentiSuRate { get; set; }

        public decimal TotaleVersamenti { get; set; }

        public decimal Personali { get; set; }

        public decimal TotaleVersamentiRateSuccessive
        {
            get { return TotaleVersamenti - TotaleVersamentiSuRate; }
        }

        public DateTime? DataIngresso { get; set; }

        public DateTime? DataUscita { get; set; }

        public DateTime? UltimoSollecito { get; set; }

        public decimal Situazione
        {
            get { return TotaleRateScadute - TotaleVersamentiSuRate - Personali; }
        }

        /// <summary>
        /// Subtracts payments beyond those allocated to rate, so a holder who prepaid later rate
        /// shows less arrears than Situazione.
        /// </summary>
        public decimal Morosita
        {
            get { return Situazione - TotaleVersamentiRateSuccessive; }
        }

        public List<IContatto> ElencoContatti { get; set; }

        public List<Rata> RateDaSollecitare { get; set; }

        public List<Rata> Rate { get; set; }

        public List<RipartizioneVersamento> RipartizioniVersamenti { get; set; }

        /// <summary>
        /// Rebuilt on each access from RipartizioniVersamenti, with one entry per distinct
        /// Versamento even when it is split over several rate.
        /// </summary>
        public List<Versamento> Versamenti
        {
            get { return RipartizioniVersamenti.Select(x => x.Versamento).Distinct().ToList(); }
        }

        public List<Sollecito> Solleciti { get; set; }

        public Dictionary<string, InfoRata> InfoRate { get; set; }

        public string Note { get; set; }
        public List<Guid> IdIntestatari { get; set; }
        public string Tooltip { get; set; }
        public string InfoProprietari { get; set; }
        public Condominio Condominio { get; set; }

        /// <summary>
        /// Skips a contatto whose Riferimento already appears among the listed contacts, so each
        /// Riferimento is added once, wrapped in InfoContatto.
        /// </summary>
        public void AddContatto(Contatto contatto)
        {
            if (ElencoContatti.All(x => x.Riferimento != contatto.Riferimento))
            {
                ElencoContatti.Add(new InfoContatto(contatto));
            }
        }
    }
}
