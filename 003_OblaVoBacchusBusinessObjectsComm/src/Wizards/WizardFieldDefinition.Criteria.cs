/*
 * Supplies the criteria hooks, and both do nothing: ReFetch is empty and NewCriteria returns null.
 */
using CSLA;
namespace OblaVo.Bacchus.BusinessObjects.Common.Wizards
{
    public partial class WizardFieldDefinition
    {
        protected override void ReFetch()
        {
        }

        protected override CriteriaBase NewCriteria()
        {
            return null;
        }
    }
}
