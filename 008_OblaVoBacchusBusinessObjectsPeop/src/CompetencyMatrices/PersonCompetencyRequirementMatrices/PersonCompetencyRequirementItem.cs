/*
 * Represents one matrix row that pairs a person with a competency and, optionally, a requirement,
 * and is built only through CreatePersonCompetencyRequirementItem. PopulateFields always copies
 * the person details and the titles. It copies competency data only when a competency record is
 * given, and requirement data only when both are given. PersonCompetencyCollection sets the three
 * Has...Req flags afterwards; rows in the requirement matrix keep them false.
 */
using System;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.PersonCompetencyRequirementMatrices
{
    [Serializable()]
    public class PersonCompetencyRequirementItem : MatrixItemBase
    {
        /// <summary>
        /// These defaults stay when the person lacks the competency: the status text "Not Required"
        /// and the colour "0".
        /// </summary>
        protected string mCompetencyStatus = "Not Required";
        protected string mCompetencyStatusColor = "0";
        private bool mHasAllReq;
        private bool mHasExpiringReq;
        private int mCompetencyID;
        private bool mHasMissingReq;
        /// <summary>
        /// True only when a competency record was supplied; requirements have their own flag,
        /// mReqExists.
        /// </summary>
        private bool mCompExists;

        public string CompetencyStatus
        {
            get
            {
                return mCompetencyStatus;
            }
        }

        /// <summary>
        /// Gets the competency status colour.
        /// </summary>
        /// <value>The competency status colour.</value>
        public int CompetencyStatusColour
        {
            get
            {
                // An empty string gives 0. Any other text must parse as an integer, so a null or
                // non-numeric value makes int.Parse throw.
                return (mCompetencyStatusColor != string.Empty) ? int.Parse(mCompetencyStatusColor) : 0;
            }
        }

        public bool CompExists
        {
            get { return mCompExists; }
        }
        #region Public Properties

        public bool HasAllReq
        {
            get
            {
                return mHasAllReq;
            }
            set
            {
                mHasAllReq = value;
            }
        }

        public bool HasExpiringReq
        {
            get
            {
                return mHasExpiringReq;
            }
            set
            {
                mHasExpiringReq = value;
            }
        }

        public bool HasMissingReq
        {
            get
            {
                return mHasMissingReq;
            }
            set
            {
                mHasMissingReq = value;
            }
        }

        /// <summary>
        /// Stays 0 when the person lacks the competency, and CalculateCompWarnings groups all such
        /// rows under that value.
        /// </summary>
        public int CompetencyID
        {
            get
            {
                return mCompetencyID;
            }
        }

        public DateTime CompetencyTargetDateTime
        {
            get
            {
                return mCompetencyTargetDate.Date;
            }
        }

        public bool HasOverdueCompTargetDate
        {
            // True only when there is no actual date, a target date is set and it lies before the
            // current local time. For example, a target of yesterday with no actual date is
            // overdue, while any actual date clears the flag.
            get { return mCompetencyActualDate.IsEmpty && (!mCompetencyTargetDate.IsEmpty && mCompetencyTargetDate.Date < DateTime.Now); }
        }


        #endregion

        #region factory methods
        /// <summary>
        /// Returns Object so the result can go straight into the base List.
        /// </summary>
        public static Object CreatePersonCompetencyRequirementItem(PersonObj person, PersonCompetencyObj competency,
                                                                   PersonRequirementObj requirement, string competencyTitle,
                                                                    string competencyLevelName, string reqTitle)
        {
            var item = new PersonCompetencyRequirementItem();
            item.PopulateFields(person, competency, requirement, competencyTitle, competencyLevelName, reqTitle);
            return item;
        }

        #endregion

        private void PopulateFields(PersonObj person, PersonCompetencyObj competency, PersonRequirementObj requirement, string competencyTitle, string competencyLevelName, string reqTitle)
        {
            mPersonName = person.Name;
            mDepartmentName = person.DepartmentName;
            mJobTitle = person.JobTitle;
            mCompetencyTitle = competencyTitle;
            mRequirementTitle = reqTitle;
            mLevelName = competencyLevelName;

            if (competency != null)
            {
                mCompetencyStatus = competency.CompetencyStatus;
                mCompetencyStatusColor = competency.CompetencyStatusColor;
                mCompetencyTargetDate = competency.CompetencyTargetDate;
                mCompetencyID = competency.ID;
                mCompExists = true;
                mCompetencyActualDate = competency.CompetencyActualDate;
                
                // Nested so requirement data is copied only together with a competency; Merge
                // looks up a requirement only when the person holds the competency.
                if (requirement != null)
                {
                    mCompletedDate = requirement.CompletedDate;
                    mScheduledDate = requirement.ScheduledDate;
                    mIsRenewable = requirement.IsRenewable;
                    mRenewValue = requirement.RenewValue;
                    mRenewMeasure = requirement.RenewMeasure;
                    mTargetDate = requirement.TargetDate;
                    mIsActiveRevisionExpired = requirement.IsActiveRevisionExpired;
                    mReqExists = true;
                }
            }
        }
    }
}
