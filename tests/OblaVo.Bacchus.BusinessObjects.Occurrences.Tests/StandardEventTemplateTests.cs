using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Occurrences.StandardEvents;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Tests
{
	public class StandardEventTemplateTests : StandInTests
	{
		[Fact]
		public void CreatorOwnedTemplateRiskAssessment_AppliedToAnIncident_IsOwnedByTheCurrentUser()
		{
			StandardEventTemplateRiskAssessment template = StandardEventTemplateRiskAssessment.NewStandardEventTemplateRiskAssessment();
			template.Title = "Manual handling";
			template.CreatorIsOwner = true;
			OccurrenceIncident incident = OccurrenceIncident.NewOccurrenceIncidentWithoutOccAndTemplate();
			OccurrenceIncidentRiskAssessment assessment = incident.RiskAssessments.AddNewV6OccurrenceIncidentRiskAssessment();

			// With CreatorIsOwner set, the owner becomes the current identity's user, 7, when the
			// template is applied.
			assessment.ApplyTemplateToRiskAssessment(template);

			Assert.Equal(7, assessment.OwnerPersonID);
		}
	}
}
