namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices
{
    /// <summary>
    /// Contains values indicating whether a requirement for a competency
    /// that a person gained is expired or not.
    /// </summary>
    public enum RequirementStatus
    {
        /// <summary>
        /// Numbering starts at 1, so a default of 0 matches no named status.
        /// </summary>
        NotAssigned = 1,
        Completed,
        Incomplete,
        Expired
    }

    /// <summary>
    /// Specifies the different kinds of warnings used in the person
    /// competency matrices.
    /// </summary>
    public enum RequirementWarning
    {
        /// <summary>
        /// NotAssigned equals 1 here too, but the following members are numbered separately from
        /// RequirementStatus.
        /// </summary>
        None = 0,
        NotAssigned = 1,
        NoTargetDate,
        NoScheduledDate,
        ScheduledOverdue,
        TargetOverdue,
        DueToExpire
    }
}
