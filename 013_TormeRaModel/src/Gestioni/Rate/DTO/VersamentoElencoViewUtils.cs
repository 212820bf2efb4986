/*
 * Builds the SQL that lists the rate of a payment's condominio and soggetto, for gestioni in a
 * given state. Each row carries the total paid on the rata, this payment's share, the consuntivo
 * state, the holder's last role and whether an open legal case exists. The role column comes from
 * nested subqueries over RegistroPercentuali that private helpers compose as text, each with its
 * own numbered alias taken from a shared static counter.
 */
using TormeRa.Common;
using TormeRa.Common.Extensions;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Model.Condomini.Pratiche;
using System;
using System.Linq;
using System.Collections.Generic;

namespace TormeRa.Model.Gestioni.Rate.DTO
{
    public class VersamentoElencoViewUtils
    {
        /// <summary>
        /// Static and never reset, so alias suffixes keep rising across all calls; they only need
        /// to be distinct within one statement.
        /// </summary>
        private static int aliasIndex;

        /// <summary>
        /// versamento, its Condominio and its Soggetto must be non-null because their Id values are
        /// read. StatoConsuntivo takes the highest value over the gestione's consuntivi: 2 when
        /// confirmed and either approved or the studio needs no approval, 1 when confirmed but
        /// still awaiting a required approval, 0 otherwise, and null when there is no consuntivo.
        /// TotaleVersato is null, not 0, for a rata with no RipartizioneVersamento rows. With
        /// soloScadute false, the last condition becomes 0 = 0 and keeps every rata; with true, it
        /// keeps only rate due on or before today.
        /// </summary>
        public static string SelectQuery(Versamento versamento, StatoGestione stato = StatoGestione.Aperta, bool soloScadute = false)
        {
            return $@"
                    SELECT R.Id,
                           G.Stato,
                           (SELECT TOP (1) MAX(CASE WHEN (CC.Confermato = 1 AND (CC.Approvato = 1 OR ISNULL(CCSA.ConfermaConsuntivoConApprovazione, 0) = 0)) THEN 2
                                            WHEN (CC.Confermato = 1 AND ISNULL(CC.Approvato, 0) = 0 AND CCSA.ConfermaConsuntivoConApprovazione = 1) THEN 1
                                            ELSE 0
                                       END)
                            FROM Consuntivo CC WITH (NOLOCK)
                            LEFT JOIN [dbo].[Gestione] CCG ON CCG.Id = CC.Gestione
                            LEFT JOIN [dbo].[Condominio] CCC ON CCC.Id = CCG.Condominio
                            LEFT JOIN [dbo].[StudioAmministratori] CCSA ON CCSA.Id = CCC.Studio
                            WHERE CC.Gestione = G.Id) AS StatoConsuntivo,
                            R.Descrizione,
                            R.DataScadenza,
                            ISNULL(R.Importo, 0) AS Importo,
                            ISNULL(R.Arrotondamenti, 0) AS Arrotondamenti,
                            ISNULL(R.Conguaglio, 0) AS Conguaglio,

                            (SELECT SUM(ISNULL(RV.Importo, 0))
                             FROM RipartizioneVersamento RV  WITH (NOLOCK)
                             WHERE RV.Rata = R.Id) AS TotaleVersato,
                            (SELECT TOP (1) ISNULL(RV.Importo, 0)
                             FROM RipartizioneVersamento RV  WITH (NOLOCK)
                             WHERE RV.Rata = R.Id AND
                                   RV.Versamento = '{versamento.Id}') AS VersamentoCorrenteImporto,

                            G.Descrizione,
                            G.Tipo,
                            G.Stato,
                            G.Inizio,

                            IUI.Id AS IntestatarioId,
                            IUI.CodiceUnitaInGestione,
                            ({GetUltimoTipoRuolo()}) AS UltimoTipoRuolo,

                            CU.Id AS ClassificazioneId,
                            CU.Pertinenza AS ClassificazionePertinenza,

                            S.Denominazione,
                            S.Id AS SoggettoId,

                            UI.Interno,
                            UI.Codice,

                            CORPO.Codice,

                            (CONVERT(BIT, IIF((SELECT COUNT(P.Id)
                                               FROM RataPratica RP
                                               INNER JOIN Pratica P ON P.Id = RP.Pratica
                                               WHERE RP.Rata = R.Id AND
                                                     P.DataChiusuraPratica IS NULL AND
                                               P.TipoPratica IN ({GetCondizioneTipoPraticaPraticaLegaleInCorso()})) > 0, 1, 0)
                                    )
                            ) AS PraticaLegaleInCorso
                    FROM         [dbo].[Rata] R                           WITH (NOLOCK)
                    INNER JOIN   [dbo].[IntestatarioUnitaImmobiliare] IUI WITH (NOLOCK) ON IUI.Id = R.Intestatario
                    LEFT JOIN    [dbo].[UnitaImmobiliare] UI              WITH (NOLOCK) ON UI.Id = IUI.UnitaImmobiliare
                    LEFT JOIN    [dbo].[ClassificazioneUnita] CU          WITH (NOLOCK) ON CU.Id = UI.Classificazione
                    LEFT JOIN    [dbo].[Corpo] CORPO                      WITH (NOLOCK) ON CORPO.Id = UI.Corpo
                    INNER JOIN   [dbo].[Gestione] G                       WITH (NOLOCK) ON G.Id = IUI.Gestione
                    INNER JOIN   [dbo].[Condominio] C                     WITH (NOLOCK) ON C.Id = G.Condominio
                    INNER JOIN   [dbo].[StudioAmministratori] SA          WITH (NOLOCK) ON SA.Id = C.Studio
                    INNER JOIN   [dbo].[Soggetto] S                       WITH (NOLOCK) ON S.Id = IUI.Soggetto
                    WHERE C.Id = '{versamento.Condominio.Id}' AND
                          S.Id = '{versamento.Soggetto.Id}' AND
                          G.Stato = {(int)stato} AND
                          ({(soloScadute ? 1 : 0)} = 0 OR R.DataScadenza <= {DateTime.Today.ToSqlDate()})";
        }

        /// <summary>
        /// Returns the integer values of Decreto and MessaInMora joined by commas, for the IN list
        /// of PraticaLegaleInCorso; only open pratiche of these types set that flag.
        /// </summary>
        private static string GetCondizioneTipoPraticaPraticaLegaleInCorso()
        {
            List<TipoPratica> tipiCoinvoltiNeiCalcoli = new List<TipoPratica>() { TipoPratica.Decreto, TipoPratica.MessaInMora };
            return string.Join(",", tipiCoinvoltiNeiCalcoli.Select(v => (int)v)) ?? "";
        }

        /// <summary>
        /// Wraps the role subquery so the result is 0 when the holder has no gestione, and also 0
        /// when no RegistroPercentuali row qualifies and the subquery yields null.
        /// </summary>
        private static string GetUltimoTipoRuolo(string aliasIntestatario = "IUI", string aliasGestione = "G")
        {
            return string.Format(@"CASE WHEN {0}.Gestione IS NULL THEN 0
                           ELSE ISNULL(({1}), 0)
                      END"
                               , aliasIntestatario
                               , GetRuoloAl(aliasIntestatario, aliasGestione));
        }

        /// <summary>
        /// Nests three subqueries: the latest DataRiferimento not after the gestione's end, then
        /// the highest NumeroRiga on that date, then the TipoRuolo of that row, with the newest
        /// Created breaking ties. Each level draws a fresh suffix so inner and outer aliases do not
        /// clash. For example, with aliasIndex at 5 the aliases are RP5, RP6 and RP7, and the
        /// counter ends at 8.
        /// </summary>
        private static string GetRuoloAl(string aliasIntestatario = "IUI", string aliasGestione = "G")
        {
            int suffix1 = aliasIndex++;
            string registroPercentualiPerDataRiferimento1 = GetRegistroPercentualiPerDataRiferimento(aliasIntestatario, aliasGestione, suffix1);
            string maxPerDataRiferimento1 = $"SELECT MAX(RP{suffix1}.DataRiferimento) {registroPercentualiPerDataRiferimento1}";

            int suffix2 = aliasIndex++;
            string registroPercentualiPerDataRiferimento2 = GetRegistroPercentualiPerDataRiferimento(aliasIntestatario, aliasGestione, suffix2);
            string maxPerNumeroRigaPerDataRiferimento = $@"SELECT MAX(RP{suffix2}.NumeroRiga)
                                       {registroPercentualiPerDataRiferimento2} AND
                                             RP{suffix2}.DataRiferimento = ({maxPerDataRiferimento1})";

            int suffix3 = aliasIndex++;
            string registroPercentualiPerDataRiferimento3 = GetRegistroPercentualiPerDataRiferimento(aliasIntestatario, aliasGestione, suffix3);
            string ultimaRegistrazioneAttiva = $@"SELECT TOP (1) ISNULL(RP{suffix3}.TipoRuolo, 0)
                            {registroPercentualiPerDataRiferimento3} AND
                                 RP{suffix3}.DataRiferimento = ({maxPerDataRiferimento1}) AND
                                 RP{suffix3}.NumeroRiga = ({maxPerNumeroRigaPerDataRiferimento})
                            ORDER BY RP{suffix3}.Created DESC";
            return ultimaRegistrazioneAttiva;
        }

        /// <summary>
        /// Returns only the FROM and WHERE parts, limited to the holder's rows dated on or before
        /// the gestione's Fine. Callers prepend a SELECT and append further AND conditions.
        /// </summary>
        private static string GetRegistroPercentualiPerDataRiferimento(string aliasIntestatario, string aliasGestione, int aliasSuffix)
        {
            return string.Format(@"FROM RegistroPercentuali RP{0}
                      WHERE RP{1}.Intestatario = {2}.Id AND
                            RP{3}.DataRiferimento <= {4}.Fine",
                                aliasSuffix,
                                aliasSuffix,
                                aliasIntestatario,
                                aliasSuffix,
                                aliasGestione);
        }
    }
}
