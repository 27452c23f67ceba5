/*
 * Marks a securable business object that exposes a workflow item list.
 */
namespace OblaVo.Bacchus.BusinessObjects.Core.Workflow
{
    public interface ISupportsWorkflowItemList : IBacchusGenericBusinessBase, Common.ISecurable
    {
        IWorkflowItemsList Workflow { get; }
    }
}
