/*
 * Seeds CHA_ArticoloServizio with 21 catalogue entries, each identified by a Codice such as '770',
 * 'F24' or 'LEG', by sending one T-SQL batch through the UnitOfWork. Every insert is guarded by
 * its own existence check, so running Execute on a database that already holds some of these codes
 * adds only the missing ones. All seeded rows share the same defaults: IsService and Tipo 0, zero
 * tariffs, Aliquota 22.00, audit columns set to 'SYSTEM' and the server's current time, and a
 * fresh NEWID() key. Only Descrizione and Codice differ between rows.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2025
{
    /// <summary>
    /// An IDbUpgrade with no fields. The version it reports and the work Execute performs are both
    /// fixed, so every instance behaves the same way.
    /// </summary>
    public class DbUpgrade20250310 : IDbUpgrade
    {
        /// <summary>
        /// Constant value returned by IDbUpgrade.Versione on every call. It is typed as a double
        /// although the literal is a whole number.
        /// </summary>
        public double Versione { get { return 20250310; } }

        /// <summary>
        /// Runs the whole seed as a single ExecuteNonQuery call on the caller's UnitOfWork. Nothing
        /// is read back and the method returns nothing, so the caller cannot tell from it how many
        /// of the 21 rows were actually inserted.
        /// </summary>
        public void Execute(UnitOfWork uow)
        {
            // Any exception thrown by ExecuteNonQuery is caught by the empty handler and
            // discarded. Execute therefore always returns normally, and a seed that failed partly
            // or entirely is not reported to the caller.
            try
            {
                // Each block repeats one pattern: IF NOT EXISTS looks for a row with that block's
                // Codice whose IsService equals 0, with NULL read as 0 through ISNULL, and inserts
                // only when none is found. Example: on a first run no 'LEG' row exists, so one is
                // inserted; on a second run the check finds it and skips. A 'LEG' row with
                // IsService 1 fails the check, so another 'LEG' row with IsService 0 is still
                // added. The 27 listed columns map by position to the 27 values, grouped line by
                // line, so any new block must keep both lists in the same order.
                uow.ExecuteNonQuery(@"
                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = '770' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Elaborazione 770', '770',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = 'AC' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Elaborazione AC', 'AC',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = 'CU' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Elaborazione CU', 'CU',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = 'F24' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Elaborazione F24', 'F24',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = '1°soll' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Primo Sollecito', '1°soll',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = '2°soll' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Secondo Sollecito', '2°soll',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = 'Succ.Soll' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Terzo o successivi Sollecito', 'Succ.Soll',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = 'CBIMM' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Certificazione Beni Immobili', 'CBIMM',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = 'INTER' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Interveto/Sopralluogo', 'INTER',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = 'DF' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Pratica Detrazione Fiscale', 'DF',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = 'ASS' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Assemblea Straordinaria', 'ASS',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = 'LETT' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Letture/Calcolo consumi', 'LETT',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = 'SIN' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Pratica Sinistro', 'SIN',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = 'SUB' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Pratica Subentro', 'SUB',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = 'DILAZ' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Pratica Dilazione', 'DILAZ',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = 'MAV' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Invio MAV', 'MAV',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = '896' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Invio 896', '896',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = 'PRO/INQ' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Riparto Locatore/Conduttore', 'PRO/INQ',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = 'POD/PDR' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Gestione POD/PDR condominiali', 'POD/PDR',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = 'DOC/LIB' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Generazione e invio Liberatoria', 'DOC/LIB',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;

                    IF NOT EXISTS (SELECT 1 FROM dbo.CHA_ArticoloServizio WHERE Codice = 'LEG' AND ISNULL(IsService, 0) = 0)
                    BEGIN
                        INSERT INTO CHA_ArticoloServizio
                        (
                            Id, CreatedBy, Created, UpdatedBy, Updated,
                            TipoCosto, TipoRicavo, IsService, Tipo,
                            Descrizione, Codice,
                            Tariffa, Aliquota, ModFatturazione, OptimisticLockField,
                            Categoria, Ritenuta, TariffaPredefinita,
                            ImportoTariffaPredefinita, TipoNatura, RitenutaArticolo10,
                            RataUnica, MesePredefinito, GiornoPredefinito, DataPredefinita,
                            RaggruppaArticoliFatturazione, EscludiCalcoloMensile
                        )
                        VALUES
                        (
                            NEWID(), 'SYSTEM', GETDATE(), 'SYSTEM', GETDATE(),
                            NULL, NULL, 0, 0,
                            'Assistenza legale', 'LEG',
                            0.00, 22.00, NULL, 0,
                            NULL, NULL, 0,
                            0.00, NULL, 0,
                            0, 0, 0, NULL,
                            0, 0
                        )
                    END;
            ");
            }
            catch (System.Exception)
            {

            }
        }


    }
}
