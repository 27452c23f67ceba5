/*
 * Declares moves of a given workflow item up, down, left or right within a list, each paired with
 * a check that takes the same item and reports whether that move is allowed.
 */
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Core.Assignment;


namespace OblaVo.Bacchus.BusinessObjects.Core.Workflow
{
    public interface IWorkflowItemsList
    {
        void MoveUp(IWorkflowItem workflow);

        void MoveDown(IWorkflowItem workflow);

        void MoveRight(IWorkflowItem workflow);

        void MoveLeft(IWorkflowItem workflow);

        bool CanMoveUp(IWorkflowItem workflow);

        bool CanMoveDown(IWorkflowItem workflow);

        bool CanMoveRight(IWorkflowItem workflow);

        bool CanMoveLeft(IWorkflowItem workflow);

    }
}
