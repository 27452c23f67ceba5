using OblaVo.CommonInterfaces;

namespace Garnoro.BusinessObjects.OccurrencesCommon
{
    /// <summary>
    /// Risk Assessment results from editing the risk assessment
    /// </summary>
    public sealed class RiskAssessmentResultArgs
    {
        /// <summary>
        /// Initializes a new instance of the RiskAssessmentResultArgs class.
        /// </summary>
        public RiskAssessmentResultArgs()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RiskAssessmentResultArgs class.
        /// </summary>
        /// <param name="riskAssessment"></param>
        /// <param name="modified"></param>
        public RiskAssessmentResultArgs(IRiskAssessmentCommon riskAssessment, bool modified)
        {
            // Modified comes from the caller; nothing here compares the assessment with its
            // earlier state.
            this.RiskAssessment = riskAssessment;
            this.Modified = modified;
        }

        /// <summary>
        /// Determines whether or not the risk assessment was modified
        /// </summary>
        public bool Modified { get; set; }

        /// <summary>
        /// The risk assessment
        /// </summary>
        public IRiskAssessmentCommon RiskAssessment { get; set; }
    }
}
