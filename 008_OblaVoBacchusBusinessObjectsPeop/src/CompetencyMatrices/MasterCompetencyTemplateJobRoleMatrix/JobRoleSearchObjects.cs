using System.Data.SqlClient;

namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.MasterCompetencyTemplateJobRoleMatrix
{
    /// <summary>
    /// Lightweight object used as temporary storage while performing a competency against job role search
    /// </summary>
    public class JobRoleCompetencyObject : BaseObj
    {
        #region properties

        public string CompetencyTitle { get; set; }

        public int LevelID { get; set; }

        #endregion
    }

    /// <summary>
    /// Lightweight object used as temporary storage while performing a master competency job role search for requirements.
    /// </summary>
    public class MasterCompetencyAgainstJobROleMatrixRequirementObject : BaseObj
    {
        #region fields

        /// <summary>
        /// This is a public field, not a property, and Merge sets it before the item is built from
        /// this object.
        /// </summary>
        public MasterJobRoleCompReqStatus Exists;

        #endregion

        #region properties

        public string CompetencyTitle { get; set; }

        public string RequirementTitle { get; set; }

        public string LevelName { get; set; }

        public int LevelID { get; set; }

        /// <summary>
        /// Left at 0 unless the row came from a template query.
        /// </summary>
        public int TrainingEventTemplateID { get; set; }

        #endregion
    }
}
