using System;
using System.Runtime.Serialization;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    /// <summary>
    /// The database schema version is not the one this build expects (see DatabaseSchemaCheck).
    /// </summary>
    [Serializable]
    public class IncorrectDatabaseSchemaException : Exception
    {
        public IncorrectDatabaseSchemaException(string message) : base(message)
        {
        }

        public IncorrectDatabaseSchemaException(SerializationInfo info, StreamingContext context)
               : base(info, context)
        {
        }
    }
}
