/*
 * Maps a table name from an ownership record to the fetcher that labels that record, passing the
 * record id unchanged. Several names share one fetcher type, and unknown names give null. Many
 * fetchers resolve parent ids in their constructors, so creating one can already query the current
 * user's database connection.
 */
using OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
    public class FriendNameFetcherFactory
    {
        /// <summary>
        /// Names are compared as exact, case-sensitive strings, and a null tableName falls through
        /// to the default branch. recordId is passed as the fetcher's only id argument, so it must
        /// be an id from the named table.
        /// </summary>
        public static IFriendlyNameFetcher CreateFetcher(string tableName, int recordId)
        {
            switch (tableName)
            {
                // The incident, stage and action entries return the CAPA fetchers; the stage and
                // action constructors look up their incident before returning.
                case "Incident":
                    return new CapaFriendlyNameFetcher(recordId);
                case "IncidentStage":
                    return new CapaStageFriendlyNameFetcher(recordId);
                case "IncidentStageAction":
                    return new CapaStageActionFriendlyNameFetcher(recordId);
                // Both wizard table names share one fetcher type and pass it the same record id.
                case "WizardTemplate":
                case "WizardFieldDefinition":
                    return new IncidentWizardFriendlyNameFetcher(recordId);
                case "IncidentTemplate":
                    return new IncidentTemplateFriendlyNameFetcher(recordId);
                case "IncidentTemplateStage":
                    return new IncidentTemplateStageOwnerFriendlyNameFetcher(recordId);
                case "IncidentTemplateAction":
                    return new IncidentTemplateStageActionOwnerFriendlyNameFetcher(recordId);
                // Uses the one-argument constructor, so no revision status clause is added to the
                // document query.
                case "Document":
                    return new DocumentFriendlyNameFetcher(recordId);
                // Change requests, revisions, copyholders and approval items all pass through the
                // revision fetcher's constructor, which looks up the document id and revision
                // status for the query.
                case "ChangeRequest":
                    return new DocumentChangeRequestFriendlyNameFetcher(recordId);
                case "Revision":
                    return new DocumentRevisionFriendlyNameFetcher(recordId);
                case "CopyHolder":
                    return new DocumentCopyholderFriendlyNameFetcher(recordId);
                // Approval items go through the approval cycle fetcher, so four id lookups run
                // before this constructor returns.
                case "ApprovalItem":
                    return new DocumentApprovalItemFriendlyNameFetcher(recordId);
                // All three names share AuditFriendlyNameFetcher, which filters Audit.ID by
                // recordId directly with no parent lookup.
                case "Audit":
                case "xAuditee":
                case "xAuditor":
                    return new AuditFriendlyNameFetcher(recordId);
                case "EquipmentItem":
                    return new AssetFriendlyNameFetcher(recordId);
                case "ActivityItem":
                    return new AssetActivityItemFriendlyNameFetcher(recordId);
                case "ActivityDefinition":
                    return new AssetActivityDefinitionFriendlyNameFetcher(recordId);
                case "OccurrenceIncident":
                    return new IncidentFriendlyNameFetcher(recordId);
                // These two entries create the same fetcher type and differ only in the boolean
                // passed with the id.
                case "OccurrenceIncidentStage":
                    return new IncidentStageFriendlyNameFetcher(recordId, false);
                case "xTeamMember":
                    return new IncidentStageFriendlyNameFetcher(recordId, true); // We assume to always belong to a particular stage
                case "OccurrenceIncidentAction":
                    return new IncidentStageActionFriendlyNameFetcher(recordId);
                case "Occurrence":
                    return new OccurrenceFriendlyNameFetcher(recordId);
                case "OccurrenceIncidentRiskAssessment":
                    return new IncidentRiskAssessmentFriendlyNameFetcher(recordId);
                case "OccurrenceIncidentTemplate":
                    return new OccurrenceIncidentTemplateFriendlyNameFetcher(recordId);
                case "OccurrenceIncidentTemplateStage":
                    return new OccurrenceIncidentTemplateStageOwnerFriendlyNameFetcher(recordId);
                case "OccurrenceIncidentTemplateAction":
                    return new OccurrenceIncidentTemplateStageActionOwnerFriendlyNameFetcher(recordId);
                case "OccurrenceIncidentTemplateRiskAssessment":
                    return new OccurrenceIncidentTemplateRiskAssessmentOwnerFriendlyNameFetcher(recordId);
                case "xOccurrenceIncidentTemplateTeamMember":
                    return new OccurrenceIncidentTemplateTeamMemberFriendlyNameFetcher(recordId);
                case "Person":
                    return new PersonFriendlyNameFetcher(recordId);
                case "PersonReview":
                    return new PersonReviewFriendlyNameFetcher(recordId);
                case "xPersonRelatedPerson":
                    return new PersonDirectReportsFriendlyNameFetcher(recordId);
                case "TrainingEventTemplate":
                case "xTrainingEventTemplateTrainer":
                    return new TrainingEventTemplateFriendlyNameFetcher(recordId);
                case "PersonTrainingEvent":
                    return new PersonTrainingEventFriendlyNameFetcher(recordId);
                case "TrainingEvent":
                    return new TrainingEventFriendlyNameFetcher(recordId);
                // Names are matched as they stand; yCustomer gives the customer fetcher, which
                // filters Customer.ID by the record id.
                case "ySupplier":
                    return new SupplierFriendlyNameFetcher(recordId);
                case "yCustomer":
                    return new CustomerFriendlyNameFetcher(recordId);
                case "xGroupPerson":
                    return new GroupFriendlyNameFetcher(recordId);
                case "xLocationOccurrenceIncidentTemplateStageOwner":
                    return new LocationBasedOccurrenceIncidentTemplateStageOwnerFriendlyNameFetcher(recordId);
                case "xLocationOccurrenceIncidentTemplateStageActionOwner":
                    return new LocationBasedOccurrenceIncidentTemplateStageActionOwnerFriendlyNameFetcher(recordId);
                case "xLocationOccurrenceIncidentTemplateRiskAssessmentOwner":
                    return new LocationBasedOccurrenceIncidentTemplateRiskAssessmentOwnerFriendlyNameFetcher(recordId);
                case "xLocationOccurrenceIncidentTemplateOwner":
                    return new LocationBasedOccurrenceIncidentTemplateOwnerFriendlyNameFetcher(recordId);
                case "AccountTemplate":
                    return new AccountTemplateFriendlyNameFetcher(recordId);
                case "RouteTarget":
                    return new RouteTargetFriendlyNameFetcher(recordId);
                // The following items are not added, because they contain no owner :
                // Asset load calibration record (AssetActivityCalibrationRecord)
                // Asset operation observation (AssetActivityOperationalObservation)
                // Asset service plan (AssetActivityServiceRequest)
                // Asset service record (AssetActivityServiceRecord)
                default:
                    // Any other name, including the asset record types listed above, gives null,
                    // and callers must check for it before reading identifiers.
                    return null;
            }
        }
    }
}
