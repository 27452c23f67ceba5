/*
 * Reads security-graph data straight from a SQL Server database given by a connection string: a
 * revision's document, a document's type and departments, and generic rows described by a
 * SecurityGraphNodeDescriptor. Each method opens its own connection, runs one query and returns
 * plain values or dictionaries of column name to raw value. Only the revision-to-document lookup
 * is cached, in a static two-level map shared by all threads, so repeated lookups for the same
 * database and revision skip the query. Missing rows come back as -1, an empty string, an empty
 * dictionary or an empty list rather than as exceptions.
 */
using OblaVo.Bacchus.Security.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace ZenteRio
{
    class SecurityGraphProvider
    {
        #region Revision DocumentID cache
        /// <summary>
        /// Keyed first by connection string, then by revision ID, holding the document ID. Only
        /// found IDs are stored, and nothing in this class removes entries.
        /// </summary>
        static readonly ConcurrentDictionary<string, ConcurrentDictionary<Int32, Int32>> RevDocIdCache = new ConcurrentDictionary<string, ConcurrentDictionary<Int32, Int32>>();
        #endregion
        public static int GetDocumentIdForRevisionID(int revisionID, string connectionString)
        {
            #region Revision DocumentID cache
            ConcurrentDictionary<Int32, Int32> cachedRevDocIds;
            Int32 cachedDocId;
            // Both levels must hit; a miss at either falls through to the database query.
            if (RevDocIdCache.TryGetValue(connectionString, out cachedRevDocIds) && cachedRevDocIds.TryGetValue(revisionID, out cachedDocId))
            {
                return cachedDocId;
            }
            #endregion
            Int32 documentId = -1;
            string sqlCmd = string.Format("SELECT DocumentID FROM Revision WHERE ID = {0}", revisionID);
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = new SqlCommand(sqlCmd, conn))
                {
                    conn.Open();
                    object result = cmd.ExecuteScalar();
                    // ExecuteScalar gives null when no row matches, and a NULL column prints as an
                    // empty string, so both keep the -1 default. A value that fails to parse
                    // leaves 0, because TryParse zeroes its out argument on failure.
                    if (result != null && !string.IsNullOrEmpty(result.ToString()))
                    {
                        Int32.TryParse(result.ToString(), out documentId);
                    }
                    conn.Close();
                }
            }
            #region Revision DocumentID cache
            // Not-found results are not cached, so a later call queries again and can pick up a
            // revision added since.
            if (documentId == -1)
            {
                return documentId;
            }
            ConcurrentDictionary<int, int> docRevIds = new ConcurrentDictionary<int, int>();
            docRevIds.TryAdd(revisionID, documentId);
            // The new inner map is only used when the connection string has no entry yet;
            // otherwise the update delegate adds or overwrites the revision in the existing map
            // and returns that same map. Example: cache holds "A" -> {5:10}; looking up revision 7
            // on "A" that resolves to document 12 leaves "A" -> {5:10, 7:12}.
            RevDocIdCache.AddOrUpdate(connectionString, docRevIds, (connStr, revDocIds) =>
            {
                revDocIds.AddOrUpdate(revisionID, documentId, (revId, docId) => documentId);
                return revDocIds;
            });
            #endregion
            return documentId;
        }

        public static int GetDocumentType(int docID, string connectionString)
        {
            // Same lookup pattern as the revision query, without caching: -1 when there is no row
            // or the type is NULL.
            string sqlCmd = string.Format("SELECT DocumentTypeID FROM Document WHERE ID = {0}", docID);
            Int32 docTypeID = -1;
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = new SqlCommand(sqlCmd, conn))
                {
                    conn.Open();
                    object result = cmd.ExecuteScalar();
                    if (result != null && !string.IsNullOrEmpty(result.ToString()))
                    {
                        Int32.TryParse(result.ToString(), out docTypeID);
                    }
                    conn.Close();
                }
            }

            return docTypeID;
        }

        public static string GetRelatedDepartmentIDs(int docID, string connectionString)
        {
            string sqlCmd = string.Format("SELECT DepartmentID FROM xDocumentDepartment WHERE DocumentID = {0}", docID);
            List<string> departmentIDs = new List<string>();

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(sqlCmd, conn);
                conn.Open();
                using (SqlDataReader results = cmd.ExecuteReader())
                {
                    while (results.Read())
                    {
                        departmentIDs.Add(results[0].ToString());
                    }
                }
                conn.Close();
            }

            // Rows come back in database order with no sorting; departments 3 and 8 give "3,8",
            // and no rows give "".
            return string.Join(",", departmentIDs.ToArray());
        }

        public static Dictionary<String, Object> GetRow(SecurityGraphNodeDescriptor mapping, int instanceID, string connectionString)
        {
            StringBuilder queryString = new StringBuilder();
            queryString.Append("SELECT ");
            // Builds the query from the descriptor; SelectFields {"ID","Name"}, TableName "Dept",
            // PKField "ID" and instanceID 4 give "SELECT ID, Name FROM Dept WHERE ID = 4".
            for (int i = 0; i < mapping.SelectFields.Length; i++)
            {
                queryString.Append(mapping.SelectFields[i]);
                if (i < mapping.SelectFields.Length - 1)
                {
                    queryString.Append(", ");
                }
            }
            queryString.Append(" FROM ");
            queryString.Append(mapping.TableName);
            queryString.Append(" WHERE ");
            queryString.Append(mapping.PKField);
            queryString.Append(" = ");
            queryString.Append(instanceID);

            Dictionary<String, Object> queryResult = new Dictionary<String, Object>();

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(queryString.ToString(), conn);
                conn.Open();
                using (SqlDataReader results = cmd.ExecuteReader())
                {
                    // Only the first row is read; with no row the dictionary is returned empty.
                    // Values are fetched by name, so each SelectFields entry must match a result
                    // column name, and a repeated entry makes Add throw. NULL columns arrive as
                    // DBNull.Value.
                    if (results.Read())
                    {
                        foreach (string fldName in mapping.SelectFields)
                        {
                            queryResult.Add(fldName, results[fldName]);
                        }
                    }
                }
                conn.Close();
            }

            return queryResult;
        }

        /// <summary>
        /// Same column list as GetRow, but filtered on ParentIDField so every child of parentID is
        /// returned, one dictionary per row, or an empty list when there are none.
        /// </summary>
        public static List<Dictionary<String, Object>> GetChildRows(SecurityGraphNodeDescriptor mapping, int parentID, string connectionString)
        {
            StringBuilder queryString = new StringBuilder();
            queryString.Append("SELECT ");
            for (int i = 0; i < mapping.SelectFields.Length; i++)
            {
                queryString.Append(mapping.SelectFields[i]);
                if (i < mapping.SelectFields.Length - 1)
                {
                    queryString.Append(", ");
                }
            }
            queryString.Append(" FROM ");
            queryString.Append(mapping.TableName);
            queryString.Append(" WHERE ");
            queryString.Append(mapping.ParentIDField);
            queryString.Append(" = ");
            queryString.Append(parentID);

            List<Dictionary<String, Object>> queryResults = new List<Dictionary<String, Object>>();

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(queryString.ToString(), conn);
                conn.Open();
                using (SqlDataReader results = cmd.ExecuteReader())
                {
                    while (results.Read())
                    {
                        Dictionary<String, Object> row = new Dictionary<String, Object>();
                        foreach (string fldName in mapping.SelectFields)
                        {
                            row.Add(fldName, results[fldName]);
                        }
                        queryResults.Add(row);
                    }
                }
                conn.Close();
            }

            return queryResults;

        }
    }
}
