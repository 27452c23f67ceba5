using System;
using OblaVo.CommonInterfaces;

namespace Garnoro.BusinessObjects.OccurrencesCommon
{
    /// <summary>
    /// Event arguments containing the risk assessment and associated module
    /// </summary>
    [Serializable]
    public sealed class RiskAssessmentEditArgs
    {
        /// <summary>
        /// Initializes a new instance of the RiskAssessmentEditArgs class.
        /// </summary>
        public RiskAssessmentEditArgs()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RiskAssessmentEditArgs class.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="riskAssessment"></param>

        public RiskAssessmentEditArgs(PublishedModule source, IRiskAssessmentCommon riskAssessment)
        {
            // DisableComment, DisableOwner, DisablePerformedDate, DisablePerformedBy and ReadOnly
            // start false, so every field can be edited unless a caller sets one.
            this.SourceModule = source;
            this.RiskAssessment = riskAssessment;
        }

        /// <summary>
        /// The source module for the risk assessment
        /// </summary>
        public PublishedModule SourceModule { get; set; }

        /// <summary>
        /// The actual risk assessment
        /// </summary>
        public IRiskAssessmentCommon RiskAssessment { get; set; }

        /// <summary>
        /// Determines whether or not to disable the comment textbox
        /// </summary>
        public bool DisableComment { get; set; }

        /// <summary>
        /// Determines whether or not to disable the owner textbox
        /// </summary>
        public bool DisableOwner { get; set; }

        /// <summary>
        /// Determines whether or not to disable the performed date textbox
        /// </summary>
        public bool DisablePerformedDate { get; set; }

        /// <summary>
        /// Determines whether or not to disable the performed by textbox
        /// </summary>
        public bool DisablePerformedBy { get; set; }

        /// <summary>
        /// Kept separate from the per-field Disable flags; setting it changes none of them.
        /// </summary>
        public bool ReadOnly { get; set; }
    }
}
