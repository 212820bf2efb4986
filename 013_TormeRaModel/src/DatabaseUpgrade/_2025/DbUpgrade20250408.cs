/*
 * Upgrade step 20250408 redefines two columns as nullable nvarchar: Intervento.RifiutatoCommento
 * at 250 characters and CHA_ArticoliAttivitaInterventi.IdProspetti at 1600.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.DatabaseUpgrade._2025
{
    public class DbUpgrade20250408 : IDbUpgrade
    {
        #region IDbUpgrade Members

        public double Versione
        {
            get { return 20250408; }
        }

        public void Execute(UnitOfWork uow)
        {
            try
            {
                // Both statements share one try block, so if the first ALTER throws, the second is
                // skipped and the error is discarded.
                uow.ExecuteNonQuery(@"ALTER TABLE Intervento ALTER COLUMN RifiutatoCommento nvarchar(250) null");
                uow.ExecuteNonQuery(@"ALTER TABLE CHA_ArticoliAttivitaInterventi ALTER COLUMN IdProspetti nvarchar(1600) null");
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
