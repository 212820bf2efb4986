/*
 * Deletes SoggettoIntestatarioQuotaDetrazione rows whose quota is 0 and sets empty-string
 * TipoNatura values to NULL, then commits. Any exception is caught and dropped, so the caller
 * never learns of a failure.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Core;
using TormeRa.Model;

namespace TormeRa.Model.DatabaseUpgrade.Common
{
    public class CommonQuery
    {
        public void ExecuteKnownFixes(UnitOfWork uow)
        {
            try
            {
                uow.ExecuteNonQuery($"delete from SoggettoIntestatarioQuotaDetrazione where quota = 0");
                uow.ExecuteNonQuery("update fsa set TipoNatura = null from CHA_FattureScadenzeArticoli fsa where fsa.TipoNatura = ''");
                uow.CommitChanges();
            }
            catch (Exception)
            {
            }
        }
    }
}
