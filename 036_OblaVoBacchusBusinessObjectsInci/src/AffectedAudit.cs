/*
 * Loads one audit linked to an incident and saves back only its status and its findings-complete
 * date. GetAffectedAudit passes the audit ID and an open transaction to Session2 inside a criteria
 * object, and the resulting fetch reads one row with SelectAffectedAuditByPK within that
 * transaction. On save, DoUpdateThis works out the status from the CompleteFindings flag and the
 * agreed-on date before the base update runs. GetParametersCollection supplies the ID, status and
 * findings date. When the audit logger is installed, the save runs inside the logger's transaction
 * and logs a clone taken before the save against the saved object.
 */
using System;
using System.Collections;
using System.Data;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;

using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.Traceability;
using OblaVo.Utilities;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable()]
    [AuditLogTypeName("OblaVo.Bacchus.BusinessObjects.Audits.Audit")]
    public class AffectedAudit : BacchusBusinessBase2
    {
        #region BusinessProperties 

        /// <summary>
        /// Not loaded by Fetch; it is set only through CompleteFindings and read in DoUpdateThis to
        /// choose the status and findings date that get written.
        /// </summary>
        bool mCompleteFindings = false;

        private AuditStatus mStatus = AuditStatus.Performed;

        /// <summary>
        /// The true argument makes an empty date act as DateTime.MinValue, and Fetch passes the
        /// same EmptyIsMin flag when reading, so empty columns keep that behaviour.
        /// </summary>
        private SmartDate mReportCompleteDate = new SmartDate(true);
        private SmartDate mFindingsCompleteDate = new SmartDate(true);
        private string mTitle = string.Empty;
        private string mNumber = string.Empty;

        public bool CompleteFindings
        {
            get { return mCompleteFindings; }
            set
            {
                mCompleteFindings = value;
                MarkDirtyNotify("CompletedFindings", mCompleteFindings);
            }
        }

        [Visibility(VisibilityTargets.LIST)]
        public DateTime ReportCompletedDate
        {
            get { return mReportCompleteDate.Date; }
        }

        [Visibility(VisibilityTargets.LIST)]
        public DateTime FindingsCompleteDateTime
        {
            get { return mFindingsCompleteDate.Date; }
        }

        [Visibility(VisibilityTargets.LIST)]
        public AuditStatus Status
        {
            // Read-only to callers; only Fetch and DoUpdateThis change it.
            get { return mStatus; }
        }

        #endregion

        #region Factory Methods

        private AffectedAudit()
        { }

        private AffectedAudit( int ID )
        {
            this.SetID( ID );
        }

        #endregion

        /// <summary>
        /// The transaction travels inside the criteria, so the read joins the caller's open
        /// transaction; the as cast gives null if the session returns another type.
        /// </summary>
        internal static AffectedAudit GetAffectedAudit( int auditID, IDbTransaction trans )
        {
            return Session2.Instance().GetObject( new AffectedAuditCriteria( auditID, trans ) ) as AffectedAudit;
        }

        #region Persistence

        protected override void DataPortal_Fetch( object criteria )
        {
            AffectedAuditCriteria crit = criteria as AffectedAuditCriteria;
            this.Fetch( crit.mTransaction, crit );
        }

        private void Fetch( IDbTransaction trans, AffectedAuditCriteria criteria )
        {
            AdoHelper helper = AdoHelper.CreateHelper( this.Provider );
            using( SafeDataReader reader = new SafeDataReader( helper.ExecuteReader( trans, "SelectAffectedAuditByPK", criteria.mAuditID ) ) )
            {
                try
                {
                    // When no row matches, the fields keep their defaults and the ID becomes -1.
                    // In both cases MarkOld runs, so the object counts as existing rather than
                    // new.
                    if( reader.Read() )
                    {
                        this.SetID( criteria.mAuditID );
                        this.mStatus = (AuditStatus)reader.GetInt32( "StatusID" );
                        // The report-complete date comes from the AgreedOnDate column.
                        this.mReportCompleteDate = reader.GetSmartDate( "AgreedOnDate", mReportCompleteDate.EmptyIsMin );
                        this.mFindingsCompleteDate = reader.GetSmartDate( "FindingsCompleteDate", mFindingsCompleteDate.EmptyIsMin );
                        mNumber = reader.GetString( "Number" );
                        mTitle = reader.GetString( "Title" );
                    }
                    else
                    {
                        this.SetID( -1 );
                    }
                    this.MarkOld();
                }
                finally
                {
                    reader.Close();
                }
            }
        }

        [Serializable()]
        private class AffectedAuditCriteria : CriteriaBase
        {
            public IDbTransaction mTransaction = null;
            public int mAuditID = -1;

            public AffectedAuditCriteria( int auditID, IDbTransaction trans )
                : base( typeof( AffectedAudit ) )
            {
                this.mAuditID = auditID;
                this.mTransaction = trans;
            }

        }

        protected override void DoUpdateThis( UpdateEventArgs args )
        {
            BusinessObjectAuditLogger logger = new BusinessObjectAuditLogger( this.ConnectionID );
            AffectedAudit oldState = null;
            try
            {
                if (logger.Installed)
                {
                    logger.BeginTransaction();
                    // The clone is taken before the status and date are recomputed below, so the
                    // log compares the state before this save with the state that is written.
                    oldState = this.Clone() as AffectedAudit;
                }
                // Example: with CompleteFindings false and an empty agreed-on date, the status
                // becomes Performed and the findings date is cleared; if the agreed-on date is
                // set, the status becomes ReportComplete.
                if (this.mCompleteFindings)
                {
                    this.mStatus = AuditStatus.FindingsComplete;
                    // Setting Text makes the SmartDate parse the string, and the "g" format drops
                    // seconds, so the stored time has minute precision.
                    this.mFindingsCompleteDate.Text = DateTime.Now.ToString( "g" );
                }
                else
                {
                    this.mStatus = mReportCompleteDate.IsEmpty ? AuditStatus.Performed : AuditStatus.ReportComplete;
                    // Empty text makes the date empty, which DBValue then sends to the database as
                    // null.
                    this.mFindingsCompleteDate.Text = "";
                }
                base.DoUpdateThis(args);

                if (logger.Installed)
                {
                    logger.PopulateLogEntry(this.SessionID, this.ID, ModuleKey.Incidents, this.FriendlyName, SecurableObjectType.IncidentAudit, oldState,
                        this, new XmlChangeSetGenerator());
                    logger.CommitTransaction();
                }
            }
            catch (Exception)
            {
                // Any failure in the recompute, the base update or the logging rolls back the log
                // transaction, and the original exception is rethrown.
                logger.RollbackTransaction();
                throw;
            }
        }

        protected override IDataParameter[] GetParametersCollection( BusinessBaseUpdateType updateType )
        {
            ArrayList parameters = new ArrayList();
            parameters.Add( ConnectionFactory.GetParameter( "@ID", this.ID, -1, "Sql" ) );
            parameters.Add( ConnectionFactory.GetParameter( "@StatusID", (int)this.mStatus, -1, "Sql" ) );
            parameters.Add( ConnectionFactory.GetParameter( "@FindingsCompleteDate", this.mFindingsCompleteDate.DBValue, null, "Sql" ) );
            return (IDataParameter[])parameters.ToArray( typeof(IDataParameter) );
        }

        /// <summary>
        /// Left empty: no reload after save and no comparison against a server copy happens for
        /// this object.
        /// </summary>
        protected override void ReFetch()
        {
        }

        protected override void CheckConcurrency( BacchusBusinessBase parent, BacchusBusinessBase serverState )
        {
        }

        #endregion

        #region IReferenceable Members

        public override string FriendlyName
        {
            get
            {
                // Example: Number "A12" and Title "Site" give "A12 - Site"; an empty number gives
                // just "Site".
                if (mNumber.Length > 0)
                {
                    return string.Format("{0} - {1}", mNumber, mTitle);
                }
                else
                {
                    return mTitle;
                }
            }
        }
        #endregion

    }
}
