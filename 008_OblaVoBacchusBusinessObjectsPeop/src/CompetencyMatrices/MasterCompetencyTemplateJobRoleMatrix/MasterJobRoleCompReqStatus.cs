namespace OblaVo.Bacchus.BusinessObjects.People.CompetencyMatrices.MasterCompetencyTemplateJobRoleMatrix
{
    /// <summary>
    /// Indicates which, if any, requirement list(s) contain the given requirement.
    /// Master job roles and master training event templates.
    /// </summary>
    public enum MasterJobRoleCompReqStatus
    {
        /// <summary>
        /// The values are copied into MasterCompetencyTemplateJobRoleItem.Status as integers, so
        /// renumbering them changes what that property reports.
        /// </summary>
        ExistsInJobRoleOnly = 0,
        ExistsInTemplateOnly = 1,
        ExistsInBoth = 2
    }
}
