/*
 * Audit list limited to a given set of audit IDs and to audits the current user may view.
 * GetAuditsList asks Session2 for the list with an ID criteria, then passes the result to
 * RecurringAuditsHelper.GenerateOccurrences with an empty Conjunction and the audit number list.
 * The data portal path opens a connection, builds SQL from SelectProperties and the IDs, and turns
 * each row into an Audit through Audit.GetAudit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Audits.Utils;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    [Serializable]
    public class AuditsListWeb : AuditsList
    {
        public AuditsListWeb()
        {
        }

        public AuditsListWeb GetAuditsList(List<int> ids)
        {
            // The as-cast yields null if Session2 returns a list of another type.
            var alw =
                Session2.Instance()
                    .GetList(new AuditsListWebCriteria(ids)) as AuditsListWeb;

            // Runs after the fetch, so occurrences are generated from the audits that were loaded
            // and passed the view check.
            RecurringAuditsHelper.GenerateOccurrences(alw, new Conjunction(), GetAuditsNumberList());

            return alw;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try { Fetch(conn, criteria as CriteriaBase); }
                finally { conn.Close(); }
            }
        }

        protected override void Fetch(IDbConnection conn, CriteriaBase crit)
        {
            AuditsListWebCriteria criteria = crit as AuditsListWebCriteria;
            // Any other criteria type leaves the list empty.
            if (criteria != null)
            {
                var tableName = "Audit";
                string sql = SQLBuilder.BuildSql(tableName, SelectProperties, criteria.Ids);

                AdoHelper helper = AdoHelper.CreateHelper(Provider);
                var dt = new DataTable();
                // Rows are buffered in a DataTable, so the SafeDataReader below walks an in-memory
                // reader rather than the live command.
                dt.Load(helper.ExecuteReader(conn, CommandType.Text,
                    sql));
                using (SafeDataReader reader = new SafeDataReader(dt.CreateDataReader()))
                {
                    while (reader.Read())
                    {
                        BacchusBusinessBase audit = Audit.GetAudit(reader);

                        // Audits the user cannot view are dropped, so the list can hold fewer
                        // items than the IDs requested.
                        if (audit.CanView)
                        {
                            List.Add(audit);
                        }
                    }
                }
            }
        }

        [Serializable]
        private class AuditsListWebCriteria : CriteriaBase
        {
            public List<int> Ids;

            public AuditsListWebCriteria(List<int> ids) : base(typeof(AuditsListWeb))
            {
                Ids = ids;
            }
        }
    }
}
