/*
 * Wraps SQL Server parameter and connection creation behind IDataParameter and IDbConnection;
 * every public GetParameter overload ends in the private one, which always builds a SqlParameter
 * whatever dbType says.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace OblaVo.Bacchus.DataAccess
{
	/// <summary>
	/// ConnectionFactory creation class.
	/// </summary>
	public class ConnectionFactory
	{
		#region methods

		/// <summary>
		/// Prevent class from being instantiated
		/// </summary>
		private ConnectionFactory() {}

		public static IDataParameter GetParameter(string paramName, object val, object valOfNull, DbType paramType, string dbType = "Sql")
		{
			// Set after construction, this overrides the type SqlParameter infers from the value,
			// useful when val became DBNull.
			var param = GetParameter(paramName, val, valOfNull, dbType);
			param.DbType = paramType;
			return param;
		}

		public static IDataParameter GetParameter(string paramName, object val, object valOfNull, string dbType = "Sql")
		{
			// Example: val 0 with valOfNull 0 is stored as DBNull.Value.
			if(val == null || val.Equals(valOfNull))
			{
				val = DBNull.Value;
			}

			var param = GetParameter(paramName, val, dbType);
			return param;
		}

		public static IDataParameter GetParameter(string paramName, object val)
		{
			// A string third argument binds to the private overload, so no NULL substitution
			// occurs.
			return GetParameter(paramName, val, "Sql");
		}

		private static IDataParameter GetParameter(string paramName, object val, string dbType = "Sql")
		{
			dbType = dbType.ToLower();
			IDataParameter param = null;
			param = new SqlParameter(paramName, val);
			return param;
		}

		public static ArrayList GetEmptyParametersList(string[] paramNames, string dbType = "Sql")
		{
			var list = new ArrayList();
			foreach(var paramName in paramNames)
			{
				// Entries start as DBNull.Value; an empty names array yields an empty list.
				list.Add(GetParameter(paramName, DBNull.Value, dbType));
			}
			return list;
		}

		public static IDbConnection GetConnection(string connectionString, string dbType)
		{
			IDbConnection conn = null;
			// Returned unopened; the caller opens and disposes it.
			conn = new SqlConnection(connectionString);
			return conn;
		}
		#endregion // End of Methods
	}
}
