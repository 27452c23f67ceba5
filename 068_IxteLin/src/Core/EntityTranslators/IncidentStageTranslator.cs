/*
 * Converts an incident stage into its contract form. It loads the stage's child collections,
 * copies its scalar fields, and translates each action, attachment, team member and finding into
 * arrays with the matching translator. Finding translation reaches back up through the stage to
 * the parent incident for risk assessments and classifications.
 */
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    public class IncidentStageTranslator
    {
        public static IncidentStage ObjectToContract(OccurrenceIncidentStage from)
        {
            // These Load calls must run before the loops below, which read Actions, Attachments,
            // Findings and TeamMembers. A loaded but empty collection still gives an empty array
            // on the result, not null.
            from.LoadActions();
            from.LoadAttachments();
            from.LoadFindings();
            from.LoadTeamMembers(); 

            // TargetDate and ClosedDate come from the stage's DateTime-suffixed properties. The
            // owner and the person who closed the stage are exposed by name only.
            var to = new IncidentStage()
                         {
                             ClosedByPersonName = from.ClosedByPersonName,
                             CanStartDateTime = from.CanStartDateTime,
                             Description = from.Description,
                             OwnerPersonName = from.OwnerPersonName,
                             StageTypeName = from.StageTypeName,
                             TargetDate = from.TargetDateTime,
                             ClosedDate = from.ClosedDateTime
                         };

            var contractActions = new List<IncidentStageAction>();

            foreach (var action in from.Actions)
            {
                contractActions.Add(IncidentStageActionTranslator.ObjectToContract(action));
            }

            to.Actions = contractActions.ToArray();

            var contractAttachments = new List<IxteLin.Contracts.Data.Attachment>();

            foreach (var attachment in from.Attachments)
            {
                contractAttachments.Add(AttachmentTranslator.ObjectToContract(attachment));
            }

            to.Attachments = contractAttachments.ToArray();

            // Team members are translated and assigned to the result.
            var contractTeamMembers = new List<IxteLin.Contracts.Data.TeamMember>();

            foreach (var teamMember in from.TeamMembers)
            {
                contractTeamMembers.Add(TeamMemberTranslator.ObjectToConract(teamMember));
            }

            to.TeamMembers = contractTeamMembers.ToArray();

            var contractFindings = new List<IncidentStageFinding>();

            foreach (var finding in from.Findings)
            {
                contractFindings.Add(IncidentStageFindingTranslator.ObjectToContract(finding));
            }

            to.Findings = contractFindings.ToArray();

            return to;
        }
    }
}
