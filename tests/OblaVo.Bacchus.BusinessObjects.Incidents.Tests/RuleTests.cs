using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Incidents.MandatoryFields;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Incidents.Tests
{
	public class RuleTests
	{
		[Fact]
		public void ClosureMandatoryFields_NameIncidentProperties_AndNeedAPositiveValue()
		{
			var incident = JobTests.CreatedIncident();
			var definitions = IncidentClosureMandatoryFieldDefinitions.GetIncidentClosureMandatoryFieldDefinitions();
			Assert.Equal(13, definitions.Count);
			// A new incident meets none of the 13 closure definitions, so each must fail; the
			// property name labels whichever one passes unexpectedly.
			Assert.All(definitions, f => Assert.False(f.IsValidForIncident(incident), f.PropertyName));

			var severity = definitions.Single(f => f.ID == IncidentClosureMandatoryFieldDefinitions.SeverityFieldID);
			Assert.Equal("SeverityID", severity.PropertyName);
			Assert.Equal("CAPAClosureMandatoryFieldSeverityID", severity.Identifier);
			Assert.Equal("A {Incident.SeverityID} is required to close the Record", severity.DescriptionText);
			// Any severity set, here 4, is enough to pass the rule.
			incident.SeverityID = 4;
			Assert.True(severity.IsValidForIncident(incident));
		}
	}
}
