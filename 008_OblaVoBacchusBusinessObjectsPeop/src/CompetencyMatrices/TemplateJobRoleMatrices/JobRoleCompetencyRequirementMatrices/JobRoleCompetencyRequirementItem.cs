/*
 * One row of the job-role matrix. A static factory creates an item and fills it from a person, a
 * job-role template and, if one exists, the person's requirement row. Person and template values
 * are always copied. Requirement dates, renewal settings and flags are copied only when a
 * requirement row exists.
 */
using System;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.PersonCompetencyRequirementMatrices;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.JobRoleCompetencyRequirementMatrices
{
    [Serializable]
    public class JobRoleCompetencyRequirementItem : MasterItemBase
    {
        #region Properties

        private string mJobRoleTitle;
        private int mJobRoleRequirementID;
        public int JobRoleRequirementId
        {
            get { return mJobRoleRequirementID; }
        }

        public string JobRoleTitle
        {
            get { return mJobRoleTitle; }
        }
        #endregion

        #region Factory Method

        /// <summary>
        /// Returns object because the result goes straight into the collection's List.
        /// </summary>
        public static object CreateJobRoleRequirementItem(PersonObj person, MasterJobRoleRequirementObj template,
            JobRolePersonRequirementObj requirement, bool reqUnderThisCompetency)
        {
            JobRoleCompetencyRequirementItem item = new JobRoleCompetencyRequirementItem();
            item.PopulateFields(person, template, requirement, reqUnderThisCompetency);
            return item;
        }

        private void PopulateFields(PersonObj person, MasterJobRoleRequirementObj template,
            JobRolePersonRequirementObj requirement, bool reqUnderThisCompetency)
        {
            mRequirementTitle = "N/A";

            mPersonName = person.Name;
            mPersonID = person.ID;
            mDepartmentName = person.DepartmentName;
            mJobTitle = person.JobTitle;

            mJobRoleTitle = template.JobRoleTitle;
            mRequirementTitle = template.RequirementTitle;
            mJobRoleRequirementID = template.JobRoleRequirementID;
            mCompetencyTitle = template.CompetencyTitle;
            mLevelName = template.LevelName;

            // With no requirement row, the date, renewal and flag fields keep their defaults and
            // mReqExists is not set.
            if (requirement != null)
            {
                mCompletedDate = requirement.CompletedDate;
                mScheduledDate = requirement.ScheduledDate;
                mTargetDate = requirement.TargetDate;
                mIsRenewable = requirement.IsRenewable;
                mRenewValue = requirement.RenewValue;
                mRenewMeasure = requirement.RenewMeasure;
                mReqExists = true;
                // This can be false while mReqExists is true: the person then has a row with this
                // requirement title, but for another competency or level.
                mReqUnderThisCompetency = reqUnderThisCompetency;
                mIsActiveRevisionExpired = requirement.IsActiveRevisionExpired;
            }
        }
        #endregion
    }
}
