using System;

namespace Velnozo.DatabaseMigrator.Core
{
    /// <summary>
    /// A database problem whose message is meant to be shown to the user as it is.
    /// </summary>
    public class DatabaseException : Exception
    {
        public DatabaseException(string message)
            : base(message)
        {
        }
    }
}
