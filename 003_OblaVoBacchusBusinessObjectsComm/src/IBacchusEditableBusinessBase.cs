/*
 * Adds edit state to a business object: new and dirty flags, begin, apply and cancel edit, and a
 * typed Clone. It also brings in selection-visited and securable members.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public interface IBacchusEditableBusinessBase :
        IBacchusBusinessBase,
        OblaVo.CommonInterfaces.ISelectionVisited,
        ISecurable
    {
        bool IsNew { get; }
        bool IsDirty { get; }
        void BeginEdit();
        void ApplyEdit();
        void CancelEdit();
        IBacchusEditableBusinessBase Clone();
    }
}
