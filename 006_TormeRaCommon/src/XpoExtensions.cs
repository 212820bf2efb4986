using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using FluentValidation;
using FluentValidation.Internal;
using FluentValidation.Results;

namespace TormeRa.Common
{
    /// <summary>
    /// Set of commonly used extension methods.
    /// </summary>
    public static class XpoExtensions
    {
        /// <summary>
        /// Returns entity object updated to the provided UOW.
        /// </summary>
        public static T GetForUnitOfWork<T>(this T item, UnitOfWork uow) where T : Entity<Guid>
        {
            return uow.GetObjectByKey<T>(item.Id);
        }
    }
}
