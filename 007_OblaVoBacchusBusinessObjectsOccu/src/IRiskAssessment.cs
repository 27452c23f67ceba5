namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// A risk assessment scored on a matrix (incident, template and standard event assessments), as
    /// modules hand it on (IRiskAssessmentCommon); RiskAssessmentRules reads its four matrix values.
    /// </summary>
    public interface IRiskAssessment : OblaVo.CommonInterfaces.IRiskAssessmentCommon
    {
        string MatrixUsed { get; }

        string MatrixXValue { get; }

        string MatrixYValue { get; }

        string RiskValue { get; }
    }
}
