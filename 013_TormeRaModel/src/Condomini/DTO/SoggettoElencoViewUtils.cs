/*
 * Builds one SQL Server statement that reads the people list. For each person it returns the base
 * columns, both addresses, the studio name and a packed contact string, plus correlated subqueries
 * for contact counts, the ConsigliereCondominio count and three activity flags. SelectQuery is the
 * only public method: it stores its two options in the thread-static flags before building the
 * text. While the interpolated string is evaluated left to right, the private helpers read those
 * flags and draw alias numbers from the shared counter. Every helper subquery correlates back to
 * the outer Soggetto row through the alias S.
 */
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Model.Condomini.DTO;
using TormeRa.Model.Anagrafiche;
using System;

namespace TormeRa.Model.Condomini.DTO
{
    /// <summary>
    /// Builds the raw SQL for the people list; methods share per-thread static state, so a call sets
    /// flags and advances the alias counter used by every later call on the same thread.
    /// </summary>
    public static class SoggettoElencoViewUtils
    {
        #region SelectQuery

        /// <summary>
        /// The column list and the contact subquery write S. literally, so this alias must stay S
        /// for the joins, the WHERE and the helper subqueries to refer to the same row.
        /// </summary>
        private static string _aliasSoggetto = "S";
        /// <summary>
        /// Evaluated on every use, so in a long-running process "today" follows the current date.
        /// </summary>
        private static string _dateTimeTodaySql => DateTime.Today.ToSqlDate();
        /// <summary>
        /// Being ThreadStatic, the initializer applies only on the thread that runs the static
        /// setup, so other threads start at 0. The counter is never reset and keeps growing across
        /// calls; the nested subqueries need only that aliases within one statement differ, which
        /// the increment gives.
        /// </summary>
        [ThreadStatic]
        private static int _aliasIndex = 1;
        private static string _aliasIntestatario = "intestatario";
        /// <summary>
        /// The STUFF(...,1,3,...) in SelectQuery strips the first 3 characters of the packed
        /// contacts, so this separator must stay exactly 3 characters long.
        /// </summary>
        public static string contactsTypeSeparator = "~|!";
        public static string contactsRowSeparator = "|-|-";
        /// <summary>
        /// Set by SelectQuery and read by the flag helpers in the same call; ThreadStatic keeps
        /// calls on other threads from changing them mid-build.
        /// </summary>
        [ThreadStatic]
        private static bool _soggettiAttiviAdOggi = false;
        [ThreadStatic]
        private static bool _soggettiAttiviAdOggiTutti = false;

        /// <summary>
        /// queryIds is pasted inside IN (...) as is, so it must be a non-empty comma list or
        /// subquery of Soggetto Ids. Passing Guid.Empty for idCondominio or idGestione drops that
        /// filter from the subqueries that use it.
        /// </summary>
        public static string SelectQuery(string queryIds, Guid idCondominio, Guid idGestione
                                        , bool soggettiAttiviAdOggi = false, bool soggettiAttiviAdOggiTutti = false)
        {
            // Both flags must be set before the return string is built, because the helpers called
            // inside the interpolation read them.
            _soggettiAttiviAdOggi = soggettiAttiviAdOggi;
            _soggettiAttiviAdOggiTutti = soggettiAttiviAdOggiTutti;

            // Example with soggettiAttiviAdOggiTutti set and the counter at 1: the active flag
            // takes aliases 1-4 and the not-active flag 5-8. The origin flag then takes S9 and
            // SC10 plus 10-13 for its nested check, leaving the counter at 14. Contacts are joined
            // with FOR XML PATH after removing 0x1F and 0x04, which are not valid XML characters,
            // and they come in no set order.
            return $@" 
                    SELECT
                    S.Id, S.Denominazione, S.Titolo, S.Presso, S.CodiceFiscale, S.PartitaIva
                    ,S.Tipo, S.ContrattoAttivo, S.EsoneroRitenuta
                    ,S.Nome, S.Cognome, S.CodiceDestinatarioSDI, S.DataNascita, S.Pec, S.Username
                    ,S.Nazione,S.LastMyRaldaVikLogin, S.MyRaldaVikLoginNumber, S.MyRaldaVikPushEnabled
                    ,S.SollecitoAutomatico, S.WebLastAccessTime, S.WebAccessCount, S.ModalitaComunicazioni
                    ,S.WebEnabled, S.WebUsername, S.Note

                    ,indi.Via AS [IndirizzoVia] , indi.Comune AS [IndirizzoComune], indi.Cap AS [IndirizzoCap]
                    ,indi.Civico AS [IndirizzoCivico], indi.Nazione AS [indirizzoNazione], indi.SiglaProvincia AS [IndirizzoSiglaProvincia]
                    ,indi.Interno AS [IndirizzoInterno], indi.Localita AS [IndirizzoLocalita]


                    ,indiCorri.Via AS [IndirizzoCorriVia] , indiCorri.Comune AS [IndirizzoCorriComune], indiCorri.Cap AS [IndirizzoCorriCap]
                    ,indiCorri.Civico AS [IndirizzoCorriCivico], indiCorri.Nazione AS [indirizzoCorriNazione], indiCorri.SiglaProvincia AS [IndirizzoCorriSiglaProvincia]
                    ,indiCorri.Interno AS [IndirizzoCorriInterno], indiCorri.Localita AS [IndirizzoCorriLocalita]
                    ,S.UsaIndirizzoCorrispondenza AS [UsaIndirizzoCorrispondenza]


                    ,(SELECT Stuff((SELECT N'{contactsTypeSeparator}' + CONVERT(VARCHAR(2), CS.Tipologia) + '{contactsRowSeparator}' + REPLACE(REPLACE(CS.Riferimento, CHAR(0x001F), ''), CHAR(0x0004), '')
                                    FROM  [dbo].[Contatto] CS
                                    JOIN [dbo].[XPObjectType] xpo WITH (NOLOCK) ON CS.ObjectType = xpo.OID
                                    WHERE CS.Soggetto = S.Id and xpo.TypeName = '{typeof(ContattoSoggetto).FullName}'
                             FOR XML PATH(''),TYPE).value('text()[1]','nvarchar(max)'),1,3,N'')) AS ContattiGrigliaStuffed

                    ,({GetNumeroContattiAvvisi(TipoContatto.Email)}) AS NumeroContattiEmailStatoAvvisi
                    ,({GetNumeroContattiAvvisi(TipoContatto.EmailPec)}) AS NumeroContattiPecStatoAvvisi
                    ,({GetNumeroContattiAvvisi(TipoContatto.Cellulare)}) AS NumeroContattiSmsStatoAvvisi
                    ,({GetNumeroContattiEmail()}) AS NumeroContattiEmail
                    ,({GetNumeroContattiPec()}) AS NumeroContattiPec
                    ,({GetNumeroSollecitiAbilitati()}) AS NumeroContattiSolleciti
                    ,({GetColConsigliere(idCondominio)}) AS ColConsigliere
                    ,studioAmm.Denominazione AS [StudioDenominazione]

                    ,({IsSoggettoAttivoOggi(idGestione, _aliasSoggetto)}) AS [FiltroSoggettiAttiviAdOggi]
                    ,({IsSoggettoNonAttivoOggi(idGestione, _aliasSoggetto)}) AS [FiltroSoggettiAttiviAdOggiNotifica]
                    ,({IsSoggettoOrigineAttivoOggi(idGestione, _aliasSoggetto)}) AS [FiltroSoggettiOrigineAttiviAdOggi]

                    FROM [dbo].[Soggetto] {_aliasSoggetto}
                    LEFT JOIN [dbo].[Indirizzo] indi ON indi.Id = {_aliasSoggetto}.Indirizzo
                    LEFT JOIN [dbo].[Indirizzo] indiCorri ON indiCorri.Id = {_aliasSoggetto}.IndirizzoCorrispondenza
                    LEFT JOIN [dbo].[StudioAmministratori] studioAmm ON studioAmm.Id = {_aliasSoggetto}.Studio
                   

                    WHERE {_aliasSoggetto}.Id in ({queryIds})";
        }

        /// <summary>
        /// Returns 1 when any Soggetto linked to this one through SoggettoCollegato, as Origine
        /// with this one as Destinazione, passes IsSoggettoAttivoOggi. It is built only with
        /// soggettiAttiviAdOggiTutti; otherwise it is the constant 0.
        /// </summary>
        static string IsSoggettoOrigineAttivoOggi(Guid idGestione, string aliasSoggetto)
        {
            if (!_soggettiAttiviAdOggiTutti)
                return "CONVERT(BIT, 0)";

            // Post-increment: the Soggetto alias takes the old number and SC the new one, e.g. S9
            // and SC10. The nested check also starts at 10, which is harmless because its aliases
            // have other prefixes.
            string alias = "S" + _aliasIndex++;

            string query = $@"SELECT Count({alias}.Id)
                      FROM Soggetto {alias}
                      INNER JOIN SoggettoCollegato SC{_aliasIndex} ON SC{_aliasIndex}.Origine = {alias}.Id AND  SC{_aliasIndex}.Destinazione = {aliasSoggetto}.Id
                      WHERE ({IsSoggettoAttivoOggi(idGestione, alias)}) = 1";

            return $"CONVERT(BIT, ISNULL(({query}), 0))";
        }

        /// <summary>
        /// Returns 1 when at least one intestatario record of the person has a latest
        /// RegistroPercentuali row whose TipoRuolo is 0 or null. It picks the latest row the same
        /// way as IsSoggettoAttivoOggi, so a person with several records can have both flags set; a
        /// person with no rows gets 0.
        /// </summary>
        static string IsSoggettoNonAttivoOggi(Guid idGestione, string aliasSoggetto)
        {
            if (!_soggettiAttiviAdOggi && !_soggettiAttiviAdOggiTutti)
                return "CONVERT(BIT, 0)";

            // The same FROM block is nested four times: a1 is the outer row, a2 finds its latest
            // date, a3 finds the highest NumeroRiga at that date, and a4 finds that date again
            // inside a3.
            string a1 = (_aliasIndex++).ToString();
            string f1 = GetRegistroPercentualiSoggettoAttivoOggi(aliasSoggetto, idGestione, a1);

            string a2 = (_aliasIndex++).ToString();
            string f2 = GetRegistroPercentualiSoggettoAttivoOggi(aliasSoggetto, idGestione, a2);

            string s1 = $@"SELECT regPerc{a1}.TipoRuolo
                            {f1}
                            AND regPerc{a1}.DataRiferimento = (SELECT MAX(regPerc{a2}.DataRiferimento) {f2}
                                                            AND {_aliasIntestatario}{a1}.Id = {_aliasIntestatario}{a2}.Id)";

            string a3 = (_aliasIndex++).ToString();
            string f3 = GetRegistroPercentualiSoggettoAttivoOggi(aliasSoggetto, idGestione, a3);

            string a4 = (_aliasIndex++).ToString();
            string f4 = GetRegistroPercentualiSoggettoAttivoOggi(aliasSoggetto, idGestione, a4);

            string s2 = $@"SELECT MAX(regPerc{a3}.NumeroRiga)
                                         {f3}
                                         AND {_aliasIntestatario}{a1}.Id = {_aliasIntestatario}{a3}.Id
                                         AND regPerc{a3}.DataRiferimento = (SELECT MAX(regPerc{a4}.DataRiferimento) {f4} AND {_aliasIntestatario}{a3}.Id = {_aliasIntestatario}{a4}.Id)";

            s1 += $"\r\n                        AND regPerc{a1}.NumeroRiga = ({s2})";
            // Counts the records whose latest row has role 0 or null; CONVERT to BIT turns any
            // count above 0 into 1.
            s1 = $@"SELECT COUNT(ISNULL(t{a1}.TipoRuolo, 0)) AS TipoRuolo
                        FROM ({s1}) t{a1}
                        WHERE ISNULL(t{a1}.TipoRuolo, 0) = 0";

            return $"CONVERT(BIT, ISNULL(({s1}), 1))";
        }

        /// <summary>
        /// Returns 1 when some intestatario record's latest row, dated on or before its gestione's
        /// Fine, has TipoRuolo above 0. Latest means the greatest DataRiferimento, then the
        /// greatest NumeroRiga at that date. For example, rows (D1, riga 1, role 2), (D2, riga 1,
        /// role 0) and (D2, riga 2, role 3) pick role 3, giving 1. If that last row had role 0, no
        /// row would pass and ISNULL would give 0.
        /// </summary>
        static string IsSoggettoAttivoOggi(Guid idGestione, string aliasSoggetto)
        {
            if (!_soggettiAttiviAdOggi && !_soggettiAttiviAdOggiTutti)
                return "CONVERT(BIT, 0)";

            string a1 = (_aliasIndex++).ToString();
            string f1 = GetRegistroPercentualiSoggettoAttivoOggi(aliasSoggetto, idGestione, a1);

            string a2 = (_aliasIndex++).ToString();
            string f2 = GetRegistroPercentualiSoggettoAttivoOggi(aliasSoggetto, idGestione, a2);

            string s1 = $@"SELECT regPerc{a1}.TipoRuolo
                            {f1}
                            AND regPerc{a1}.DataRiferimento = (SELECT MAX(regPerc{a2}.DataRiferimento) {f2}
                                                            AND {_aliasIntestatario}{a1}.Id = {_aliasIntestatario}{a2}.Id)";

            string a3 = (_aliasIndex++).ToString();
            string f3 = GetRegistroPercentualiSoggettoAttivoOggi(aliasSoggetto, idGestione, a3);

            string a4 = (_aliasIndex++).ToString();
            string f4 = GetRegistroPercentualiSoggettoAttivoOggi(aliasSoggetto, idGestione, a4);

            string s2 = $@"SELECT MAX(regPerc{a3}.NumeroRiga)
                                         {f3}
                                         AND {_aliasIntestatario}{a1}.Id = {_aliasIntestatario}{a3}.Id
                                         AND regPerc{a3}.DataRiferimento = (SELECT MAX(regPerc{a4}.DataRiferimento) {f4} AND {_aliasIntestatario}{a3}.Id = {_aliasIntestatario}{a4}.Id)";

            // Appended after the date condition so it joins the WHERE of f1, keeping only the
            // highest NumeroRiga of that record's latest date.
            s1 += $"\r\n                        AND regPerc{a1}.NumeroRiga = ({s2})";
            s1 = $@"SELECT TOP 1 ISNULL(t{a1}.TipoRuolo, 0) AS TipoRuolo
                        FROM ({s1}) t{a1}
                        WHERE ISNULL(t{a1}.TipoRuolo, 0) > 0";

            return $"CONVERT(BIT, ISNULL(({s1}), 0))";
        }

        /// <summary>
        /// Returns a FROM ... WHERE fragment, so callers put SELECT before it and add AND
        /// conditions after. subAlias numbers every table alias so the block can nest inside
        /// itself. Rows are limited to those dated on or before the gestione's Fine and, unless
        /// idGestione is Guid.Empty, to that gestione.
        /// </summary>
        static string GetRegistroPercentualiSoggettoAttivoOggi(string aliasSoggetto, Guid idGestione, string subAlias)
        {
            string query = $@"FROM IntestatarioUnitaImmobiliare {_aliasIntestatario}{subAlias}
                      INNER JOIN Gestione gest{subAlias} ON gest{subAlias}.Id = {_aliasIntestatario}{subAlias}.Gestione
                      INNER JOIN RegistroPercentuali regPerc{subAlias} ON regPerc{subAlias}.Intestatario = {_aliasIntestatario}{subAlias}.Id
                      WHERE regPerc{subAlias}.DataRiferimento <= gest{subAlias}.Fine AND {_aliasIntestatario}{subAlias}.Soggetto = {aliasSoggetto}.Id";

            if (idGestione != Guid.Empty)
                query += $@" AND {_aliasIntestatario}{subAlias}.Gestione = '{idGestione}'";

            return query;
        }

        /// <summary>
        /// Both date bounds are inclusive, so a person named or ceasing today still counts. With
        /// Guid.Empty every condominio is counted, so the result can exceed 1.
        /// </summary>
        static string GetColConsigliere(Guid idCondominio)
        {
            string query = $@"SELECT Count(Id)
                                     FROM ConsigliereCondominio consCondominio
                                     WHERE consCondominio.Soggetto = {_aliasSoggetto}.Id AND
                                           (consCondominio.DataNomina IS NOT NULL AND consCondominio.DataNomina <= {_dateTimeTodaySql}) AND
                                           (consCondominio.DataCessazione IS NULL OR consCondominio.DataCessazione >= {_dateTimeTodaySql})";

            if (idCondominio != Guid.Empty)
                query += $" AND consCondominio.Condominio = '{idCondominio}'";

            return query;
        }

        /// <summary>
        /// Counts the person's contacts of one type that are used for communications and have
        /// Scadenze = 1; a null Scadenze counts as not set.
        /// </summary>
        static string GetNumeroContattiAvvisi(TipoContatto tipo)
        {
            return $@"SELECT Count(Id)
                      FROM ({GetContatti($"'{(int)tipo}'")}) ContattoSoggetto
                      WHERE ISNULL(ContattoSoggetto.Scadenze, 0) = 1";
        }

        static string GetNumeroContattiEmail()
        {
            return $@"SELECT Count(Id)
                      FROM ({GetContatti($"'{(int)TipoContatto.Email}'")}) ContattoSoggetto";
        }

        static string GetNumeroContattiPec()
        {
            return $@"SELECT Count(Id)
                      FROM ({GetContatti($"'{(int)TipoContatto.EmailPec}'")}) ContattoSoggetto";
        }

        /// <summary>
        /// Counts Email and EmailPec contacts used for communications with SollecitoAutomatico = 1.
        /// </summary>
        static string GetNumeroSollecitiAbilitati()
        {
            return $@"SELECT Count(ContattoSoggetto.Id)
                      FROM ({GetContatti($"'{(int)TipoContatto.EmailPec}','{(int)TipoContatto.Email}'")}) ContattoSoggetto
                      WHERE ISNULL(ContattoSoggetto.SollecitoAutomatico, 0) = 1";
        }

        /// <summary>
        /// Correlated on S.Id. tipologieContatto is pasted into IN (...) as SQL, each enum's
        /// integer value quoted. Only ContattoSoggetto rows, found through XPO's XPObjectType
        /// table, with UtilizzaPerComunicazioni = 1 are kept, and a null there counts as 0.
        /// </summary>
        static string GetContatti(string tipologieContatto)
        {
            return $@"SELECT ContattoSoggetto.Id, ContattoSoggetto.Scadenze, ContattoSoggetto.SollecitoAutomatico
                      FROM [dbo].[Contatto] ContattoSoggetto
                      INNER JOIN XPObjectType XPOType ON XPOType.OID = ContattoSoggetto.ObjectType
                      WHERE ContattoSoggetto.Soggetto = {_aliasSoggetto}.Id AND
                            XPOType.TypeName = '{typeof(ContattoSoggetto).FullName}' AND
                            ContattoSoggetto.Tipologia IN ({tipologieContatto}) AND
                            ISNULL(ContattoSoggetto.UtilizzaPerComunicazioni, 0) = 1";
        }

        #endregion
    }
}
