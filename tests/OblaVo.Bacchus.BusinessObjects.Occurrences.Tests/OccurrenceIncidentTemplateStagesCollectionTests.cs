using System.Data;
using System.Linq;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Templates;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Templates.Ownership;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Tests
{
	public class OccurrenceIncidentTemplateStagesCollectionTests : StandInTests
	{
		[Fact]
		public void StageInsertedWithoutPosition_GetsItsWorkflow()
		{
			OccurrenceIncidentTemplate template = OccurrenceIncidentTemplate.NewOccurrenceIncidentTemplate();

			OccurrenceIncidentTemplateStage stage = template.Stages.InsertOccurrenceIncidentTemplateStage(0);

			Assert.Equal(stage.ID, template.StageWorkflows.Single().RelatedItemID);
		}

		[Fact]
		public void ActionOwnersFetchedFromRows_HoldOneOwnerARow()
		{
			DataTable table = new DataTable();
			table.Columns.Add("ID", typeof(int));
			table.Columns.Add("OwnerPersonID", typeof(int));
			table.Columns.Add("ActionID", typeof(int));
			table.Columns.Add("Description", typeof(string));
			table.Rows.Add(1, 7, 30, "Isolate the area");
			table.Rows.Add(2, 8, 31, "Notify the supervisor");

			OccurrenceIncidentTemplateStageLocationActionOwnersCollection owners =
				OccurrenceIncidentTemplateStageLocationActionOwnersCollection.GetOccurrenceIncidentTemplateStageLocationActionOwnersCollection(new SafeDataReader(table.CreateDataReader()));

			Assert.Equal(new[] { "Isolate the area:7", "Notify the supervisor:8" }, owners.Select(o => o.Description + ":" + o.OwnerPersonID));
		}
	}
}
