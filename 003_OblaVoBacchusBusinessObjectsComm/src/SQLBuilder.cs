/*
 * Builds SQL text for a context name and filter condition by passing every call to the shared
 * metadata client, with the current user's connection ID, user ID and department ID put in front
 * of the caller's arguments. The overloads differ only in what the client receives besides the
 * context. The options are a path list, a field array or a field collection, or, in the last
 * overload, a list of IDs in place of a condition.
 */
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public class SQLBuilder
	{
		/// <summary>
		/// The private constructor leaves the static methods as the only way to use the class.
		/// </summary>
		private SQLBuilder()
		{
		}

		public static string BuildSql(string context, Condition condition)
		{
			return OblaVo.Bacchus.ServiceClient.MetadataClient.GetInstance().BuildSql(IdentityUtils.GetCurrentUserConnectionID(), IdentityUtils.GetCurrentUserID(), IdentityUtils.GetCurrentUserDepartmentID(), context, condition);
		}

		public static string BuildSql(string context, Condition condition, params string[] paths)
		{
			return OblaVo.Bacchus.ServiceClient.MetadataClient.GetInstance().BuildSql(IdentityUtils.GetCurrentUserConnectionID(), IdentityUtils.GetCurrentUserID(), IdentityUtils.GetCurrentUserDepartmentID(), context, condition, paths);
		}
		public static string BuildSql(string context, Condition condition, params QueryBuilder.Field[] fields)
		{
			return OblaVo.Bacchus.ServiceClient.MetadataClient.GetInstance().BuildSql(IdentityUtils.GetCurrentUserConnectionID(), IdentityUtils.GetCurrentUserID(), IdentityUtils.GetCurrentUserDepartmentID(), context, condition, fields);
		}

        public static string BuildSql(string context, Condition condition, QueryBuilder.FieldCollection fields)
		{
			return OblaVo.Bacchus.ServiceClient.MetadataClient.GetInstance().BuildSql(IdentityUtils.GetCurrentUserConnectionID(), IdentityUtils.GetCurrentUserID(), IdentityUtils.GetCurrentUserDepartmentID(), context, condition, fields);
		}

        /// <summary>
        /// The client receives ids before fields, the reverse of this method's parameter order.
        /// </summary>
        public static string BuildSql(string context, QueryBuilder.FieldCollection fields, System.Collections.Generic.List<int> ids)
        {
            return OblaVo.Bacchus.ServiceClient.MetadataClient.GetInstance().BuildSql(IdentityUtils.GetCurrentUserConnectionID(), IdentityUtils.GetCurrentUserID(), IdentityUtils.GetCurrentUserDepartmentID(), context, ids, fields);
        }
	}
}
