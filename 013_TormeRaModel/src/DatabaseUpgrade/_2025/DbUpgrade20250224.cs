/*
 * Upgrade step 20250224 changes StudioAmministratori.WebServiceSondrio from one exact old endpoint
 * string to a newer one. Rows holding any other value, including null, are left as they are, and
 * any exception is caught and ignored.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.DatabaseUpgrade._2025
{
    public class DbUpgrade20250224 : IDbUpgrade
    {
        #region IDbUpgrade Members

        public double Versione
        {
            get { return 20250224; }
        }

        public void Execute(UnitOfWork uow)
        {
            try
            {
                uow.ExecuteNonQuery(@"UPDATE StudioAmministratori
                                      SET WebServiceSondrio = 'https://apigwinbound.popso.it/Mav/MavOnline/v2'
                                      WHERE WebServiceSondrio = 'https://apigwinbound.popso.it/MavOnline_v1/MavFrecciaService.ws'");
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
