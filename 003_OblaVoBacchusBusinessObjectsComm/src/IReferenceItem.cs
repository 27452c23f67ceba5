/*
 * Reference list item that may sit in a hierarchy through ParentID and HasChildren. ApplyValues
 * takes its values from another reference item.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public interface IReferenceItem
    {
        int      ID                      { get; }
        string   Name                    { get; }
        string   FullName                { get; }
        bool     IsHierarchical          { get; }
        int      ParentID                { get; }
        bool     HasChildren             { get; }
        string   FriendlyName            { get; }
        void     ApplyValues(IReferenceItem fromItem);
    }
}
