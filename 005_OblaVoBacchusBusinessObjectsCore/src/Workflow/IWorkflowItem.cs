/*
 * Describes one workflow entry linked to a related item by ID, with two settable orderings and
 * four moves, each paired with a property reporting whether that move is allowed.
 */
namespace OblaVo.Bacchus.BusinessObjects.Core.Workflow
{
    public interface IWorkflowItem
    {
        int ID { get; }
        int WorkflowOrder { get; set; }

        int SortOrder { get; set; }

        int RelatedItemID { get; }

        string DisplayValue { get; }

        bool CanMoveUp { get; }

        bool CanMoveDown { get; }

        bool CanMoveLeft { get; }

        bool CanMoveRight { get; }

        void MoveUp();

        void MoveDown();

        void MoveLeft();

        void MoveRight();

    }
}
