/*
 * Holds one cell of a competency matrix, a person paired with one requirement, and derives its
 * status and warning from the stored dates instead of storing them. Subclasses fill the protected
 * fields directly; the properties only read them. Every date starts as an empty SmartDate that
 * counts as the minimum date. So an unset date reads as DateTime.MinValue, and IsCompleted and
 * IsScheduled stay false until a date is copied in. RequirementStatus and RequirementWarnings
 * compare against the current clock on every read, and both use RenewByDateTime.
 */
using System;
using CSLA.Core;
using OblaVo.Bacchus.BusinessObjects.TrainingCommon;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices
{
    [Serializable()]
    public abstract class MatrixItemBase : Common.BacchusReadOnlyBase
    {
        /// <summary>
        /// Set when a person requirement was found for this cell; while it is false,
        /// RequirementStatus is NotAssigned.
        /// </summary>
        protected bool mReqExists;
        protected bool mIsRenewable;
        protected string mLevelName;
        protected string mCompetencyTitle;
        protected string mJobTitle;
        protected string mDepartmentName;
        protected string mPersonName;
        protected string mRequirementTitle;

        /// <summary>
        /// Number of units, read through mRenewMeasure as a TrainingEventRenewMeasure, after the
        /// completed date at which a renewable requirement lapses.
        /// </summary>
        protected int mRenewValue;
        protected int mRenewMeasure;

        protected bool mIsActiveRevisionExpired;

        #region Properties

        public string RequirementTitle
        {
            get { return mRequirementTitle; }
        }
        public string CompetencyTitle
        {
            get { return mCompetencyTitle; }
        }
        public string LevelName
        {
            get { return mLevelName; }
        }
        public string PersonName
        {
            get { return mPersonName; }
        }
        public string DepartmentName
        {
            get { return mDepartmentName; }
        }
        public string JobTitle
        {
            get { return mJobTitle; }
        }

        /// <summary>
        /// Each SmartDate(true) starts empty, with empty treated as the minimum date.
        /// </summary>
        protected CSLA.SmartDate mScheduledDate = new CSLA.SmartDate(true);
        public DateTime CompletedDateTime
        {
            get { return mCompletedDate.Date; }
        }
        protected CSLA.SmartDate mCompletedDate = new CSLA.SmartDate(true);
        public DateTime ScheduledDateTime
        {
            get { return mScheduledDate.Date; }
        }
        protected CSLA.SmartDate mTargetDate = new CSLA.SmartDate(true);
        public DateTime TargetDateTime
        {
            get { return mTargetDate.Date; }
        }
        protected CSLA.SmartDate mCompetencyTargetDate = new CSLA.SmartDate(true);
        public DateTime CompetencyActualDateTime
        {
            get { return mCompetencyActualDate.Date; }
        }
        protected CSLA.SmartDate mCompetencyActualDate = new CSLA.SmartDate(true);
        public bool IsRenewable
        {
            get { return mIsRenewable; }
        }
        public bool IsActiveRevisionExpired
        {
            get { return mIsActiveRevisionExpired; }
        }
        public bool IsCompleted
        {
            get { return !mCompletedDate.IsEmpty; }
        }
        public bool IsScheduled
        {
            get { return !mScheduledDate.IsEmpty; }
        }
        protected CSLA.SmartDate mRenewByDate = new CSLA.SmartDate(true);
        /// <summary>
        /// Adds mRenewValue units of the renew measure to the completed date. For example,
        /// RenewValue 2 with Weeks adds 14 days, and with Months adds two calendar months. A
        /// measure matching no case leaves the completed date itself. The result is stored in
        /// mRenewByDate. For a non-renewable item that field keeps its last stored value, which is
        /// DateTime.MinValue if it was never computed.
        /// </summary>
        public DateTime RenewByDateTime
        {
            get
            {
                if (IsRenewable)
                {
                    DateTime renewDate = mCompletedDate.Date;

                    switch ((TrainingEventRenewMeasure)mRenewMeasure)
                    {
                        case TrainingEventRenewMeasure.Days:
                            renewDate = renewDate.AddDays(mRenewValue);
                            break;
                        case TrainingEventRenewMeasure.Weeks:
                            renewDate = renewDate.AddDays(7 * mRenewValue);
                            break;
                        case TrainingEventRenewMeasure.Months:
                            renewDate = renewDate.AddMonths(mRenewValue);
                            break;
                        case TrainingEventRenewMeasure.Years:
                            renewDate = renewDate.AddYears(mRenewValue);
                            break;
                    }

                    mRenewByDate = new CSLA.SmartDate(renewDate);
                    return mRenewByDate.Date;
                }
                return mRenewByDate.Date;
            }
        }
        /// <summary>
        /// Checks run in a fixed order. No requirement gives NotAssigned. A completed renewable
        /// item past its renew-by date, or a completed item whose active revision has expired,
        /// gives Expired. Any other completed item gives Completed, and everything else, scheduled
        /// or not, gives Incomplete.
        /// </summary>
        public RequirementStatus RequirementStatus
        {
            get
            {
                if (!ReqExists)
                    return RequirementStatus.NotAssigned;

                if (IsCompleted && IsRenewable && RenewByDateTime < DateTime.Now)
                    return RequirementStatus.Expired;

                if (IsCompleted && mIsActiveRevisionExpired)
                    return RequirementStatus.Expired;

                if (IsCompleted)
                    return RequirementStatus.Completed;

                return RequirementStatus.Incomplete;
            }
        }
        /// <summary>
        /// The due-to-expire test comes first, so a completed renewable item whose renew-by date
        /// lies between now and one month ahead reports DueToExpire. Other completed items report
        /// None; only incomplete items get date warnings.
        /// </summary>
        public RequirementWarning RequirementWarnings
        {
            get
            {
                if (IsCompleted && IsRenewable
                    && RenewByDateTime <= DateTime.Now.AddMonths(1)
                    && RenewByDateTime >= DateTime.Now)
                    return RequirementWarning.DueToExpire;

                if (!ReqExists)
                    return RequirementWarning.NotAssigned;

                // An empty target always returns in one of the first two tests, so the last two
                // tests only see a real target date. For example, a future target with a future
                // scheduled date passes every test and gives None. A past target with a past
                // scheduled date gives TargetOverdue.
                if (!IsCompleted)
                {

                    if (mTargetDate.IsEmpty)
                    {
                        if (mScheduledDate.IsEmpty || mScheduledDate.Date > DateTime.Now)
                            return RequirementWarning.NoTargetDate;
                    }
                    if ((mTargetDate.IsEmpty || mTargetDate.Date > DateTime.Now))
                    {
                        if (!mScheduledDate.IsEmpty && mScheduledDate.Date < DateTime.Now)
                            return RequirementWarning.ScheduledOverdue;
                    }

                    if (mTargetDate.Date > DateTime.Now && mScheduledDate.IsEmpty)
                        return RequirementWarning.NoScheduledDate;

                    if (mTargetDate.Date < DateTime.Now)
                        return RequirementWarning.TargetOverdue;
                }
                return RequirementWarning.None;
            }
        }
        public bool ReqExists
        {
            get { return mReqExists; }
        }
        #endregion
    }
}
