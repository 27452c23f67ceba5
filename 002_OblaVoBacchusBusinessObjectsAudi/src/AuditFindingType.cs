namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Holds the possible finding types for an audit finding
	/// </summary>
	public enum AuditFindingType
	{
        /// <summary>
        /// Observation
        /// </summary>
        Observation = 0,
        /// <summary>
        /// Incident
        /// </summary>
        Incident = 1,
        /// <summary>
        /// Opportunity for improvement
        /// </summary>
        Initiative = 2,
        /// <summary>
        /// Occurrence represented as Incident 
        /// </summary>
        OccurrenceIncident = 3
	}
}
