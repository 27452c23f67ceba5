using System.Linq;
using System.Threading;
using Bacchus.Tests;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Server;
using OblaVo.Observer;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Templates;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Tests
{
	public class OccurrenceIncidentTemplateStagesCollectionTests
	{
		static OccurrenceIncidentTemplateStagesCollectionTests()
		{
			var t = new Thread(() => new WeakMulticastDelegate());
			t.Start();
			t.Join();
		}

		public OccurrenceIncidentTemplateStagesCollectionTests()
		{
			ApplicationServer.DbType = "Sql";
			StandIn.Start();
			IdentityUtils.Setidentity(new TestIdentity());
			Session.Instance().SetOnline(true);
		}

		[Fact]
		public void StageInsertedWithoutPosition_GetsItsWorkflow()
		{
			OccurrenceIncidentTemplate template = OccurrenceIncidentTemplate.NewOccurrenceIncidentTemplate();

			OccurrenceIncidentTemplateStage stage = template.Stages.InsertOccurrenceIncidentTemplateStage(0);

			Assert.Equal(stage.ID, template.StageWorkflows.Single().RelatedItemID);
		}
	}
}
