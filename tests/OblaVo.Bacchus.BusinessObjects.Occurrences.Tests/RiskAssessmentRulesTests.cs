using System.Linq;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Tests
{
	public class RiskAssessmentRulesTests : StandInTests
	{
		[Fact]
		public void MatrixChosen_WithoutValues_NeedsXYAndRisk()
		{
			OccurrenceIncident incident = OccurrenceIncident.NewOccurrenceIncidentWithoutOccAndTemplate();
			OccurrenceIncidentRiskAssessment assessment = incident.RiskAssessments.AddNewV6OccurrenceIncidentRiskAssessment();
			assessment.Title = "Forklift near walkway";
			// Choosing a matrix alone makes X, Y and risk values required; MatrixUsed itself is
			// not broken.
			assessment.MatrixUsed = "Default";

			Assert.False(assessment.CheckAllRules());
			Assert.Equal(new[] { "MatrixXValue", "MatrixYValue", "RiskValue" }, assessment.BrokenRulesCollection.Select(r => r.Property).OrderBy(p => p));
		}
	}
}
