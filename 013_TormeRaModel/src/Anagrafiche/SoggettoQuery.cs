/*
 * Finds which of the given subjects are associated with any of the selected condominiums and
 * returns one DTO for each matching row. The ids are sent in batches of up to 2000. Each batch is
 * embedded as a quoted list into a raw SQL batch run through UnitOfWork.GetObjectsFromQuery, and
 * the rows from all batches are concatenated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;

namespace TormeRa.Model.Anagrafiche
{
    public static class SoggettoQuery
    {
        public static List<DTO.SoggettoEvidenziatoDTO> GetSoggettiEvidenziati(List<Guid> ids, UnitOfWork uow,
            List<Guid> condominiSelezionati)
        {
            var result = new List<DTO.SoggettoEvidenziatoDTO>();
            // This is the integer number of full 2000-id batches, and the loop runs once more to
            // pick up the remainder. For 4500 ids it is 2, giving batches of 2000, 2000 and 500.
            // For 4000 ids the third pass takes 4000 % 2000 = 0 ids, leaves queryIds empty and is
            // skipped by the check below.
            int totalIterations = (int)Math.Truncate((decimal)ids.Count() / 2000);

            for (int idxIterations = 0; idxIterations <= totalIterations; idxIterations++)
            {
                string queryIds = string.Join(",", ids.Skip(idxIterations * 2000)
                    .Take((idxIterations < totalIterations) ? 2000 : ids.Count() % 2000)
                        .Select(x => $"'{x}'"));

                string idCondominiSelezionati = string.Join(",", condominiSelezionati.Select(x => $"'{x}'"));

                // With no selected condominiums, nothing is queried and the result stays empty;
                // the same happens for an empty id list.
                if (!string.IsNullOrWhiteSpace(queryIds) && !string.IsNullOrWhiteSpace(idCondominiSelezionati))
                {
                    var condominiAssociati = uow.GetObjectsFromQuery<DTO.CondominioAssociatoSoggettoView>(GetCondominiAssociatiQuery(queryIds, idCondominiSelezionati)).ToList();

                    result.AddRange(condominiAssociati.Select(x => new DTO.SoggettoEvidenziatoDTO(x)).ToList());
                }
            }

            return result;
        }

        private static string GetCondominiAssociatiQuery(string queryIds, string condominiSelezionati)
        {
            var NOLOCK = "WITH (NOLOCK)";

            // Collects condominium–subject pairs along three paths: subjects holding units through
            // a Gestione, subjects on manual registry rows of a unit, and subjects that are the
            // destination of a SoggettoReale link whose origin holds units. It then returns, once
            // each, the subjects paired with a selected condominium.
            return $@"DECLARE @CondominiAssociati TABLE (IdCondominio UNIQUEIDENTIFIER, IdSoggetto UNIQUEIDENTIFIER)

                      INSERT INTO @CondominiAssociati (IdCondominio, IdSoggetto)
                      SELECT c.Id, s.Id
                      FROM [dbo].[Soggetto] s
                      INNER JOIN [dbo].[IntestatarioUnitaImmobiliare] iui {NOLOCK} ON iui.Soggetto = s.Id
                      INNER JOIN [dbo].[Gestione] g {NOLOCK} ON g.Id = iui.Gestione
                      INNER JOIN [dbo].[Condominio] c {NOLOCK} ON c.Id = g.Condominio
                      WHERE s.Id IN ({queryIds})

                      INSERT INTO @CondominiAssociati (IdCondominio, IdSoggetto)
                      SELECT c.Id, s.Id
                      FROM [dbo].[Soggetto] s
                      INNER JOIN [dbo].[RegistroAnagrafeRigaManuale] reg {NOLOCK} ON reg.Soggetto = s.Id
                      INNER JOIN [dbo].[UnitaImmobiliare] ui {NOLOCK} ON ui.Id = reg.UnitaImmobiliare
                      INNER JOIN [dbo].[Condominio] c {NOLOCK} ON c.Id = ui.Condominio
                      WHERE s.Id IN ({queryIds})

                      INSERT INTO @CondominiAssociati (IdCondominio, IdSoggetto)
                      SELECT c.Id, s.Id
                      FROM [dbo].[Soggetto] s
                      INNER JOIN [dbo].[SoggettoCollegato] sc {NOLOCK} ON sc.Destinazione = s.Id AND ISNULL(sc.SoggettoReale, 0) = 1
                      INNER JOIN [dbo].[Soggetto] sOrigine {NOLOCK} ON sOrigine.Id = sc.Origine
                      INNER JOIN [dbo].[IntestatarioUnitaImmobiliare] iui {NOLOCK} ON iui.Soggetto = sOrigine.Id
                      INNER JOIN [dbo].[Gestione] g {NOLOCK} ON g.Id = iui.Gestione
                      INNER JOIN [dbo].[Condominio] c {NOLOCK} ON c.Id = g.Condominio
                      WHERE s.Id IN ({queryIds})

                      SELECT DISTINCT ca.IdSoggetto
                      FROM @CondominiAssociati ca
                      WHERE ca.IdCondominio IN ({condominiSelezionati})";
        }
    }
}
