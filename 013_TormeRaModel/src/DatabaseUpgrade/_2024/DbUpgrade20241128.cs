/*
 * Creates the CHA_AttivitaInterventiVIEW view, with one row for each article line of an activity
 * that still has something to invoice. Each CHA_ArticoliAttivitaInterventi row is joined to its
 * parent CHA_AttivitaInterventi and, where one exists, to its CHA_FattureScadenzeArticoli link and
 * that link's CHA_FatturaAttiva. The view exposes the article's fields, selected activity fields,
 * the invoice id and a formatted invoice number. CREATE VIEW fails once the view exists, and the
 * empty catch turns that, like any other error, into a silent no-op.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2024
{
    public class DbUpgrade20241128 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20241128;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            try
            {
                // The RIGHT OUTER JOIN keeps every article line even when it has no invoice link,
                // so the invoice columns are then NULL. A line linked to several invoice scadenze
                // appears once per link. Only activities with Importo > 0 and Importo different
                // from ImportoFatturato pass the filter, and a NULL in either field excludes the
                // row. Soggetto comes from the activity and falls back to the article. Id is cast
                // to varchar(255). NumFatt joins NumeroFattura, '/' and Serie, so invoice 12 in
                // series A reads 12/A. TOP(100) PERCENT is what lets SQL Server accept ORDER BY
                // inside a view, but it does not order queries made on the view.
                uow.ExecuteNonQuery(@"CREATE VIEW [dbo].[CHA_AttivitaInterventiVIEW]
                      AS
                      SELECT TOP(100) PERCENT dbo.CHA_ArticoliAttivitaInterventi.CreatedBy, dbo.CHA_ArticoliAttivitaInterventi.Created, dbo.CHA_ArticoliAttivitaInterventi.UpdatedBy, dbo.CHA_ArticoliAttivitaInterventi.Updated, dbo.CHA_AttivitaInterventi.Condominio,
                                   ISNULL(dbo.CHA_AttivitaInterventi.Soggetto, dbo.CHA_ArticoliAttivitaInterventi.Soggetto) AS Soggetto, dbo.CHA_ArticoliAttivitaInterventi.ArticoloServizio, dbo.CHA_ArticoliAttivitaInterventi.AttivitaInterventi, dbo.CHA_ArticoliAttivitaInterventi.Quantita,
                                   dbo.CHA_ArticoliAttivitaInterventi.Fatturato, dbo.CHA_ArticoliAttivitaInterventi.Data, dbo.CHA_ArticoliAttivitaInterventi.Tariffa, dbo.CHA_ArticoliAttivitaInterventi.DaFatturare, dbo.CHA_ArticoliAttivitaInterventi.Fatturabile, dbo.CHA_ArticoliAttivitaInterventi.Note,
                                   dbo.CHA_ArticoliAttivitaInterventi.OptimisticLockField, dbo.CHA_ArticoliAttivitaInterventi.Ritenuta, dbo.CHA_ArticoliAttivitaInterventi.Descrizione, dbo.CHA_ArticoliAttivitaInterventi.TipoNatura, dbo.CHA_ArticoliAttivitaInterventi.AliquotaIva,
                                   dbo.CHA_ArticoliAttivitaInterventi.CDRiga_Sezione, dbo.CHA_ArticoliAttivitaInterventi.Sezione_ELRATIA, dbo.CHA_ArticoliAttivitaInterventi.IdProspetto, dbo.CHA_ArticoliAttivitaInterventi.IdArticoli, dbo.CHA_ArticoliAttivitaInterventi.IdProspetti,
                                   dbo.CHA_ArticoliAttivitaInterventi.TipoScontoMaggiorazione, dbo.CHA_ArticoliAttivitaInterventi.ImportoScontoMaggiorazione, dbo.CHA_ArticoliAttivitaInterventi.PercentualeScontoMaggiorazione, dbo.CHA_AttivitaInterventi.DataInserimento, dbo.CHA_AttivitaInterventi.Importo,
                                   dbo.CHA_AttivitaInterventi.ImportoFatturato, dbo.CHA_AttivitaInterventi.Stato, dbo.CHA_AttivitaInterventi.Studio, dbo.CHA_AttivitaInterventi.ReferenteCliente, dbo.CHA_AttivitaInterventi.Operatore, dbo.CHA_AttivitaInterventi.TipologiaAttivita,
                                   dbo.CHA_AttivitaInterventi.ELRATIA_Generation, CAST(dbo.CHA_ArticoliAttivitaInterventi.Id AS varchar(255)) AS Id, dbo.CHA_AttivitaInterventi.Descrizione AS DescAttivita, dbo.CHA_FattureScadenzeArticoli.FatturaAttiva,
                                   { fn CONCAT({ fn CONCAT(dbo.CHA_FatturaAttiva.NumeroFattura, '/') }, dbo.CHA_FatturaAttiva.Serie) } AS NumFatt
                      FROM dbo.CHA_FatturaAttiva INNER JOIN
                                   dbo.CHA_FattureScadenzeArticoli ON dbo.CHA_FatturaAttiva.Id = dbo.CHA_FattureScadenzeArticoli.FatturaAttiva RIGHT OUTER JOIN
                                   dbo.CHA_ArticoliAttivitaInterventi INNER JOIN
                                   dbo.CHA_AttivitaInterventi ON dbo.CHA_ArticoliAttivitaInterventi.AttivitaInterventi = dbo.CHA_AttivitaInterventi.Id ON dbo.CHA_FattureScadenzeArticoli.ArticoliAttivitaInterventi = dbo.CHA_ArticoliAttivitaInterventi.Id
                      WHERE(dbo.CHA_AttivitaInterventi.Importo > 0) AND(dbo.CHA_AttivitaInterventi.Importo <> dbo.CHA_AttivitaInterventi.ImportoFatturato)
                      ORDER BY Id");
            }
            catch
            {
                
            }
        }
    }
}
