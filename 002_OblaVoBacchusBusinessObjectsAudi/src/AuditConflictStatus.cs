/*
 * Finds which of a requested set of people are already booked on other audits whose dates overlap
 * a requested range, and collects their person IDs in ConflictList. GetConflictStatus fetches
 * through the data portal. The fetch opens one connection and runs four queries on it, in this
 * order: auditors of one-off audits (SeriesInfo null), auditees of one-off audits, auditors of
 * recurring audits (SeriesInfo not null), then auditees of recurring audits. Each query excludes
 * the requesting audit by ID and matches any listed person. All four merge into one list through
 * AddPerson, which drops repeats, so a person booked on several audits appears once.
 */
using System;

using System.Data;
using System.Data.SqlClient;

using Aspose.iCalendar;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Audits.Utils;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;

using OblaVo.Filters.Conditions;

using GotDotNet.ApplicationBlocks.Data;

using Condition = OblaVo.Filters.Conditions.Condition ;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{

    [Serializable()]
        public class AuditConflictStatus : BacchusReadOnlyBase
    {
        #region Business Methods
        /// <summary>
        /// Acts as a latch: once true it stays true until Clear, because the Reset setter ignores
        /// writes while it is already set.
        /// </summary>
        private bool mReset = false;

        /// <summary>
        /// Holds boxed int person IDs with no repeats; it is filled during the fetch and emptied by
        /// Clear.
        /// </summary>
        private System.Collections.ArrayList mConflictList = new System.Collections.ArrayList();
        #endregion

        #region Constructors

        public AuditConflictStatus()
        {
            mConflictList=new System.Collections.ArrayList();
        }


        #endregion
        public static AuditConflictStatus GetConflictStatus(AuditConflictRequestInfo requestInfo)
        {
            // The cast uses as, so a null or other result comes back as null and skips copying
            // Reset.
            AuditConflictStatus status = DataPortal.Fetch(new Criteria(requestInfo)) as AuditConflictStatus;

            if (status != null)
            {
                status.Reset = requestInfo.Reset;
            }
            return status;
        }

        public System.Collections.ArrayList ConflictList
        {
            get
            {
                return mConflictList;
            }
        }

        public bool Reset
        {
            get
            {
                return mReset;
            }
            set
            {
                // Only a false value is overwritten, so assigning false after true has no effect;
                // Clear is the only way back to false.
                if (!mReset)
                {
                    mReset = value;
                }
            }

        }

        #region Data Access

        [Serializable()]
            private class Criteria : CriteriaBase
        {
            public AuditConflictRequestInfo mRequestInfo;

            public Criteria(AuditConflictRequestInfo requestInfo) : base(typeof(AuditConflictStatus))
            {
                mRequestInfo = requestInfo;
            }

            public AuditConflictRequestInfo RequestInfo
            {
                get
                {
                    return mRequestInfo;
                }
            }
        }

        public void AddPerson(int personID)
        {
            // ArrayList.Contains compares boxed ints by value, so adding person 7 twice keeps a
            // single entry.
            if (!mConflictList.Contains(personID))
            {
                mConflictList.Add(personID);
            }

        }

        /// <summary>
        /// Empties the list and drops the Reset latch, the only path that turns Reset back to
        /// false.
        /// </summary>
        public void Clear()
        {
            mConflictList.Clear();
            mReset = false;
        }
        protected override void DataPortal_Fetch(object criteria)
        {
            var crit = (Criteria)criteria;
            // One connection serves all four queries run by Fetch, and finally closes it even if a
            // query throws.
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    Fetch(conn, crit );
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        private Condition PrepareAuditDateCondition(AuditConflictRequestInfo requestInfo)
        {
            // Matches audits whose scheduled range overlaps the request. The first conjunction
            // catches audits that span StartDate. The second catches any audit starting on or
            // before EndDate and ending on or after StartDate. Example: for a request from 10 to
            // 12, an audit from 11 to 15 passes the second branch (11 <= 12 and 15 >= 10). An
            // audit from 13 to 15 fails both branches.
            return new Disjunction(new Conjunction(
                    new SimpleCondition("Audit.ScheduledStartDate", Operator.LessThanOrEqual, requestInfo.StartDate)
                    , new SimpleCondition("Audit.ScheduledEndDate", Operator.GreaterThanOrEqual, requestInfo.StartDate))
                    , new Conjunction(
                    new SimpleCondition("Audit.ScheduledStartDate", Operator.LessThanOrEqual, requestInfo.EndDate)
                    , new SimpleCondition("Audit.ScheduledEndDate", Operator.GreaterThanOrEqual, requestInfo.StartDate)));

        }
        private Condition PrepareAuditPeopleCondition(AuditConflictRequestInfo requestInfo, string personFieldName)
        {
            // Adds one Equal test per ID in PersonIDList, joined by OR, so a row matches if its
            // person field equals any requested person.
            Disjunction disjunction = new Disjunction();

            foreach (int currPersonID in requestInfo.PersonIDList)
            {
                disjunction.Add(new SimpleCondition( personFieldName, Operator.Equal, currPersonID));
            }
            
            return disjunction;

        }

        private Condition PrepareStandardCondition(AuditConflictRequestInfo requestInfo, string personFieldName)
        {
            // All four terms must hold: the audit is not the one being checked, its dates overlap
            // the request, its person is one of the requested people, and SeriesInfo is null,
            // which limits the query to one-off audits.
            return new Conjunction(
                new SimpleCondition("Audit.ID", Operator.NotEqual, requestInfo.AuditID)
                , PrepareAuditDateCondition(requestInfo)
                , PrepareAuditPeopleCondition(requestInfo,personFieldName)
                , new SimpleCondition("Audit.SeriesInfo",Operator.IsNull));                      
        }




        private Condition PrepareRecurringCondition(AuditConflictRequestInfo requestInfo, string personFieldName)
        {
            // Same as PrepareStandardCondition except that SeriesInfo must be present, which
            // selects recurring audits; their occurrences are then checked in
            // MergeRecurringResults.
            return new Conjunction(new SimpleCondition("Audit.ID", Operator.NotEqual, requestInfo.AuditID)
                , PrepareAuditDateCondition(requestInfo)
                , PrepareAuditPeopleCondition(requestInfo,personFieldName)
                , new SimpleCondition("Audit.SeriesInfo", Operator.IsNotNull));
        }

        private void MergeResults(IDbConnection conn, AdoHelper adoHelper, string sql)
        {
           

            using (var reader = new SafeDataReader(adoHelper.ExecuteReader(conn, CommandType.Text, sql)))
            {
                try
                {
                    while (reader.Read())
                    {
                        // Column 0 is the only selected field: the auditor or the auditee person
                        // ID, depending on the query.
                        int auditorID= reader.GetInt32(0);
                        AddPerson(auditorID);

                    }
                }
                finally
                {
                    reader.Close();
                }
            }
        }

        private void MergeRecurringResults(IDbConnection conn, AdoHelper adoHelper, string sql)
        {


            using (var reader = new SafeDataReader(adoHelper.ExecuteReader(conn, CommandType.Text, sql)))
            {
                try
                {
                    // Starting at -1 makes the first row count as a new audit, so occurrence dates
                    // exist before currDateCollection is first read, as long as no audit has ID
                    // -1.
                    int prevAuditID = -1;
                    var currAuditID = -1;

                    string currRecurringInfo;
                    int currPersonID;
                    SeriesBehaviour currSeriesbehaviour;

                    DateCollection currDateCollection=null;

                    while (reader.Read())
                    {
                        // Columns are read by position and follow the field order built in Fetch:
                        // ID, SeriesInfo, person ID, SeriesBehaviour.
                        currAuditID = reader.GetInt32(0);
                        currRecurringInfo= reader.GetString(1);
                        currPersonID = reader.GetInt32(2);
                        currSeriesbehaviour= (SeriesBehaviour) reader.GetInt32(3);

                        // Dates are regenerated only when the audit ID changes, so consecutive
                        // rows for one audit with different people reuse one collection. Rows for
                        // an audit that arrive split apart simply regenerate it.
                        if (currAuditID != prevAuditID)
                        {
                            currDateCollection = RecurringAuditsHelper.GenerateOccurrenceDates(currRecurringInfo, currSeriesbehaviour);    
                        }

                        // A person counts as conflicting only if the series yields at least one
                        // occurrence date; an empty collection adds no one.
                        if (currDateCollection.Count > 0)
                        {
                           AddPerson(currPersonID);
                        }

                        prevAuditID = currAuditID;
                    }

                       
                }
                finally
                {
                    reader.Close();
                }
            }
        }


        private void Fetch(IDbConnection conn, Criteria criteria)
        {
            var requestInfo = criteria.RequestInfo;
           AdoHelper adoHelper=AdoHelper.CreateHelper(Provider);
           string sql = string.Empty;
        
           // Query 1 selects auditors of overlapping one-off audits, returning only the auditor
           // person ID that MergeResults reads as column 0.
           sql = SQLBuilder.BuildSql("Audit", this.PrepareStandardCondition(requestInfo,"Audit.Auditor.PersonID"), new string[] {    "Audit.Auditor.PersonID" } );

           this.MergeResults(conn, adoHelper, sql);

           // Query 2 does the same for auditees.
           sql = SQLBuilder.BuildSql("Audit", this.PrepareStandardCondition(requestInfo, "Audit.Auditee.PersonID"), new string[] { "Audit.Auditee.PersonID" });

           this.MergeResults(conn, adoHelper, sql);


           // These four fields, in this order, become the columns that MergeRecurringResults reads
           // at indexes 0 to 3.
           FieldCollection fields = new FieldCollection( 3 );
              fields.Add("Audit.ID");
              fields.Add("Audit.SeriesInfo");
              fields.Add("Audit.Auditor.PersonID");
              fields.Add("Audit.SeriesBehaviour");

              // Query 3 selects recurring audits, filtered and returned on the auditor person ID.
              sql = SQLBuilder.BuildSql("Audit", this.PrepareRecurringCondition(requestInfo, "Audit.Auditor.PersonID"), fields);

              this.MergeRecurringResults(conn, adoHelper, sql);

              // Replaces the third field, the auditor person ID, with the auditee person ID and
              // keeps SeriesBehaviour fourth, so the column order matches what
              // MergeRecurringResults reads.
              fields.RemoveAt( fields.Count-1);
              fields.RemoveAt( fields.Count-1);
              fields.Add("Audit.Auditee.PersonID");
              fields.Add("Audit.SeriesBehaviour");

              // Query 4 selects recurring audits, filtered and returned on the auditee person ID.
              sql = SQLBuilder.BuildSql("Audit", this.PrepareRecurringCondition(requestInfo, "Audit.Auditee.PersonID"), fields);

              this.MergeRecurringResults(conn, adoHelper, sql);

        
                         
        }


        #endregion
    }

} 
