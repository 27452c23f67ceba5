/*
 * Carries an audit ID, a start and end date, a reset flag and a list of person IDs as one
 * serializable object. It has no logic of its own.
 */
using System;
using System.Collections;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    /// <summary>
    /// No specific source here. This an info object to be able to diferrentiate Conflict data sent to the server
    /// </summary>
    [Serializable()]
    public class AuditConflictRequestInfo
    {
        private DateTime mStartDate;
        private DateTime mEndDate;
        private bool mReset;
        private int mAuditID = -1;
        /// <summary>
        /// Starts as an empty list, so it is not null unless the setter assigns null. The
        /// constructor does not fill it; callers add person IDs afterwards.
        /// </summary>
        private ArrayList mPersonIDList = new ArrayList();

        /// <summary>
        /// Sets every field except the person ID list, which stays empty.
        /// </summary>
        public AuditConflictRequestInfo(int auditID,DateTime startDate,DateTime endDate, bool reset)
        {
            mAuditID = auditID;
            mStartDate = startDate;
            mEndDate = endDate;
            mReset = reset;
        }

        public DateTime EndDate
        {
            get { return mEndDate; }
            set { mEndDate = value; }
        }

        public DateTime StartDate
        {
            get { return mStartDate; }
            set { mStartDate = value; }
        }

        public int AuditID
        {
            get { return mAuditID; }
            set { mAuditID = value; }
        }

        public ArrayList PersonIDList
        {
            get { return mPersonIDList; }
            set { mPersonIDList = value; }
        }

        public bool Reset
        {
            get { return mReset; }
            set { mReset = value; }
        }
    }
}
