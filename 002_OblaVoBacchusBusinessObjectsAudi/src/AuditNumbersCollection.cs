/*
 * Loads the Number column of the Audit table into a plain list of strings. DataPortal_Fetch opens
 * a connection and passes it to Fetch. Fetch builds SQL with a null condition and a single field,
 * loads the result into a DataTable and copies each row's first column as text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class AuditNumbersCollection : BacchusBusinessCollectionBase
    {
        /// <summary>
        /// Fetch adds to this list, not to the collection's own List.
        /// </summary>
        public List<string> AuditNumbers { get; } = new List<string>();

        protected override void DataPortal_Fetch(object criteria)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                // finally closes the connection even if Fetch throws, and the using block then
                // disposes it.
                try { Fetch(conn, criteria as CriteriaBase); }
                finally { conn.Close(); }
            }
        }

        protected virtual void Fetch(IDbConnection conn, CriteriaBase criteria)
        {
            AdoHelper helper = AdoHelper.CreateHelper(Provider);

            DataTable dataTable = new DataTable();
            var tableName = "Audit";
            Condition condition = null;
            FieldCollection fields = new FieldCollection();
            fields.Add(new Field("Audit.Number"));
            string sql = SQLBuilder.BuildSql(tableName,
                condition, fields);

            dataTable.Load(helper.ExecuteReader(conn, CommandType.Text, sql));

            foreach (DataRow dr in dataTable.Rows)
            {
                // Column 0 is Audit.Number, the only field requested; a DBNull value becomes an
                // empty string through ToString.
                AuditNumbers.Add(dr[0].ToString());
            }
        }

        [Serializable]
        public class Criteria : CriteriaBase
        {
            public Criteria() : base(typeof(AuditNumbersCollection)) { }
        }
    }
}
