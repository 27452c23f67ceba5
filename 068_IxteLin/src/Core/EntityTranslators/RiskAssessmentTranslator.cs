/*
 * Copies an occurrence risk assessment into its contract field by field, with no calculation.
 */
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;
using IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    public class RiskAssessmentTranslator
    {
        public static RiskAssessment ObjectToContract(OccurrenceIncidentRiskAssessment from)
        {
            // Some fields are renamed on the way: MatrixUsed becomes MatrixName and
            // DefaultActionName becomes SuggestedAction.
            return new RiskAssessment
            {
                ID = from.ID,
                Title = from.Title,
                MatrixName = from.MatrixUsed,
                MatrixXAxisTitle = from.MatrixXAxisTitle,
                MatrixXValue = from.MatrixXValue,
                MatrixYAxisTitle = from.MatrixYAxisTitle,
                MatrixYValue = from.MatrixYValue,
                RiskValue = from.RiskValue,
                SuggestedAction = from.DefaultActionName,
                Comment = from.Comment
            };
        }

    }
}
