/*
 * Converts a stored incident finding into its contract form, copying number, description and
 * display value and mapping its finding type. Risk assessments and classifications are kept on the
 * parent incident. The method climbs from the finding's collection to its stage, then to that
 * incident, and keeps only the entries whose FindingID equals this finding's ID.
 */
using System;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    public class IncidentStageFindingTranslator
    {
        public static IncidentStageFinding ObjectToContract(OccurrenceIncidentFinding from)
        {
            var to = new IncidentStageFinding()
            {
                Number = from.FindingNumber,
                Description = from.Description,
                DisplayValue = from.DisplayValue
            };

            // Only NonConformance and Observation are handled; any other type throws
            // ArgumentOutOfRangeException. A non-conformance finding must be an
            // OccurrenceIncidentNonConformance for the cast that reads NonConformanceID to
            // succeed.
            switch (from.FindingType)
            {
                case OblaVo.Bacchus.BusinessObjects.Occurrences.FindingType.NonConformance:

                    to.FindingType = Contracts.Data.FindingType.NonConformance;
                    to.RelatedNonConformanceID = ((OccurrenceIncidentNonConformance) from).NonConformanceID;
                    break;
                case OblaVo.Bacchus.BusinessObjects.Occurrences.FindingType.Observation:

                    to.FindingType = Contracts.Data.FindingType.Observation;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            var incident = ((OccurrenceIncidentStage) from.ParentCollection.Parent).GetParentIncident();

            to.RiskAssessments = incident.RiskAssessments.Where(assessment => assessment.FindingID == from.ID).Select(assessment => RiskAssessmentTranslator.ObjectToContract(assessment)).ToArray();

            to.Classifications = incident.Classifications.Where(classification => classification.FindingID == from.ID).Select(classification => ClassificationTranslator.ObjectToContract(classification)).ToArray();

            return to;
        }
    }
}
