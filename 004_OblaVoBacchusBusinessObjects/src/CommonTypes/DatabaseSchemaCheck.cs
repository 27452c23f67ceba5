/*
 * Checks a database schema against the versions this code accepts. One overload tests only the
 * major number and ignores the minor one; the other requires an exact migration timestamp.
 */
namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
	public class DatabaseSchemaCheck
	{		
		
        private const long LatestTimestamp = 20091117123930;

		public static bool ValidateSchemaVersion(int currentMajorDBVersion, int currentMinorDbVersion)
		{
			return currentMajorDBVersion == 33;
		}

		public static bool ValidateSchemaVersion(long migrationTimestamp)
		{
			return migrationTimestamp == DatabaseSchemaCheck.LatestTimestamp;
		}
	}
}
