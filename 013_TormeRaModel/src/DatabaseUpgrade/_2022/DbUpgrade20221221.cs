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

namespace TormeRa.Model.DatabaseUpgrade._2022
{
    public class DbUpgrade20221221 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20221221;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            // There is no try block, so a failure stops the upgrade. Note becomes nullable
            // nvarchar(500).
            uow.ExecuteNonQuery(@"ALTER TABLE CHA_ArticoliAttivitaInterventi ALTER COLUMN Note nvarchar(500) null");
        }
    }
}
