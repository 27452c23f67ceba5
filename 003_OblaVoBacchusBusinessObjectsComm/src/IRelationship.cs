/*
 * Read-only link between a source ID and a target ID, with a description.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IRelationship
	{
		 string  Description  { get; }
		 int     TargetID     { get; }
		 int     SourceID     { get; }
	}
}
