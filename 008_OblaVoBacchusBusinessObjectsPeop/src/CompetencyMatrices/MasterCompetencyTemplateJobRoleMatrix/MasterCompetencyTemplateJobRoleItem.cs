using System;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.MasterCompetencyTemplateJobRoleMatrix
{
    /// <summary>
    /// This read only business object represents a level against a competency title against a requirement title for both the
    /// master template and for a job role
    /// </summary>
    [Serializable]
    public class MasterCompetencyTemplateJobRoleItem : BacchusReadOnlyBase
    {
        #region properties
        
        public string JobRoleCompetencyTitle
        {
            get { return mJobRoleCompetencyTitle; }
        }
        private string mJobRoleCompetencyTitle = string.Empty;

        public string JobRoleCompetencyLevelName
        {
            get { return mJobRoleCompetencyLevelName; }
        }
        private string mJobRoleCompetencyLevelName = string.Empty;

        public string JobRoleCompetencyRequirementTitle
        {
            get { return mJobRoleCompetencyRequirementTitle; }
        }
        private string mJobRoleCompetencyRequirementTitle = string.Empty;

        public Int32 Status
        {
            get { return mStatus; }
        }
        private Int32 mStatus;
        
        public Int32 TrainingEventTemplateID
        {
            get { return mTrainingEventTemplateID; }
        }
        private Int32 mTrainingEventTemplateID;

        public bool HasTrainingEventTemplate
        {
            // Job role rows carry 0 rather than -1 when there is no template, so only a
            // positive ID counts.
            get { return mTrainingEventTemplateID > 0; }
        }

        #endregion

        #region factory methods

        /// <summary>
        /// Creates a new instance of a <see cref="MasterCompetencyTemplateJobRoleItem"/> from a <see cref="MasterCompetencyAgainstJobROleMatrixRequirementObject"/>.
        /// </summary>
        /// <returns>A new instance of a <see cref="MasterCompetencyTemplateJobRoleItem"/>.</returns>
        public static object CreateROJobRoleCompItem(MasterCompetencyAgainstJobROleMatrixRequirementObject req)
        {
            MasterCompetencyTemplateJobRoleItem roJobRoleComp = new MasterCompetencyTemplateJobRoleItem();

            roJobRoleComp.PopulateFields(req);

            return roJobRoleComp;
        }

        #endregion
        
        #region private methods

        /// <summary>
        /// Populates all fields from a <paramref name="req"/>.
        /// </summary>
        /// <param name="req">The requirement object from which to retrieve the properties.</param>
        private void PopulateFields(MasterCompetencyAgainstJobROleMatrixRequirementObject req)
        {
            mJobRoleCompetencyTitle = req.CompetencyTitle;
            mJobRoleCompetencyLevelName = req.LevelName;
            mJobRoleCompetencyRequirementTitle = req.RequirementTitle;
            
            mTrainingEventTemplateID = req.TrainingEventTemplateID;
            // Holds the numeric MasterJobRoleCompReqStatus value: 0 job role only, 1 template
            // only, 2 both.
            mStatus = (int)req.Exists;
        }

        #endregion
    }
}
