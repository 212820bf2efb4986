/*
 * Seeds CHA_ArticoloServizio with twenty default service articles, such as legal assistance,
 * reminders, F24, MAV and meetings, but only when the table has no rows at all. Every seeded row
 * gets a new Id, SYSTEM audit fields, Tariffa 0.00, Aliquota 22.00 and its own Codice. The
 * remaining flags are 0 and the optional references are NULL. The whole seed is a single INSERT
 * inside an IF block, and any failure is swallowed by the empty catch.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2024
{
    /// <summary>
    /// Follows the same IDbUpgrade shape as the other steps: Versione gives the number and Execute
    /// does the work. Execute receives the caller's UnitOfWork but only sends raw SQL through
    /// ExecuteNonQuery, so it creates no persistent objects.
    /// </summary>
    public class DbUpgrade20241218 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20241218;
            }
        }

        /// <summary>
        /// The seed runs from a single call. A later change to the defaults would therefore have to
        /// edit the VALUES rows in place, keeping the IF guard in mind.
        /// </summary>
        public void Execute(UnitOfWork uow)
        {
            // The empty catch hides every failure, so after an error the table is simply left as
            // it was, with no message.
            try
            {
                // The guard checks for any row: if even one article exists, for example one
                // entered by a user, none of the twenty is added. Values are positional, so all 27
                // columns must line up across every row; adding a column means adding a value at
                // the same position in each row, for example the sixteenth value is Codice ('LEG'
                // in the first row). Because the multi-row VALUES list is one statement, a value
                // that any single row's column rejects makes the whole insert fail.
                uow.ExecuteNonQuery(@"IF NOT EXISTS (SELECT TOP 1 1
                                     FROM dbo.CHA_ArticoloServizio)
                      BEGIN
                                     INSERT INTO CHA_ArticoloServizio
                                                           (
                                                               Id,
                                                               CreatedBy,
                                                               Created,
                                                               UpdatedBy,
                                                               Updated,
                                                               TipoCosto,
                                                               TipoRicavo,
                                                               IsService,
                                                               Tipo,
                                                               Descrizione,
                                                               Tariffa,
                                                               Aliquota,
                                                               ModFatturazione,
                                                               OptimisticLockField,
                                                               Categoria,
                                                               Codice,
                                                               Ritenuta,
                                                               TariffaPredefinita,
                                                               ImportoTariffaPredefinita,
                                                               TipoNatura,
                                                               RitenutaArticolo10,
                                                               RataUnica,
                                                               MesePredefinito,
                                                               GiornoPredefinito,
                                                               DataPredefinita,
                                                               RaggruppaArticoliFatturazione,
                                                               EscludiCalcoloMensile
                                                           )
                                                           VALUES
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Assistenza legale', 0.00, 22.00, NULL, 0, NULL, 'LEG', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Riparto Locatore/Conduttore', 0.00, 22.00, NULL, 0, NULL, 'PRO/INQ', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Elaborazione 770', 0.00, 22.00, NULL, 0, NULL, '770', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Pratica Subentro', 0.00, 22.00, NULL, 0, NULL, 'SUB', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Pratica Detrazione Fiscale', 0.00, 22.00, NULL, 0, NULL, 'DF', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Interveto', 0.00, 22.00, NULL, 0, NULL, 'INTER', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Certificazione Beni Immobili', 0.00, 22.00, NULL, 0, NULL, 'CBIMM', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Secondo Sollecito', 0.00, 22.00, NULL, 0, NULL, '2°soll', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Generazione e invio Liberatoria', 0.00, 22.00, NULL, 0, NULL, 'DOC/LIB', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Elaborazione CU', 0.00, 22.00, NULL, 0, NULL, 'CU', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Pratica Sinistro', 0.00, 22.00, NULL, 0, NULL, 'SIN', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Letture/Calcolo consumi', 0.00, 22.00, NULL, 0, NULL, 'LETT', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Elaborazione F24', 0.00, 22.00, NULL, 0, NULL, 'F24', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Primo Sollecito', 0.00, 22.00, NULL, 0, NULL, '1°soll', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Invio 896', 0.00, 22.00, NULL, 0, NULL, '896', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Invio MAV', 0.00, 22.00, NULL, 0, NULL, 'MAV', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Assemblea Straordinaria', 0.00, 22.00, NULL, 0, NULL, 'ASS', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Terzo o successivi Sollecito', 0.00, 22.00, NULL, 0, NULL, 'Succ.Soll', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Pratica Dilazione', 0.00, 22.00, NULL, 0, NULL, 'DILAZ', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0),
                                                           (NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(), NULL, NULL, 0, 0, 'Elaborazione AC', 0.00, 22.00, NULL, 0, NULL, 'AC', NULL, 0, 0.00, NULL, 0, 0, 0, 0, NULL, 0, 0);
                      END");
            }
            catch
            {
                
            }
        }
    }
}
