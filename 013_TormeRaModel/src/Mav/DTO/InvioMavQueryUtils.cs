/*
 * Builds the SQL that lists every payment order belonging to a MAV send, with its send header,
 * condominium name and subject name. Three optional GUID filters narrow the list: gestione,
 * condominium and studio. Each filter argument is normalised first, then written into the query
 * text next to the Guid.Empty text, which switches that filter off.
 */
using System;

namespace TormeRa.Model.Mav.DTO
{
    public static class InvioMavQueryUtils
    {
        /// <summary>
        /// Holds the text of Guid.Empty. The static constructor sets it once, before Sanitize or
        /// SelectQuery can run.
        /// </summary>
        private static string emptyFilter;

        static InvioMavQueryUtils()
        {
            Guid ge = Guid.Empty;
            emptyFilter = ge.ToString();
        }

        private static string Sanitize(string value)
        {
            // A null or empty filter becomes emptyFilter, so it is ignored like Guid.Empty.
            if (string.IsNullOrEmpty(value)) return emptyFilter;
            // Round-tripping through Guid.Parse means only Guid.ToString() text reaches the query
            // string. Any other input throws FormatException instead of being interpolated.
            return Guid.Parse(value).ToString();
        }

        public static string SelectQuery(string filtroGestione
                                        , string filtroCondominio
                                        , string filtroStudio)
        {
            filtroGestione = Sanitize(filtroGestione);
            filtroCondominio = Sanitize(filtroCondominio);
            filtroStudio = Sanitize(filtroStudio);
            // For each filter, the condition "'x' = emptyFilter OR ..." is true when the filter
            // was null or empty, so only the supplied filters restrict rows. For example,
            // SelectQuery(null, someCondominioId, null) returns only orders whose send belongs to
            // that condominium. The gestione filter matches an order if any of its installments,
            // reached through RataDisposizioneMav, Rata and IntestatarioUnitaImmobiliare, belongs
            // to that gestione. The LEFT JOIN keeps orders with no subject, leaving the name null.
            // The INNER JOINs drop orders whose send or condominium is missing.
            return $@"  SELECT DM.InvioMav,
                               CND.Denominazione,
                               IM.NomeSupporto,
                               IM.DataCreazione,
                               IM.InvioConfermato,
                               IM.ConfermaBanca,
                               IM.SpesaRegistrata,
                               IM.StatoFatturazione,
                               IM.NumeroFattura,
                               DM.Importo,
                               DM.Id,
                               S.Denominazione,
                               DM.DescrizioneDelDebito,
                               DM.DataScadenza,
                               DM.CodiceBollettino,
                               DM.Stato
                        FROM dbo.DisposizioneMav DM WITH (NOLOCK)
                        LEFT JOIN dbo.Soggetto S WITH (NOLOCK) ON S.Id = DM.Soggetto
                        INNER JOIN dbo.InvioMav IM WITH (NOLOCK) ON DM.InvioMav = IM.Id
                        INNER JOIN dbo.Condominio CND WITH (NOLOCK) ON CND.Id = IM.Condominio
                        WHERE   DM.InvioMav IS NOT NULL
                                AND ('{filtroGestione}' = '{emptyFilter}'
                                     OR EXISTS   (SELECT 1 FROM RataDisposizioneMav RMV WITH (NOLOCK)
                                                           INNER JOIN DBO.Rata R WITH (NOLOCK) ON RMV.Rata = R.Id
                                                           INNER JOIN IntestatarioUnitaImmobiliare IUI WITH (NOLOCK) ON R.Intestatario = IUI.Id
                                                  WHERE IUI.Gestione = '{filtroGestione}' AND DM.Id = RMV.DisposizioneMav)
                                    )
                        AND ('{filtroCondominio}' = '{emptyFilter}'
                             OR IM.Condominio = '{filtroCondominio}')
                        AND ('{filtroStudio}' = '{emptyFilter}'
                             OR CND.Studio = '{filtroStudio}')";
        }
    }
}
