/*
 * Lets a caller name, by string, template fields to exclude.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IExcludeTemplateFields
	{
		void ExcludeFields( string[] fieldNames );
	}
}
