using System.Collections;

namespace OblaVo.CommonInterfaces
{
	/// <summary>
	/// A lookup list that names the columns a search over it shows.
	/// </summary>
	public interface ISearchableLookup
	{
		ArrayList DisplayableColumns { get; }
	}

	/// <summary>
	/// A lookup list that names the item properties used to show, identify and nest its items.
	/// </summary>
	public interface ISearchableLookupList
	{
		string DisplayMember { get; }

		string ValueMember { get; }

		string ParentMember { get; }

		string SearchDisplayMember { get; }

		bool IsHierarchical { get; }
	}
}
