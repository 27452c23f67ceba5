using System;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Core.Workflow;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Core.Tests
{
	/// <summary>A stage's place in a workflow, as the incident stage workflows are written.</summary>
	[Serializable]
	public class StageWorkflow : WorkflowItemBase<StageWorkflow>
	{
		private int mStageID;

		/// <summary>
		/// Marked as a child, so it is saved through its list; each workflow takes a fresh ID when
		/// built.
		/// </summary>
		private StageWorkflow() { MarkAsChild(); SetID(NewID); }

		internal static StageWorkflow NewStageWorkflow(int stageID)
		{
			StageWorkflow workflow = new StageWorkflow();
			workflow.mStageID = stageID;
			return workflow;
		}

		public override int RelatedItemID { get { return mStageID; } }
		public override string DisplayValue { get { return mStageID + "@" + WorkflowOrder + "." + SortOrder; } }

		protected override void ReFetch() { }
	}

	[Serializable]
	public class StageWorkflows : WorkflowItemsListBase<StageWorkflows, StageWorkflow>
	{
		private StageWorkflows() { }
		internal static StageWorkflows NewStageWorkflows() { return new StageWorkflows(); }

		internal void AddStage(int stageID)
		{
			StageWorkflow workflow = StageWorkflow.NewStageWorkflow(stageID);
			// AssignWorkflow runs before Add. ThreeStagesInOneStep expects each added stage to
			// land in step 1 with the next sort order.
			AssignWorkflow(workflow);
			Add(workflow);
		}

		internal void InsertStage(int stageID, int insertStageID)
		{
			InsertWorkflowItem(StageWorkflow.NewStageWorkflow(stageID), insertStageID);
		}

		/// <summary>
		/// Sorted by WorkflowSortOrder, not list position, so an inserted row shows where its
		/// ordering puts it.
		/// </summary>
		internal string Layout { get { return string.Join(" ", this.OrderBy(w => w.WorkflowSortOrder).Select(w => w.DisplayValue)); } }
	}

	public class WorkflowItemsListBaseTests : StandInTests
	{
		private static StageWorkflows ThreeStagesInOneStep()
		{
			StageWorkflows workflows = StageWorkflows.NewStageWorkflows();
			workflows.AddStage(10);
			workflows.AddStage(20);
			workflows.AddStage(30);
			return workflows;
		}

		[Fact]
		public void InsertStage_BeforeAStageWithRowsBelow_ShiftsEveryLaterRowDown()
		{
			StageWorkflows workflows = ThreeStagesInOneStep();

			// Stage 40 takes 20's place at 1.2, which pushes 20 and 30 to 1.3 and 1.4.
			workflows.InsertStage(40, 20);

			Assert.Equal("10@1.1 40@1.2 20@1.3 30@1.4", workflows.Layout);
		}

		[Fact]
		public void InsertStage_BeforeAStageNotInTheList_IsAddedAtTheEnd()
		{
			StageWorkflows workflows = ThreeStagesInOneStep();

			// Stage 99 is absent, so 40 goes after the last row as 1.4.
			workflows.InsertStage(40, 99);

			Assert.Equal("10@1.1 20@1.2 30@1.3 40@1.4", workflows.Layout);
		}
	}
}
