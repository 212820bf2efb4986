/*
 * Upgrade step 20250206 rebuilds CHA_AttivitaInterventiVIEW by dropping it when present, then
 * creating it again in a second call. The new view joins CHA_ArticoliAttivitaInterventi rows to
 * their parent CHA_AttivitaInterventi row and, through left joins, to the invoice the row was
 * billed on, so rows that were never billed keep a null FatturaAttiva. Soggetto falls back to the
 * article row's own value when the parent's is null, Id is cast to varchar(255), and NumFatt is
 * NumeroFattura, a slash, then Serie. Failures before the drop finishes are swallowed, and later
 * ones are rethrown. Nothing is committed here.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.DatabaseUpgrade._2025
{
    public class DbUpgrade20250206 : IDbUpgrade
    {
        #region IDbUpgrade Members

        public double Versione
        {
            get { return 20250206; }
        }

        public void Execute(UnitOfWork uow)
        {
            // False until the drop statement returns. The catch block reads it to decide whether a
            // failure may have left the database without the view.
            var dropEseguito = false;
            try
            {
                // Looks the name up in sys.objects with type 'V', so the drop runs only when a
                // view by that name exists. A database that never had the view therefore passes
                // this step without error and goes straight on to the create.
                uow.ExecuteNonQuery(@"IF EXISTS (SELECT 1
                                 FROM sys.objects
                                 WHERE object_id = OBJECT_ID(N'dbo.CHA_AttivitaInterventiVIEW')
                                       AND type = 'V')
                      BEGIN
                          DROP VIEW dbo.CHA_AttivitaInterventiVIEW;
                      END");
                dropEseguito = true;
                // CREATE VIEW must be the only statement in its batch, which is why it is sent as
                // a separate ExecuteNonQuery call after the drop. If it fails, the error is rethrown,
                // since the drop has already run and the database would be left without the view.
                uow.ExecuteNonQuery(@"CREATE VIEW dbo.CHA_AttivitaInterventiVIEW
                      AS
                      SELECT TOP (100) PERCENT dbo.CHA_ArticoliAttivitaInterventi.CreatedBy, dbo.CHA_ArticoliAttivitaInterventi.Created, dbo.CHA_ArticoliAttivitaInterventi.UpdatedBy, dbo.CHA_ArticoliAttivitaInterventi.Updated, ISNULL(dbo.CHA_AttivitaInterventi.Soggetto,
                      dbo.CHA_ArticoliAttivitaInterventi.Soggetto) AS Soggetto, dbo.CHA_ArticoliAttivitaInterventi.ArticoloServizio, dbo.CHA_ArticoliAttivitaInterventi.AttivitaInterventi, dbo.CHA_ArticoliAttivitaInterventi.Quantita, dbo.CHA_ArticoliAttivitaInterventi.Fatturato,
                      dbo.CHA_ArticoliAttivitaInterventi.Data, dbo.CHA_ArticoliAttivitaInterventi.Tariffa, dbo.CHA_ArticoliAttivitaInterventi.DaFatturare, dbo.CHA_ArticoliAttivitaInterventi.Note, dbo.CHA_ArticoliAttivitaInterventi.Ritenuta,
                      dbo.CHA_ArticoliAttivitaInterventi.Descrizione, dbo.CHA_ArticoliAttivitaInterventi.TipoNatura, dbo.CHA_ArticoliAttivitaInterventi.AliquotaIva, dbo.CHA_ArticoliAttivitaInterventi.CDRiga_Sezione, dbo.CHA_ArticoliAttivitaInterventi.Sezione_ELRATIA,
                      dbo.CHA_ArticoliAttivitaInterventi.IdProspetto, dbo.CHA_ArticoliAttivitaInterventi.IdArticoli, dbo.CHA_ArticoliAttivitaInterventi.IdProspetti, dbo.CHA_ArticoliAttivitaInterventi.TipoScontoMaggiorazione, dbo.CHA_ArticoliAttivitaInterventi.ImportoScontoMaggiorazione,
                      dbo.CHA_ArticoliAttivitaInterventi.PercentualeScontoMaggiorazione, dbo.CHA_AttivitaInterventi.DataInserimento, dbo.CHA_AttivitaInterventi.Importo, dbo.CHA_AttivitaInterventi.ImportoFatturato, dbo.CHA_AttivitaInterventi.Stato, dbo.CHA_AttivitaInterventi.Studio,
                      dbo.CHA_AttivitaInterventi.ReferenteCliente, dbo.CHA_AttivitaInterventi.Operatore, dbo.CHA_AttivitaInterventi.TipologiaAttivita, dbo.CHA_AttivitaInterventi.ELRATIA_Generation, CAST(dbo.CHA_ArticoliAttivitaInterventi.Id AS varchar(255)) AS Id,
                      dbo.CHA_AttivitaInterventi.Descrizione AS DescAttivita, dbo.CHA_FattureScadenzeArticoli.FatturaAttiva, { fn CONCAT({ fn CONCAT(dbo.CHA_FatturaAttiva.NumeroFattura, '/') }, dbo.CHA_FatturaAttiva.Serie) } AS NumFatt, dbo.CHA_AttivitaInterventi.Condominio
                      FROM   dbo.CHA_AttivitaInterventi INNER JOIN
                             dbo.CHA_ArticoliAttivitaInterventi ON dbo.CHA_ArticoliAttivitaInterventi.AttivitaInterventi = dbo.CHA_AttivitaInterventi.Id LEFT OUTER JOIN
                             dbo.CHA_FattureScadenzeArticoli ON dbo.CHA_FattureScadenzeArticoli.ArticoliAttivitaInterventi = dbo.CHA_ArticoliAttivitaInterventi.Id LEFT OUTER JOIN
                             dbo.CHA_ScadenzaPagamentiAttiva ON dbo.CHA_ScadenzaPagamentiAttiva.IdScadenzaDiRiferimento = CHA_fattureScadenzeArticoli.ScadenzaAttiva LEFT OUTER JOIN
                             dbo.CHA_FatturaAttiva ON CHA_FatturaAttiva.ID = CHA_ScadenzaPagamentiAttiva.FatturaAttiva;");
            }
            catch (Exception)
            {
                // Errors from the existence check or the drop itself are discarded, so the runner
                // sees success while the view stays as it was.
                if (dropEseguito)
                    throw;
            }
        }

        #endregion
    }
}
