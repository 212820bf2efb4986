/*
 * Builds one SQL Server SELECT that returns a row per invoice (Fattura) for a list of Ids. Each
 * row holds the invoice's own columns, joined supplier, condominio, administrator and studio data,
 * and many correlated subqueries over SpesaFattura, ScadenzaFattura and PagamentoScadenzaFattura.
 * The private helpers return subquery text that refers to outer aliases (f, forn or scadfat), so
 * they work only when spliced into SelectQuery or into another fragment that defines that alias.
 * Table names come from nameof on model classes. The column aliases match the property names of
 * FatturaElencoQueryView.
 */
using TormeRa.Common.Enums;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Fatture.Dilazione;
using TormeRa.Model.Pagamenti;
using TormeRa.Model.Studi;
using TormeRa.Model.Spese;
using TormeRa.Model.Spese.AutomatismiSuddivisione;
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Fatture.DTO
{
    public static class FatturaElencoViewUtils
    {
        /// <summary>
        /// queryIds is pasted verbatim between the parentheses of IN, so it must already be a
        /// comma-separated list of SQL literals or a subquery; an empty string produces "IN ()",
        /// which SQL Server rejects as a syntax error.
        /// </summary>
        public static string SelectQuery(string queryIds)
        {
            // SuperbonusConfig takes precedence: when it is NULL, the Superbonus bit decides (NULL
            // counts as 0); otherwise any nonzero config gives 1. For example, config NULL with
            // Superbonus 1 gives 1, config 3 gives 1, and config 0 gives 0 whatever Superbonus
            // holds. ScadenzePagate is 1 when no scadenza is counted as unpaid, which includes
            // invoices with no scadenze at all. The LEFT JOINs keep invoices that have no supplier
            // or condominio, and the administrator text then becomes a single space.
            return @"
                    SELECT 
                     f.Id, f.TipologiaDetrazione, f.Verificata, f.NumeroProtocollo, f.AnnoProtocollo, f.SoggettoRegimeMinimiOLDART27
                    ,f.SospendiRegistrazioneSpesa, f.TotaleImportoLordo
                    ,CAST(CASE WHEN (f.SuperbonusConfig IS NULL AND ISNULL(f.Superbonus, 0) = 1) THEN 1
                           WHEN (f.SuperbonusConfig IS NOT NULL AND f.SuperbonusConfig <> 0) THEN 1
                                ELSE 0
                      END AS BIT) AS [Superbonus]
                    ,f.Created, f.Ritenute
                    ,f.Detrazione, f.TipoFattura, f.NumeroFattura, f.DataFattura, f.SerieFattura, f.CodiceTributo
                    ,f.RimborsiSenzaIva, f.SpeseSenzaIva, f.Imponibile, f.RimborsiRitenuteConIva, f.RimborsiRitenuteSenzaIva
                    ,f.RimborsiConIva, f.SpeseConIva, f.CassaPrevidenziale, f.TotaleIva, f.ContributoScontoImporto
                    ,f.NettoAPagare, f.FuoriPreventivo, f.EsisteDocumento, f.Note, f.InAttesaNotadiCredito, f.ProtocollazioneVirtuale
                    ,f.Contestata, f.checkPerUfficioTecnico, f.Incaricato, f.RegimeMinimi, f.FatturaPagabile, f.EstensioneFile
                    
                    ,forn.Denominazione AS [FornitoreDenominazione], forn.Id AS [FornitoreId], forn.Convenzionato AS [FornitoreConvenzionato]
                    ,(" + ConcatTitoliSettoreAttivitaFornitore() + @") AS [FornitoreElencoSettoriAttivita]

                    ,cond.Denominazione AS [CondominioDenominazione]
                    ,cond.Id AS [CondominioId]

                    ,CONCAT(ISNULL(amm.Cognome, ''), ' ', ISNULL(amm.Nome, '')) AS [CondominioAmministratoreDescrizione]

                    ,studio.FatturaFilenameExport AS FatturaFilenameExport

                    ,(SELECT COUNT(allfat.Id)
                      FROM AllegatoFattura allfat WITH (NOLOCK)
                      WHERE allfat.Fattura = f.Id) AS [NumeroAllegati]

                    ,CAST(CASE WHEN (" + GetScadenzeNonPagate() + @") = 0 THEN 1
                               ELSE 0 
                          END AS BIT) AS [ScadenzePagate]

                    ,(" + GetUltimaDataPagamento() + @") AS [UltimaDataPagamento]

                    ,(" + GetPresenzaIntervento() + @") AS [PresenzaIntervento]

                    ,(" + GetSpeseRegistrateImporto() + @") AS [SpeseRegistrateImporto]
                    ,(" + GetSpeseRegistrateRitenute() + @") AS [SpeseRegistrateRitenute]

                    ,CAST(CASE WHEN (" + GetAnnoDetrazioneLocking() + @") > 0 THEN 1
                               ELSE 0
                          END AS BIT) AS [AnnoDetrazioneLocking]

                    ,(" + GetUltimaDataPagamentoRitenute() + @") AS [UltimaDataRitenute]

                    ,(" + GetTotalePagatoScadenzaFull() + @") AS [TotalePagato]
                    ,(" + GetRitenutePagateScadenza() + @") AS [RitenutePagate]

                    ,CAST(CASE WHEN ISNULL(f.Note, '') = '' THEN 0
                               ELSE 1
                          END AS BIT) AS [NoteCompilate]

                    ,CAST(CASE WHEN (" + GetScadenzeSospeseCount() + @") > 0 THEN 1
                               ELSE 0
                          END AS BIT) AS [ScadenzeSospese]

                    ,(" + GetTotaleScadenzeNormali() + @") AS [TotaleScadenzeNormali]
                    ,(" + GetTotaleScadenzeRitenute() + @") AS [TotaleScadenzeRitenute]

                    ,(" + GetSpeseCount() + @") AS [NumeroSpese]

                    ,(SELECT MAX(cteDataSaldoMax.DataSaldoMax)
                      FROM (" + GetDataSaldo() + @") cteDataSaldoMax) AS [DataSaldoMax]

                    ,(" + GetTipoRegistrazioneSpesa() + @") AS TipoRegistrazioneSpesa
                    ,(" + GetDataRegistrazioneSpesa() + @") AS DataRegistrazioneAutomaticaSpesa

                    FROM [dbo].[" + nameof(Fattura) + @"] f
                    LEFT JOIN [dbo].[" + nameof(Fornitore) + @"] forn WITH (NOLOCK) ON forn.Id = f.Fornitore
                    LEFT JOIN [dbo].[" + nameof(Condominio) + @"] cond WITH (NOLOCK) ON cond.Id = f.Condominio
                    LEFT JOIN [dbo].[StudioAmministratori] studio WITH (NOLOCK) ON studio.Id = cond.Studio
                    LEFT JOIN [dbo].[" + nameof(Amministratore) + @"] amm WITH (NOLOCK) ON amm.Id = cond.Amministratore

                    WHERE f.Id IN (" + queryIds + @")";
        }

        /// <summary>
        /// Yields 1 or NULL, never 0. It walks a TOP 1 chain: one spesa of the invoice that passes
        /// the SpesaFattura type check, then one SpesaGestione of it, then one
        /// RipartizioneSpesaGestione. The result is 1 only if that ripartizione has an Intervento,
        /// and NULL if it does not or if any step finds no row.
        /// </summary>
        private static string GetPresenzaIntervento()
        {
            return @"SELECT TOP 1 CAST(CASE WHEN ripartizionespesagestione.Intervento IS NULL THEN NULL
                                             ELSE 1
                                   END AS BIT)
                      FROM (SELECT TOP 1 spesagestione.Id AS SpesaGestioneId
                            FROM (SELECT TOP 1 spesa.Id AS SpesaId
                                FROM [dbo].[" + nameof(SpesaFattura) + @"] spesafat WITH (NOLOCK)
                                INNER JOIN [dbo].[" + nameof(Spesa) + @"] spesa WITH (NOLOCK) ON spesa.Id = spesafat.Id
                                INNER JOIN [dbo].[XPObjectType] xpo WITH (NOLOCK) ON xpo.OID = spesa.ObjectType AND xpo.TypeName = '" + typeof(SpesaFattura).FullName + @"'
                                WHERE spesafat.Fattura = f.Id) spesacte
                            INNER JOIN [dbo].[" + nameof(SpesaGestione) + @"] spesagestione WITH (NOLOCK) ON spesagestione.Spesa = spesacte.SpesaId) spesagestionecte
                      INNER JOIN [dbo].[" + nameof(RipartizioneSpesaGestione) + @"] ripartizionespesagestione WITH (NOLOCK) ON ripartizionespesagestione.SpesaGestione = spesagestionecte.SpesaGestioneId";
        }

        /// <summary>
        /// Totals spesa.Importo over the invoice's spese that pass the type filter in GetJoinSpese.
        /// The ISNULL sits inside the SUM, so an invoice with no matching spese gets NULL, not 0.
        /// </summary>
        private static string GetSpeseRegistrateImporto()
        {
            return @"SELECT SUM(ISNULL(spesa.Importo, 0))
                      " + GetJoinSpese() + @"
                      WHERE spesafat.Fattura = f.Id";
        }

        /// <summary>
        /// Same shape as GetSpeseRegistrateImporto, but totals ImportoRitenute. It is NULL when no
        /// spesa matches.
        /// </summary>
        private static string GetSpeseRegistrateRitenute()
        {
            return @"SELECT SUM(ISNULL(spesa.ImportoRitenute, 0))
                      " + GetJoinSpese() + @"
                      WHERE spesafat.Fattura = f.Id";
        }

        /// <summary>
        /// Counts years with StatoBloccoModifiche = 1 that one of the invoice's spese has actually
        /// used (ImportoUtilizzato &gt; 0). SelectQuery only tests the count for &gt; 0, so two
        /// spese using the same blocked year, which count 2, give the same flag as one.
        /// </summary>
        private static string GetAnnoDetrazioneLocking()
        {
            return @"SELECT COUNT(annodetrazione.Id)
                      " + GetJoinSpese() + @"
                      INNER JOIN [dbo].[" + nameof(SpesaDetrazione) + @"] spesadetrazione WITH (NOLOCK) ON spesadetrazione.Spesa = spesa.Id AND ISNULL(spesadetrazione.ImportoUtilizzato, 0) > 0
                      INNER JOIN [dbo].[" + nameof(AnnoDetrazione) + @"] annodetrazione WITH (NOLOCK)ON annodetrazione.Id = spesadetrazione.Anno AND ISNULL(annodetrazione.StatoBloccoModifiche, 0) = 1
                      WHERE spesafat.Fattura = f.Id";
        }

        /// <summary>
        /// Shared FROM clause that defines the aliases spesafat, spesa and xpo. Callers append
        /// their own WHERE spesafat.Fattura = f.Id.
        /// </summary>
        private static string GetJoinSpese()
        {
            // Spesa is joined on the same Id as SpesaFattura because XPO stores the base-class row
            // and the subclass row under one key. The XPObjectType filter keeps only rows whose
            // ObjectType names exactly SpesaFattura's full type name.
            return @"FROM [dbo].[" + nameof(SpesaFattura) + @"] spesafat WITH (NOLOCK)
                      INNER JOIN [dbo].[" + nameof(Spesa) + @"] spesa WITH (NOLOCK) ON spesa.Id = spesafat.Id
                      INNER JOIN [dbo].[XPObjectType] xpo WITH (NOLOCK) ON xpo.OID = spesa.ObjectType AND xpo.TypeName = '" + typeof(SpesaFattura).FullName + @"'";
        }

        /// <summary>
        /// Counts SpesaFattura rows directly, without the Spesa join or the type filter used by
        /// GetJoinSpese, so this count can include rows that the spese sums leave out.
        /// </summary>
        private static string GetSpeseCount()
        {
            return @"SELECT COUNT(spesafat.Id)
                      FROM [dbo].[" + nameof(SpesaFattura) + @"] spesafat WITH (NOLOCK)
                      WHERE spesafat.Fattura = f.Id";
        }

        /// <summary>
        /// Returns the TipoRegistrazione of the most recently created spesa (Spesa.Created DESC),
        /// or NULL when the invoice has none.
        /// </summary>
        private static string GetTipoRegistrazioneSpesa()
        {
            return @"SELECT TOP 1 spesafat.TipoRegistrazione
                      " + GetJoinSpese() + @"
                      WHERE spesafat.Fattura = f.Id
                      ORDER BY spesa.Created DESC";
        }

        /// <summary>
        /// Uses the same ordering as GetTipoRegistrazioneSpesa, so both columns describe the newest
        /// spesa.
        /// </summary>
        private static string GetDataRegistrazioneSpesa()
        {
            return @"SELECT TOP 1 spesafat.DataRegistrazioneAutomatica
                      " + GetJoinSpese() + @"
                      WHERE spesafat.Fattura = f.Id
                      ORDER BY spesa.Created DESC";
        }

        /// <summary>
        /// Needs the outer alias forn. Each title is prefixed with ", " and the titles are
        /// concatenated in alphabetical order through FOR XML PATH. TYPE with .value reads the
        /// result back as nvarchar, so XML entities are unescaped. STUFF then removes the first two
        /// characters. For example, titles Edile and Idraulica give ", Edile, Idraulica", which
        /// becomes "Edile, Idraulica". A supplier with no sectors gives NULL.
        /// </summary>
        private static string ConcatTitoliSettoreAttivitaFornitore()
        {
            return @"SELECT Stuff((SELECT N', ' + setat.Titolo
                      FROM [dbo].[" + nameof(SettoreAttivitaFornitore) + @"] setatforn WITH (NOLOCK)
                      INNER JOIN [dbo].[" + nameof(SettoreAttivita) + @"] setat WITH (NOLOCK) ON setat.Id = setatforn.SettoreAttivita
                      WHERE setatforn.Fornitore = forn.Id
                      ORDER BY setat.Titolo
                      FOR XML PATH(''),TYPE).value('text()[1]','nvarchar(max)'),1,2,N'')";
        }

        /// <summary>
        /// Counts scadenze whose Importo (NULL read as 0) differs from the amount paid on them.
        /// Because the test is &lt;&gt; and not &lt;, overpayment also counts: with Importo 100,
        /// payments of 60 or 120 are counted and a payment of 100 is not. SelectQuery turns a count
        /// of 0 into ScadenzePagate = 1.
        /// </summary>
        private static string GetScadenzeNonPagate()
        {
            return @"SELECT COUNT(scadfat.Id)
                      FROM [dbo].[" + nameof(ScadenzaFattura) + @"] scadfat WITH (NOLOCK)
                      WHERE scadfat.Fattura = f.Id
                            AND ISNULL(scadfat.Importo, 0) <> " + GetTotalePagatoScadenzaPartial();
        }

        /// <summary>
        /// Produces one row per scadenza. The row is NULL while the payments of every type add up
        /// to less than Importo; otherwise it holds the latest Normale payment date. A scadenza of
        /// 100 paid with 40 and then 60 yields the later date. One settled only by Ritenute
        /// payments yields NULL. The caller's MAX skips NULLs, so DataSaldoMax is the latest date
        /// among settled scadenze even if others are still open.
        /// </summary>
        private static string GetDataSaldo()
        {
            return @"SELECT CASE WHEN " + GetTotalePagatoScadenzaPartial() + @" < scadfat.Importo THEN NULL
                                      ELSE (" + GetDataSaldoPagamento() + @")
                                 END AS [DataSaldoMax]
                      FROM [dbo].[" + nameof(ScadenzaFattura) + @"] scadfat WITH (NOLOCK)
                      WHERE scadfat.Fattura = f.Id";
        }

        /// <summary>
        /// Correlated to the scadfat alias of GetDataSaldo. The enum value TipoPagamento.Normale is
        /// interpolated into the text as its integer.
        /// </summary>
        private static string GetDataSaldoPagamento()
        {
            return $@"SELECT MAX(pag.DataPagamento)
                      FROM [dbo].[" + nameof(PagamentoScadenzaFattura) + $@"] pagscadfat WITH (NOLOCK)
                      INNER JOIN [dbo].[" + nameof(Pagamento) + $@"] pag WITH (NOLOCK) ON pag.Id = pagscadfat.Pagamento AND pag.Tipo = {(int)TipoPagamento.Normale}
                      WHERE scadfat.Id = pagscadfat.Scadenza";
        }

        /// <summary>
        /// Sums scadenza amounts; the result is NULL when the invoice has no scadenze.
        /// </summary>
        private static string GetTotaleScadenzeNormali()
        {
            return @"SELECT SUM(ISNULL(scadfat.Importo, 0))
                      FROM [dbo].[" + nameof(ScadenzaFattura) + @"] scadfat WITH (NOLOCK)
                      WHERE scadfat.Fattura = f.Id";
        }

        /// <summary>
        /// Like GetTotaleScadenzeNormali but over ImportoRitenute, and also NULL with no scadenze.
        /// </summary>
        private static string GetTotaleScadenzeRitenute()
        {
            return @"SELECT SUM(ISNULL(scadfat.ImportoRitenute, 0))
                      FROM [dbo].[" + nameof(ScadenzaFattura) + @"] scadfat WITH (NOLOCK)
                      WHERE scadfat.Fattura = f.Id";
        }

        /// <summary>
        /// Counts payments of every Tipo. The outer ISNULL makes the result 0 when no payment
        /// exists, unlike RitenutePagate, which stays NULL in that case.
        /// </summary>
        private static string GetTotalePagatoScadenzaFull()
        {
            return @"SELECT ISNULL(SUM(ISNULL(pagscadfat.Importo, 0)), 0)
                      FROM [dbo].[" + nameof(ScadenzaFattura) + @"] scadfat WITH (NOLOCK)
                      INNER JOIN [dbo].[" + nameof(PagamentoScadenzaFattura) + @"] pagscadfat WITH (NOLOCK) ON scadfat.Id = pagscadfat.Scadenza
                      WHERE pagscadfat.Scadenza = scadfat.Id AND scadfat.Fattura = f.Id";
        }

        /// <summary>
        /// Sums the ritenute part of every payment linked to the invoice's scadenze, and gives NULL
        /// when no payment is linked.
        /// </summary>
        private static string GetRitenutePagateScadenza()
        {
            return @"SELECT SUM(ISNULL(pagscadfat.ImportoRitenute, 0))
                      FROM [dbo].[" + nameof(ScadenzaFattura) + @"] scadfat WITH (NOLOCK)
                      INNER JOIN [dbo].[" + nameof(PagamentoScadenzaFattura) + @"] pagscadfat WITH (NOLOCK) ON scadfat.Id = pagscadfat.Scadenza
                      WHERE pagscadfat.Scadenza = scadfat.Id AND scadfat.Fattura = f.Id";
        }

        /// <summary>
        /// Returns a scalar expression, not a full query, so it can sit inside a WHERE or CASE. It
        /// relies on a scadfat alias defined by the caller and gives 0 for a scadenza with no
        /// payments.
        /// </summary>
        private static string GetTotalePagatoScadenzaPartial()
        {
            return @"ISNULL((SELECT SUM(ISNULL(pagscadfat.Importo, 0))
                      FROM [dbo].[" + nameof(PagamentoScadenzaFattura) + @"] pagscadfat WITH (NOLOCK)
                      WHERE pagscadfat.Scadenza = scadfat.Id), 0)";
        }

        /// <summary>
        /// This counts suspended deadlines. Any count above 0 sets the flag returned under the
        /// alias ScadenzeSospese.
        /// </summary>
        private static string GetScadenzeSospeseCount()
        {
            // A scadenza is counted as suspended when its DataSospensione is set; only this
            // invoice's scadenze are checked.
            return @"SELECT COUNT(scadfat.Id)
                      FROM [dbo].[" + nameof(ScadenzaFattura) + @"] scadfat WITH (NOLOCK)
                      WHERE scadfat.Fattura = f.Id AND scadfat.DataSospensione IS NOT NULL";
        }

        /// <summary>
        /// Latest date among Normale payments linked to any scadenza of the invoice; NULL when
        /// there is none.
        /// </summary>
        private static string GetUltimaDataPagamento()
        {
            return $@"SELECT MAX(pag.DataPagamento)
                      FROM [dbo].[" + nameof(ScadenzaFattura) + $@"] scadfat WITH (NOLOCK)
                      INNER JOIN [dbo].[" + nameof(PagamentoScadenzaFattura) + $@"] pagscatfat WITH (NOLOCK) ON pagscatfat.Scadenza = scadfat.Id
                      INNER JOIN [dbo].[" + nameof(Pagamento) + $@"] pag WITH (NOLOCK) ON pagscatfat.Pagamento = pag.Id AND pag.Tipo = {(int)TipoPagamento.Normale}
                      WHERE scadfat.Fattura = f.Id";
        }

        /// <summary>
        /// Same as GetUltimaDataPagamento but limited to Ritenute payments. It feeds
        /// UltimaDataRitenute.
        /// </summary>
        private static string GetUltimaDataPagamentoRitenute()
        {
            return $@"SELECT MAX(pag.DataPagamento)
                      FROM [dbo].[" + nameof(ScadenzaFattura) + $@"] scadfat WITH (NOLOCK)
                      INNER JOIN [dbo].[" + nameof(PagamentoScadenzaFattura) + $@"] pagscatfat WITH (NOLOCK) ON pagscatfat.Scadenza = scadfat.Id
                      INNER JOIN [dbo].[" + nameof(Pagamento) + $@"] pag WITH (NOLOCK) ON pagscatfat.Pagamento = pag.Id AND pag.Tipo = {(int)TipoPagamento.Ritenute}
                      WHERE scadfat.Fattura = f.Id";
        }
    }

    /// <summary>
    /// Marked NonPersistent, so XPO maps no table to this class. Each instance holds one row of
    /// SelectQuery, and the property names equal the query's column aliases.
    /// </summary>
    [NonPersistent]
    public class FatturaElencoQueryView : XPLiteObject
    {
        public FatturaElencoQueryView(Session session) : base(session) { }

        /// <summary>
        /// Carries f.Id of the invoice the row describes.
        /// </summary>
        [Key]
        public Guid Id { get; set; }
        public TipologiaInterventoDetrazione? TipologiaDetrazione { get; set; }
        public bool Verificata { get; set; }
        public int NumeroProtocollo { get; set; }
        public int AnnoProtocollo { get; set; }
        public bool? SoggettoRegimeMinimiOLDART27 { get; set; }
        public bool SospendiRegistrazioneSpesa { get; set; }
        public decimal TotaleImportoLordo { get; set; }
        /// <summary>
        /// Comes from the CASE in SelectQuery, which gives only 0 or 1.
        /// </summary>
        public bool? Superbonus { get; set; }
        public DateTime Created { get; set; }
        public decimal Ritenute { get; set; }
        public bool Detrazione { get; set; }
        public TipoFattura? TipoFattura { get; set; }
        public string NumeroFattura { get; set; }
        public DateTime DataFattura { get; set; }
        public string SerieFattura { get; set; }
        public string CodiceTributo { get; set; }
        public decimal RimborsiSenzaIva { get; set; }
        public decimal SpeseSenzaIva { get; set; }
        public decimal Imponibile { get; set; }
        public decimal RimborsiRitenuteConIva { get; set; }
        public decimal RimborsiRitenuteSenzaIva { get; set; }
        public decimal RimborsiConIva { get; set; }
        public decimal SpeseConIva { get; set; }
        public decimal CassaPrevidenziale { get; set; }
        public decimal TotaleIva { get; set; }
        public decimal? ContributoScontoImporto { get; set; }
        public decimal NettoAPagare { get; set; }
        public bool FuoriPreventivo { get; set; }
        public bool EsisteDocumento { get; set; }
        public string Note { get; set; }
        public bool InAttesaNotadiCredito { get; set; }
        public bool ProtocollazioneVirtuale { get; set; }
        public bool Contestata { get; set; }
        public CheckFattura checkPerUfficioTecnico { get; set; }
        public string Incaricato { get; set; }
        public bool RegimeMinimi { get; set; }
        public bool FatturaPagabile { get; set; }
        public string EstensioneFile { get; set; }
        public string FornitoreDenominazione { get; set; }
        public Guid FornitoreId { get; set; }
        public bool FornitoreConvenzionato { get; set; }
        /// <summary>
        /// Comma-separated sector titles in alphabetical order, or null when the supplier has none.
        /// </summary>
        public string FornitoreElencoSettoriAttivita { get; set; }
        public string CondominioDenominazione { get; set; }
        public Guid CondominioId { get; set; }
        public string CondominioAmministratoreDescrizione { get; set; }
        public ExportFilenameFattura FatturaFilenameExport { get; set; }
        public int NumeroAllegati { get; set; }
        /// <summary>
        /// True also when the invoice has no scadenze, because then no scadenza is counted as
        /// unpaid.
        /// </summary>
        public bool ScadenzePagate { get; set; }
        public DateTime? UltimaDataPagamento { get; set; }
        /// <summary>
        /// The query yields only 1 or NULL here, so a false value means no Intervento was found.
        /// </summary>
        public bool? PresenzaIntervento { get; set; }
        public decimal SpeseRegistrateImporto { get; set; }
        public decimal SpeseRegistrateRitenute { get; set; }
        public bool AnnoDetrazioneLocking { get; set; }
        public DateTime? UltimaDataRitenute { get; set; }
        public decimal TotalePagato { get; set; }
        public decimal RitenutePagate { get; set; }
        public bool NoteCompilate { get; set; }
        public bool ScadenzeSospese { get; set; }
        public decimal TotaleScadenzeNormali { get; set; }
        public decimal TotaleScadenzeRitenute { get; set; }
        public int NumeroSpese { get; set; }
        /// <summary>
        /// Latest settlement date among settled scadenze, or null when none is settled.
        /// </summary>
        public DateTime? DataSaldoMax { get; set; }
        public TipoAutomatismo TipoRegistrazioneSpesa { get; set; }
        public DateTime? DataRegistrazioneAutomaticaSpesa { get; set; }
    }
}
