/*
 * Declares the three customer reference states: NoRefs, HasRefs and HasRefsAndActions.
 */
namespace OblaVo.Bacchus.BusinessObjects.Customers
{
    public enum CustomerRefStatus { NoRefs, HasRefs, HasRefsAndActions }
}
