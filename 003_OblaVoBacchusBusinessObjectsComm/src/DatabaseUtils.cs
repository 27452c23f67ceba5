/*
 * Reads single settings such as database name, server, user name and password out of a connection
 * string by passing the matching key to ConnectionStringUtils.
 */
using System.Data;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Represents utility class for utility functions related to objects of type System.Data.IDbConnection.
	/// </summary>
	public class DatabaseUtils
	{
		/// <summary>
		/// A private constructor keeps this helper from being instantiated; all members are static.
		/// </summary>
		private DatabaseUtils()
		{
		}

		public static string GetDatabaseName(string connectionString)
		{
			// Each key is passed with its trailing equals sign, so keys are matched as written
			// here, like "initial catalog=".
			return ConnectionStringUtils.GetValueFromConnectionString(connectionString, "initial catalog=");
		}

		public static string GetDatabaseServer(string connectionString)
		{
			return ConnectionStringUtils.GetValueFromConnectionString(connectionString, "data source=");
		}

		public static string GetDatabaseUserName(string connectionString)
		{
			return ConnectionStringUtils.GetValueFromConnectionString(connectionString, "user=");
		}

		public static string GetDatabasePassword(string connectionString)
		{
			return ConnectionStringUtils.GetValueFromConnectionString(connectionString, "password=");
		}
	}
}
