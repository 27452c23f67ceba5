using System.Linq;
using System.Threading;
using Bacchus.Tests;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Server;
using OblaVo.Observer;
using OblaVo.Bacchus.BusinessObjects.Occurrences.StandardEvents;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Tests
{
	public class StandardEventTemplateTests
	{
		static StandardEventTemplateTests()
		{
			var t = new Thread(() => new WeakMulticastDelegate());
			t.Start();
			t.Join();
		}

		public StandardEventTemplateTests()
		{
			ApplicationServer.DbType = "Sql";
			StandIn.Start();
			IdentityUtils.Setidentity(new TestIdentity());
			Session.Instance().SetOnline(true);
		}

		[Fact]
		public void CreatorOwnedTemplateRiskAssessment_AppliedToAnIncident_IsOwnedByTheCurrentUser()
		{
			StandardEventTemplateRiskAssessment template = StandardEventTemplateRiskAssessment.NewStandardEventTemplateRiskAssessment();
			template.Title = "Manual handling";
			template.CreatorIsOwner = true;
			OccurrenceIncident incident = OccurrenceIncident.NewOccurrenceIncidentWithoutOccAndTemplate();
			OccurrenceIncidentRiskAssessment assessment = incident.RiskAssessments.AddNewV6OccurrenceIncidentRiskAssessment();

			assessment.ApplyTemplateToRiskAssessment(template);

			Assert.Equal(7, assessment.OwnerPersonID);
		}
	}
}
