using System.Linq;
using System.Threading;
using Bacchus.Tests;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Server;
using OblaVo.Observer;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Tests
{
	public class RiskAssessmentRulesTests
	{
		static RiskAssessmentRulesTests()
		{
			var t = new Thread(() => new WeakMulticastDelegate());
			t.Start();
			t.Join();
		}

		public RiskAssessmentRulesTests()
		{
			ApplicationServer.DbType = "Sql";
			StandIn.Start();
			IdentityUtils.Setidentity(new TestIdentity());
			Session.Instance().SetOnline(true);
		}

		[Fact]
		public void MatrixChosen_WithoutValues_NeedsXYAndRisk()
		{
			OccurrenceIncident incident = OccurrenceIncident.NewOccurrenceIncidentWithoutOccAndTemplate();
			OccurrenceIncidentRiskAssessment assessment = incident.RiskAssessments.AddNewV6OccurrenceIncidentRiskAssessment();
			assessment.Title = "Forklift near walkway";
			assessment.MatrixUsed = "Default";

			Assert.False(assessment.CheckAllRules());
			Assert.Equal(new[] { "MatrixXValue", "MatrixYValue", "RiskValue" }, assessment.BrokenRulesCollection.Select(r => r.Property).OrderBy(p => p));
		}
	}
}
