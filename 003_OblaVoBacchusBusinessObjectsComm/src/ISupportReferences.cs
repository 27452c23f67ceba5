/*
 * Reports only whether an object has references.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface ISupportReferences
	{
		bool HasReferences { get; }
	}
}
