/*
 * Workflow item that can move up, down, left or right, with a Can check for each move. It also
 * gives a display name, an ID, and workflow, sort and workflow-sort order values.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IWorkflow
	{
		string DisplayName			{ get; }
		int WorkflowOrder               	{ get; set; }
		int SortOrder				{ get; set; }
		void MoveUp();
		void MoveDown();
		void MoveLeft();
		void MoveRight();
		bool CanMoveUp                  	{ get; }
		bool CanMoveDown                	{ get; }
		bool CanMoveLeft                	{ get; }
		bool CanMoveRight               	{ get; }
		int WorkflowSortOrder           	{ get; }
		int ID                          	{ get; }		 
	}
}
