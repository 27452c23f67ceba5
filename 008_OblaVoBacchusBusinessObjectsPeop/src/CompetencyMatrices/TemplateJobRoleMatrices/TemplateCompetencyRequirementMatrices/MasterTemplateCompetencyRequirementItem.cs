/*
 * Builds one master template matrix cell from a person row, a template level row and, when there
 * is one, the matching person requirement row. The factory creates the item and PopulateFields
 * copies the fields in; status and warnings then come from MatrixItemBase. Without a requirement,
 * the cell keeps empty dates and mReqExists stays false, so it reports NotAssigned.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.TrainingCommon;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices.TemplateCompetencyRequirementMatrices
{
    [Serializable()]
    public class MasterTemplateCompetencyRequirementItem : TemplateJobRoleMatrices.MasterItemBase
    {
        protected int mCompetencyTemplateRequirementID;

        #region Properties
        public int CompetencyTemplateRequirementID
        {
            get { return mCompetencyTemplateRequirementID; }
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Returns the new item typed as object; requirement may be null when the person has no
        /// matching requirement.
        /// </summary>
        public static object CreateTemplateCompetencyRequirementItem(PersonCompetencyRequirementMatrices.PersonObj person, PersonCompetencyTemplateLevelObj template,
            MasterCompetencyTemplatePersonRequirementObj requirement, bool reqUnderThisCompetency)
        {
            var PRQItem = new MasterTemplateCompetencyRequirementItem();
            PRQItem.PopulateFields(person, template, requirement, reqUnderThisCompetency);
            return PRQItem;
        }
        #endregion

        private void PopulateFields(PersonCompetencyRequirementMatrices.PersonObj person, PersonCompetencyTemplateLevelObj template,
            MasterCompetencyTemplatePersonRequirementObj requirement, bool reqUnderThisCompetency)
        {
            mRequirementTitle = "N/A";

            mPersonName = person.Name;
            mPersonID = person.ID;
            mDepartmentName = person.DepartmentName;
            mJobTitle = person.JobTitle;

            // The cell title comes from the template, not from the requirement.
            mRequirementTitle = template.Title;
            mCompetencyTemplateRequirementID = template.CompetencyTemplateRequirementID;

            mCompetencyTitle = template.CompetencyTitle;
            mLevelName = template.LevelName;

            // Only this branch sets mReqExists and mReqUnderThisCompetency. The competency target
            // and actual dates are not copied here, so they stay empty.
            if (requirement != null)
            {
                mCompletedDate = requirement.CompletedDate;
                mScheduledDate = requirement.ScheduledDate;
                mTargetDate = requirement.TargetDate;
                mIsRenewable = requirement.IsRenewable;
                mRenewValue = requirement.RenewValue;
                mRenewMeasure = requirement.RenewMeasure;
                mReqExists = true;
                mReqUnderThisCompetency = reqUnderThisCompetency;
                mIsActiveRevisionExpired = requirement.IsActiveRevisionExpired;
            }
        }
    }
}
