/*
 * Extends a matrix cell with the owning person's ID and a flag for whether the requirement sits
 * under this competency. It also adds a settable RankScore, which CalculateRankingScores first
 * fills with a score and then with the rank.
 */
namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.TemplateJobRoleMatrices
{
    using System;
    using OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.PersonCompetencyRequirementMatrices;
    using OblaVo.Bacchus.BusinessObjects.TrainingCommon;

    [Serializable()]
    public class MasterItemBase : MatrixItemBase
    {
        protected bool mReqUnderThisCompetency;
        protected int mRankScore;
        protected int mPersonID;

        #region Properties
        public bool ReqUnderThisCompetency
        {
            get { return mReqUnderThisCompetency; }
        }
        public int PersonID
        {
            get { return mPersonID; }
        }
        public int RankScore
        {
            get { return mRankScore; }
            set { mRankScore = value; }
        }
        #endregion
    }
}
