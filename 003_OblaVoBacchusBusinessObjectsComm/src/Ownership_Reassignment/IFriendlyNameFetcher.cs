/*
 * Defines identifier kinds None, Root and Leaf as 1, 2 and 4, and a fetcher that exposes root and
 * leaf identifier strings.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
	public enum IdentifierType
	{
		None = 1,
		Root = 2,
		Leaf = 4
	}

	public interface IFriendlyNameFetcher
	{
		string RootIdentifier { get; }
		string LeafIdentifier { get; }

	}
}
