/*
 * Normalizes Fondo rows whose Descrizione starts with a fixed prefix: it sets Descrizione to
 * exactly that prefix text, sets Tipologia to FONDI DIVERSI and clears ContoCorrente. Any SQL
 * error is ignored.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Model.Condomini;
using DevExpress.Data.Filtering;

namespace TormeRa.Model.DatabaseUpgrade._2020
{
    public class DbUpgrade20200630 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20200630;
            }
        }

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

            // The trailing % matches the prefix followed by any text, and the Tipologia filter
            // skips rows that were already converted; a row with a null Tipologia fails the !=
            // comparison and stays untouched.
            var query = @"UPDATE Fondo SET
Descrizione = 'Fondo Tesoreria Banca Popolare di Sondrio'
,Tipologia='FONDI DIVERSI'
,ContoCorrente = NULL
WHERE Descrizione LIKE 'Fondo Tesoreria Banca Popolare di Sondrio%'
AND Tipologia != 'FONDI DIVERSI'
";
            IgnoreQueryError(uow, query);
        }
    }
}
