/*
 * Pairs a gestione with the amount a notice still owes on it, as summed in
 * RigaFoglioRiscossioniDS; GetImportoGestione reads Importo back.
 */
using TormeRa.Model.Gestioni;

namespace TormeRa.Reporting.Stampe.Rate.DataSources
{
    public class ImportoGestioneFoglioRiscossioniDS
    {
        #region Properties

        public Gestione Gestione { get; set; }
        public decimal Importo { get; set; }

        #endregion

        #region Constructors

        public ImportoGestioneFoglioRiscossioniDS(Gestione gestione, decimal importo)
        {
            this.Gestione = gestione;
            this.Importo = importo;
        }

        #endregion
    }
}
