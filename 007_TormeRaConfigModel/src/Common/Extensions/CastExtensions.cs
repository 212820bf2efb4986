/*
 * Turns a query of DTO-producing objects into a list of DTOs by calling GetDto on each item.
 */
using System.Linq;
using System.Collections.Generic;
using TormeRa.ConfigModel.Common.Interfaces;

namespace TormeRa.ConfigModel.Common.Extensions
{
    public static class CastExtensions
    {
        public static List<T> ToDto<T>(this IQueryable<IDtoViewable<T>> values)
        {
            // ToList runs the query at once, and an empty source gives an empty list.
            return values.Select(entity => entity.GetDto()).ToList();
        }
    }
}
