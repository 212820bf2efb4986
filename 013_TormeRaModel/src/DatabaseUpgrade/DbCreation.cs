/*
 * Upgrades a SQL Server database by sending a fixed series of raw T-SQL batches, in order, through
 * the XPO unit of work it is given. First it adds two covering indexes on dbo.Fattura and asks the
 * server to recompile plans that use that table. Next it rebuilds the view
 * CHA_AttivitaInterventiVIEW from scratch. Last, it seeds twenty-one rows into
 * CHA_ArticoloServizio. Each step guards itself, either with an existence test or with a drop
 * before the create, so running Execute again on an upgraded database adds nothing new; it only
 * recreates the view and repeats the recompile marks. The Versione property is a constant and
 * shares no state with Execute.
 */
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo;
using TormeRa.Common;

namespace TormeRa.Model.DatabaseUpgrade
{
    /// <summary>
    /// The class has no fields, so every call to Execute works only through the UnitOfWork passed
    /// in and carries nothing over to the next call. No shown code commits or rolls back, so
    /// whether the statements become permanent depends on the unit of work and connection the
    /// caller supplies. Each statement is sent with ExecuteNonQuery, so a SQL error comes back as
    /// an exception from that call. The statements after it in Execute are then never reached,
    /// while the ones before it have already been sent to the server.
    /// </summary>
    public class DbCreation 
    {
        /// <summary>
        /// A read-only version number attached to this upgrade step. It has no setter and no
        /// backing field, and Execute never reads it, so the number has no effect on which
        /// statements run or how they behave. The getter returns the same constant whatever state
        /// the database is in, so any comparison made against it sees the same value before and
        /// after Execute runs.
        /// </summary>
        public double Versione 
        { 
            // Returns the integer literal 0, widened implicitly to the double 0.0 on every call.
            // Nothing is computed or looked up, so the value cannot change at run time and can
            // only be altered by editing this line.
            get { return 0; } 
        }
        /// <summary>
        /// Makes six ExecuteNonQuery calls in a fixed order: two index guards, the recompile, the
        /// view drop, the view create, and one large batch of seed inserts. Order matters in two
        /// places. The recompile comes after the indexes so that plans built later can take them
        /// into account. The drop must come before the create because CREATE VIEW fails when a view
        /// with that name already exists. The method expects dbo.Fattura, the CHA_ tables and the
        /// columns named below to be present; if one is missing, the statement that uses it throws
        /// and the rest are skipped.
        /// </summary>
        public void Execute(UnitOfWork uow)
        {
            // Creates a nonclustered index keyed on Condominio then AnnoProtocollo, with Id stored
            // in the leaf level through INCLUDE. A query that filters on both keys, or on
            // Condominio alone as the leading column, and reads only Id can then be answered from
            // the index without touching the table rows. The guard looks in sys.indexes for this
            // name on the object id of dbo.Fattura. Only the name is checked, so an existing index
            // with this name but different columns is left as it is and this statement does
            // nothing. If dbo.Fattura is absent, OBJECT_ID yields NULL, the guard finds no row,
            // and CREATE INDEX then fails.
            uow.ExecuteNonQuery(@"
                                IF NOT EXISTS(SELECT *
                                        FROM sys.indexes
                                        WHERE name='IX_Fattura_Condominio_AnnoProtocollo' AND object_id = OBJECT_ID('dbo.Fattura'))
                                BEGIN
                                          create index IX_Fattura_Condominio_AnnoProtocollo on dbo.Fattura (Condominio, AnnoProtocollo) INCLUDE (Id)
                                END");

            // Uses the same guard pattern as the index above, here keyed on AnnoProtocollo alone
            // with Id included. It serves filters on AnnoProtocollo that give no Condominio value.
            // The composite index cannot seek on such filters, because AnnoProtocollo is its
            // second key column and its rows are ordered by Condominio first. For example, WHERE
            // AnnoProtocollo = @a can seek only this index. WHERE Condominio = @c AND
            // AnnoProtocollo = @a can seek either index, and the optimizer picks one. In both
            // cases the included Id means the query reads no table rows at all.
            uow.ExecuteNonQuery(@"
                                IF NOT EXISTS(SELECT *
                                        FROM sys.indexes
                                        WHERE name='IX_Fattura_AnnoProtocollo' AND object_id = OBJECT_ID('dbo.Fattura'))
                                BEGIN
                                          create index IX_Fattura_AnnoProtocollo on dbo.Fattura (AnnoProtocollo) INCLUDE (Id)
                                END");

            // sp_recompile on a table marks the stored procedures, triggers and user-defined
            // functions that reference it, so each one builds a fresh plan the next time it runs.
            // It does not rebuild them immediately. Running it after both index statements lets
            // those fresh plans consider the indexes just added. It runs even when both guards
            // found their indexes already in place, so every call to Execute triggers these
            // recompilations again, and the first runs afterwards pay the compile cost.
            uow.ExecuteNonQuery(@"sp_recompile Fattura");

            // Drops the view only when sys.objects holds an object with that name and type 'V', so
            // a first run on a database without the view passes through without error. Dropping
            // first is what lets the CREATE VIEW below run on every call and always leave the
            // column list written there in place. Between this call and the next, the view does
            // not exist. If the create then fails, the database is left without the view, and
            // anything that queries it will fail until Execute succeeds.
            uow.ExecuteNonQuery(@"IF EXISTS (SELECT 1
                                 FROM sys.objects
                                 WHERE object_id = OBJECT_ID(N'dbo.CHA_AttivitaInterventiVIEW')
                                       AND type = 'V')
                      BEGIN
                          DROP VIEW dbo.CHA_AttivitaInterventiVIEW;
                      END");

            // SQL Server requires CREATE VIEW to be the first statement in its batch, so it is
            // sent in its own call, apart from the drop. Lines in CHA_ArticoliAttivitaInterventi
            // are inner-joined to their header in CHA_AttivitaInterventi, so a header with no
            // lines gives no rows. Left joins keep lines with no CHA_FattureScadenzeArticoli link,
            // which then get a NULL FatturaAttiva. A line with two such links appears twice.
            // Soggetto comes from the header, falling back to the line's value only when the
            // header's is NULL. NumFatt joins NumeroFattura, '/' and Serie, so 15 and 'B' give
            // '15/B'.
            uow.ExecuteNonQuery(@"
                        CREATE VIEW [dbo].[CHA_AttivitaInterventiVIEW]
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
                               dbo.CHA_FatturaAttiva ON CHA_FatturaAttiva.ID = CHA_ScadenzaPagamentiAttiva.FatturaAttiva");

            // Seeds 21 rows into CHA_ArticoloServizio in one batch, each behind its own IF NOT
            // EXISTS on Codice. On a rerun only the missing codes are added, and existing rows are
            // left as they are, including any later edits to Descrizione, Tariffa or Aliquota. The
            // guard counts only rows whose IsService is 0 or NULL. A row with the same Codice but
            // IsService 1 does not block the insert, so that Codice can end up on two rows. Each
            // new row gets a NEWID key, 'SYSTEM' and the server's GETDATE in its audit columns,
            // Tariffa 0.00, Aliquota 22.00, and NULL or 0 elsewhere. Matching Codice follows the
            // column's collation.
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
    }
}
