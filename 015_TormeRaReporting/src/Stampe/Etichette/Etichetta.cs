/*
 * A label-ready copy of an address. The copy constructor takes title, postal name and mailing
 * address from any IIndirizzoEtichetta, so soggetti and their additional recipients can share one
 * list of labels. Skip is left at false.
 */
using TormeRa.Model;
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Reporting.Stampe.Etichette
{
    public class Etichetta : IIndirizzoEtichetta
    {
        #region Constructors

        public Etichetta()
        {
        }

        public Etichetta(IIndirizzoEtichetta item)
        {
            this.Titolo = item.Titolo;
            this.DenominazionePostale = item.DenominazionePostale;
            this.IndirizzoPerCorrispondenza = item.IndirizzoPerCorrispondenza;
        }

        #endregion Constructors

        #region Properties

        public bool Skip { get; set; }

        public string Titolo { get; set; }

        public string DenominazionePostale { get; set; }

        public Indirizzo IndirizzoPerCorrispondenza { get; set; }

        #endregion Properties
    }
}
