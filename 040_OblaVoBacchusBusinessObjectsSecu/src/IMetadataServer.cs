/*
 * Declares the contract of a metadata service that builds SQL text for a connection, user,
 * department and context. It also finds columns and references that point at an object, lists
 * confidential field names, flushes caches and reacts to custom column and custom list changes.
 */
using System.Collections;
using System.Security.Permissions;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using Velnozo.SQL.Metadata;
using System.Collections.Generic;

namespace OblaVo.Bacchus.BusinessObjects.Security
{
	public interface IMetadataServer
	{
		/// <summary>
		/// The five BuildSql overloads differ only in how rows and columns are chosen: a condition
		/// with fields, paths or no column list, or a list of IDs.
		/// </summary>
		string BuildSql(string connectionID, int userID, int deptID, string context, Condition condition, params Field[] fields);
		string BuildSql(string connectionID, int userID, int deptID, string context, Condition condition, FieldCollection fields);
		string BuildSql(string connectionID, int userID, int deptID, string context, List<int> ids, FieldCollection fields);
        string BuildSql(string connectionID, int userID, int deptID, string context, Condition condition, params string[] paths);
		string BuildSql(string connectionID, int userID, int deptID, string context, Condition condition);
		ArrayList GetColumnsReferencingObject(string connectionID, string objectName);
		bool IsItemReferenced(string connectionID, string objectName, params int[] ids);
		string[] GetConfidentialFields(string connectionID);

		/// <summary>
		/// These two members have the same signatures as MarshalByRefObject's, so a class deriving
		/// from it satisfies them. LinkDemand checks only the immediate caller for Infrastructure
		/// permission.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Infrastructure = true)]
        object GetLifetimeService();
		[SecurityPermission(SecurityAction.LinkDemand, Infrastructure = true)]
        System.Runtime.Remoting.ObjRef CreateObjRef(System.Type requestedType);

		void FlushCaches();
		void OnCustomColumnChange(string connectionID, bool create, bool update, Column column);
	    void AddEditCustomList(int id, IList<string> searchableColumns);
	    Dictionary<string, int> GetReferencesToObject(string connectionID, string objectName, params int[] ids);
		void RefreshPeriodCache(string getCurrentUserConnectionId);
    }
}
