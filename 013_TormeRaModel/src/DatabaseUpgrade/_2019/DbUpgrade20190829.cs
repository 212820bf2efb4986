/*
 * Turns DisposizioneMav.Progressivo into a bigint, then removes the Studio index, foreign key and
 * column from RangeProgressivi. Every statement goes through IgnoreQueryError, so a failure in one
 * is swallowed and the next still runs.
 */
using DevExpress.Xpo;
using System;

using DevExpress.Data.Filtering;

namespace TormeRa.Model.DatabaseUpgrade._2019
{
    public class DbUpgrade20190829 : IDbUpgrade
    {
        /// <summary>
        /// Runs sqlQuery and discards any exception, so each statement is attempted whether or not
        /// the one before it succeeded.
        /// </summary>
        private void IgnoreQueryError(UnitOfWork uow, string sqlQuery)
        {
            try
            {
                uow.ExecuteNonQuery(sqlQuery);
            }
            catch (Exception ex)
            {
                var sy = ex.Message;
            }
        }

        public double Versione
        {
            get
            {
                return 20190829;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            //aggiorno il progressivo a bigint
            IgnoreQueryError(uow, @"
                    EXECUTE sp_executesql  N'ALTER TABLE dbo.DisposizioneMav ALTER COLUMN Progressivo bigint'
                    ");

            //droppo la keu e il campo studio
            IgnoreQueryError(uow, @"
                    IF EXISTS ( SELECT 1 FROM sys.indexes WHERE object_id = OBJECT_ID(N'dbo.RangeProgressivi') AND name='iStudio_RangeProgressivi')
                    EXECUTE sp_executesql  N'DROP INDEX dbo.RangeProgressivi.iStudio_RangeProgressivi'
                    ");

            // The existence check on sys.foreign_keys turns this into a no-op on a database where
            // the constraint is already gone.
            IgnoreQueryError(uow, @"
                    IF EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'dbo.FK_RangeProgressivi_Studio') AND parent_object_id = Object_ID(N'dbo.RangeProgressivi'))
                    EXECUTE sp_executesql  N'ALTER TABLE dbo.RangeProgressivi DROP CONSTRAINT FK_RangeProgressivi_Studio'
                    ");

            // The column goes last because SQL Server refuses to drop a column that is still
            // referenced by an index or a constraint, and the two previous statements remove both.
            IgnoreQueryError(uow, @"
                    IF EXISTS(SELECT 1 FROM sys.columns WHERE Name = N'Studio' AND Object_ID = Object_ID(N'dbo.RangeProgressivi'))
                    EXECUTE sp_executesql  N'ALTER TABLE dbo.RangeProgressivi DROP COLUMN Studio'
                    ");
        }
    }
}
