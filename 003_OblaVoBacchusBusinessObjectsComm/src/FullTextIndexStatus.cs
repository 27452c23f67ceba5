/*
 * Reports whether a SQL Server full-text index on a given table column is enabled. The static
 * getter passes the table and column names to the session in a criteria object, which leads to
 * DataPortal_Fetch. DataPortal_Fetch queries the catalog views and stores the flag. It reports
 * false when no index row matches or when anything fails.
 */
using System;
using System.Data;
using System.Data.OleDb;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
    public class FullTextIndexStatus : BacchusReadOnlyBase
    {
        /// <summary>
        /// Carries the table and column names from the static getter to DataPortal_Fetch.
        /// </summary>
        [Serializable()]
        private class IndexCriteria : CriteriaBase
        {
            public IndexCriteria(string tableName, string columnName)
                : base(typeof(FullTextIndexStatus))
            {
                this.TableName = tableName;
                this.ColumnName = columnName;
            }

            public string TableName
            {
                get;
                private set;
            }

            public string ColumnName
            {
                get;
                private set;
            }
        }

        public bool IsFullTextIndexEnabled
        {
            get;
            private set;
        }

        #region Shared Methods 
        
        public static FullTextIndexStatus GetFullTextIndexStatus(string tableName, string columnName)
        {
            return Session2.Instance().GetObject(new IndexCriteria(tableName, columnName)) as FullTextIndexStatus;
        }

        #endregion

        protected override void DataPortal_Fetch(object criteria)
        {
            // Set first, so every path below leaves the flag false unless the query returns a
            // value.
            this.IsFullTextIndexEnabled = false;

            IndexCriteria crit = (IndexCriteria)criteria;

            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();

                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    IDataParameter[] paramCollection = new IDataParameter[2];
                    paramCollection[0] = ConnectionFactory.GetParameter("@TableName", crit.TableName, string.Empty);
                    paramCollection[1] = ConnectionFactory.GetParameter("@ColumnName", crit.ColumnName, string.Empty);

                    // Joins the full-text index to its table and to its indexed columns, both
                    // matched by name, and returns is_enabled.
                    object returnValue = helper.ExecuteScalar(conn, CommandType.Text, @"select i.is_enabled from sys.fulltext_indexes i
						join sys.tables t ON i.object_id = t.object_id  
					join sys.fulltext_index_columns ic on ic.object_id = i.object_id
					join sys.columns c on (ic.object_id = c.object_id AND ic.column_id = c.column_id)
					WHERE t.name = @TableName AND c.name = @ColumnName", paramCollection);

                    // Null means no full-text index covers that table and column.
                    if (returnValue != null)
                        this.IsFullTextIndexEnabled = (bool)returnValue;
                    else
                        this.IsFullTextIndexEnabled = false;
                    
                }
                catch
                {
                    // Any exception from creating the helper or running the query is swallowed and
                    // reported as not enabled.
                    this.IsFullTextIndexEnabled = false;
                }
                finally
                {
                    // Also closed on failure; the using block then disposes the connection.
                    conn.Close();
                }
            }
        }
    }
}
