using DevExpress.Xpo;
using TormeRa.Common.Entities;
using TormeRa.Common.BusinessLayer;
using TormeRa.Core.Interfaces.BusinessLogic;
using TormeRa.Core.Extensions;
using TormeRa.Model.Condomini;
using TormeRa.Model.Contabilita;
using DevExpress.Data.Filtering;
using TormeRa.Model.Extensions;
using TormeRa.Core.Common.InventorFramework;
using TormeRa.Core.Interfaces.Entities;
using TormeRa.Common.BusinessLayer.Utility;

namespace TormeRa.Model.DatabaseUpgrade._2023
{
    public class DbUpgrade20231218 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20231218;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            try
            {
                // Removes every row from the performance log. TRUNCATE cannot be filtered and
                // cannot be undone outside a transaction.
                uow.ExecuteNonQuery("TRUNCATE TABLE LogPerformance");
            }
            catch
            {

            }
        }
    }
}
