/*
 * Copies each Condominio's CodiceSottoServizio into CodiceSottoservizioSondrio, together with the
 * Id of its ContoCorrente flagged Predefinito. Each copied row gets a new Id and 'admin' audit
 * fields. A code that is already present in the target table is not inserted again, and any SQL
 * error is swallowed by IgnoreQueryError.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Model.Condomini;
using DevExpress.Data.Filtering;

namespace TormeRa.Model.DatabaseUpgrade._2020
{
    public class DbUpgrade20200129 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20200129;
            }
        }

        /// <summary>
        /// Runs sqlQuery and discards any exception, so a failing insert leaves the step complete
        /// and the table unchanged.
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

        public void Execute(UnitOfWork uow)
        {

            // IsNull(CodiceSottoServizio,'') turns a NULL code into '', so both NULL and empty
            // codes are filtered out; the outer NOT EXISTS compares the derived rows against the
            // codes already in the target table.
            var query = @"
    INSERT INTO CodiceSottoservizioSondrio(
	    Id
	    ,CreatedBy
	    ,Created
	    ,UpdatedBy
	    ,Updated
	    ,Condominio
	    ,CodiceSottoServizio
	    ,ContoCorrenteCondominio
    )
    SELECT A.* FROM (
    SELECT 
	    NEWID() AS Id
	    ,'admin' As CreatedBy
	    ,GetDate() AS Created
	    ,'admin' As UpdatedBy
	    ,GetDate() AS Updated
	    ,Condominio.Id As Condominio
	    ,CodiceSottoServizio
	    ,ContoCorrente.Id as ContoCorrenteCondominio
      FROM Condominio
      INNER JOIN ContoCorrente ON ContoCorrente.Condominio=Condominio.id
      WHERE IsNull(CodiceSottoServizio,'') !=''
      AND ContoCorrente.Predefinito=1
    )
    AS A
    WHERE NOT EXISTS(SELECT * FROM CodiceSottoservizioSondrio WHERE CodiceSottoServizio = A.CodiceSottoServizio)
";
            IgnoreQueryError(uow, query);
        }
    }
}
