using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Templates;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Tests
{
	public class OccurrenceIncidentTemplateStagesCollectionTests : StandInTests
	{
		[Fact]
		public void StageInsertedWithoutPosition_GetsItsWorkflow()
		{
			OccurrenceIncidentTemplate template = OccurrenceIncidentTemplate.NewOccurrenceIncidentTemplate();

			// Inserting at position 0 still adds a workflow item linked to the new stage by its
			// ID.
			OccurrenceIncidentTemplateStage stage = template.Stages.InsertOccurrenceIncidentTemplateStage(0);

			Assert.Equal(stage.ID, template.StageWorkflows.Single().RelatedItemID);
		}
	}
}
