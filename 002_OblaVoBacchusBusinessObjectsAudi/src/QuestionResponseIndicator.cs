namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    /// <summary>
    /// Represents the indicator icon information for a question response
    /// </summary>
    public enum QuestionResponseIndicator
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// Observation
        /// </summary>
        Observation = 1,

        /// <summary>
        /// Incident
        /// </summary>
        Incident = 2,

        /// <summary>
        /// Opportunity for improvement
        /// </summary>
        Initiative = 3
    }
}
