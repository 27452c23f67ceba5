/*
 * Declares a class that cannot be instantiated from outside it.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public class WizardTemplateUtils
	{
		private WizardTemplateUtils()
		{
		}
	}
}
