// Stands in for DevExpress XPO's exceptions (DevExpress.Xpo.Exceptions, DevExpress.Xpo.DB.Exceptions), written
// from the calls this product makes.
using System;

namespace DevExpress.Xpo.Exceptions
{
    public class InvalidPropertyPathException : Exception
    {
        public InvalidPropertyPathException(string message) : base(message) { }
    }

    public class PropertyMissingException : Exception
    {
        public PropertyMissingException(string objectType, string propertyName)
            : base(string.Format("The '{0}' class has no '{1}' member.", objectType, propertyName)) { }
    }

    public class KeyPropertyAbsentException : Exception
    {
        public KeyPropertyAbsentException(string className) : base(string.Format("The '{0}' class has no key property.", className)) { }
    }
}
