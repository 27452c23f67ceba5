/*
 * Contract for a group list row: a read-only IsDynamic flag plus editable text fields.
 */
namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities
{
    public interface IGroupListItem
    {
        bool IsDynamic { get; }
        string Name { get; set; }
        string Description { get; set; }
        string ADGroup { get; set; }
    }
}
