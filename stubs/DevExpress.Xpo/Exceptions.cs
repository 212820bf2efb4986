// Stand-in for DevExpress XPO's exceptions, written from how this code uses them.
using System;

namespace DevExpress.Xpo.Exceptions
{
    public class PropertyMissingException : Exception
    {
        public PropertyMissingException(string objectType, string propertyName)
            : base($"{objectType}: {propertyName}") { }
    }
}
