/*
 * List-level security: whether all items can be viewed, and rewriting a fetch condition for a user
 * ID.
 */
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public interface ISecurableList
    {
        bool CanViewAll();
        Condition ReplaceConditionViewDynamicRoles(Condition fetchCondition, int userID);
    }
}
