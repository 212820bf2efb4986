using TormeRa.Common;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;

namespace TormeRa.Dto.Assemblee
{
    /// <summary>
    /// One unit held by the subject of a roll-call row, with its thousandths, role and voting
    /// checks.
    /// </summary>
    public class RigaAppelloUnita : Observable
    {

        /// <summary>
        /// Null means no representation choice has been made yet, which is distinct from false.
        /// </summary>
        private bool? _rappresentaOrdinarie;

        private bool? _rappresentaStraordinarie;

        private bool? _rappresentaConduzione;

        /// <summary>
        /// The parent row is fixed at construction; the private setter stops it being reassigned.
        /// </summary>
        public RigaAppelloUnita(RigaAppello rigaAppello)
        {
            RigaAppello = rigaAppello;
        }


        public RigaAppello RigaAppello { get; private set; }

        public UnitaImmobiliare Unita { get; set; }

        /// <summary>
        /// The unit's thousandths carried into vote totals.
        /// </summary>
        public decimal Millesimi { get; set; }

        public decimal Ruolo { get; set; }

        public RuoloIntestatario TipoRuolo { get; set; }

        /// <summary>
        /// Indica se compare il check Ordinaria per il firmatario.
        /// </summary>
        public bool DirittoVotoOrdinarie { get; set; }

        /// <summary>
        /// Indica se sul firmatario compare il check Straordinaria.
        /// </summary>
        public bool DirittoVotoStraordinarie { get; set; }

        /// <summary>
        /// Indica se sul firmatario compare il check Conduzione.
        /// </summary>
        public bool DirittoVotoConduzione { get; set; }


        /// <summary>
        /// Indica se i check Ordinaria della prima colonna sono stati flaggati.
        /// </summary>
        public bool DelibereOrdinarie { get; set; }

        /// <summary>
        /// Indica se i check Straordinaria della prima colonna sono stati flaggati.
        /// </summary>
        public bool DelibereStraordinarie { get; set; }

        /// <summary>
        /// Indica se i check Conduzione della prima colonna sono stati flaggati.
        /// </summary>
        public bool DelibereConduzione { get; set; }

        /// <summary>
        /// Booleano gestione rappresentanza di unita' in comproprietà.
        /// </summary>
        public bool? RappresentaOrdinarie
        {
            // Raises a change notification through SetProperty, unlike the plain auto-properties
            // above.
            set
            {
                SetProperty(ref this._rappresentaOrdinarie, value, "RappresentaOrdinarie");
            }
            get
            {
                return this._rappresentaOrdinarie;
            }
        }

        public bool? RappresentaStraordinarie
        {
            set
            {
                SetProperty(ref this._rappresentaStraordinarie, value, "RappresentaStraordinarie");
            }
            get
            {
                return this._rappresentaStraordinarie;
            }
        }

        public bool? RappresentaConduzione
        {
            set
            {
                SetProperty(ref this._rappresentaConduzione, value, "RappresentaConduzione");
            }
            get
            {
                return this._rappresentaConduzione;
            }
        }

    }
}
