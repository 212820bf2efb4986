/*
 * Runs an XPO query for entities whose Id is in a key list and joins the results. Lists longer
 * than 2000 keys are split into chunks of up to 2000, so each query's Contains stays bounded.
 */
using TormeRa.Common.Interfaces;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace TormeRa.Model.Gestioni.Rate.Utils
{
    public class QueryService
    {
        public QueryService()
        {

        }

        /// <summary>
        /// A null list returns an empty list, and a null uow is replaced by a new UnitOfWork. The
        /// optional filter is applied to every chunk.
        /// </summary>
        public List<T> ExecuteExprWithContains<T, TKeyType>(UnitOfWork uow, List<TKeyType> list, Expression<Func<T, bool>> exprWithoutContains = null) where T : IChunkSplit<TKeyType>
        {
            List<T> results = new List<T>();
            if (list == null)
            {
                return results;
            }

            if (uow == null)
            {
                uow = new UnitOfWork();
            }
            Expression<Func<T, bool>> expr = d => list.Contains(d.Id);
            IQueryable<T> query = new XPQuery<T>(uow);
            if (exprWithoutContains != null)
            {
                query = query.Where(exprWithoutContains);
            }

            int chunkSize = 2000;
            if (list.Count() > chunkSize)
            {
                for (int i = 0; i <= Math.Truncate((decimal)list.Count() / chunkSize); i++)
                {
                    // For 4500 keys the loop runs i = 0, 1, 2, taking 2000, 2000 and 4500 % 2000 =
                    // 500. For 4000 keys the last take is 0, and the Any check skips it.
                    var currentChunkIds = list.Skip(i * chunkSize).Take(i < Math.Truncate((decimal)list.Count() / chunkSize) ? chunkSize : (list.Count() % chunkSize)).ToList();
                    if (currentChunkIds.Any())
                    {
                        expr = d => currentChunkIds.Contains(d.Id);
                        results.AddRange(query.Where(expr).ToList());
                    }
                }
            }
            else
            {
                results.AddRange(query.Where(expr).ToList());
            }

            return results;
        }
    }
}
