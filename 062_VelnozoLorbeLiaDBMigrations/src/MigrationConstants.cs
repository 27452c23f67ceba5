/*
 * Holds shared numeric limits and builds DROP PROCEDURE and GRANT EXECUTE statements by inserting
 * a procedure name into a fixed format string.
 */
using System.Data.Common;
using System.Globalization;

namespace Velnozo.LorbeLia.DBMigrations
{
    public sealed class MigrationConstants
    {
        public const int NVarcharMaxLength = 1073741823;
        public const int SummaryCountDistinctValue = 1073741825;

        private const string SprocPermissionGrantFormat = "GRANT EXECUTE ON {0} TO LorbeLiaAppUser";
        private const string DropSprocFormat = "DROP PROCEDURE {0}";

        /// <summary>
        /// The name is inserted verbatim, so any schema prefix or brackets must already be part of
        /// sprocName.
        /// </summary>
        public static string GetDropSprocStatement(string sprocName)
        {
            return string.Format(CultureInfo.InvariantCulture, DropSprocFormat, sprocName);
        }

        public static string GetGrantSprocPermissionStatement(string sprocName)
        {
            // Grants to the same LorbeLiaAppUser principal that the migrations use for their own
            // grants.
            return string.Format(CultureInfo.InvariantCulture, SprocPermissionGrantFormat, sprocName);
        }
    }
}
