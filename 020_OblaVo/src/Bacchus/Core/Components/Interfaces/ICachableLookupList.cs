namespace OblaVo.Bacchus.Core.Components.Interfaces
{
	/// <summary>
	/// Provides a way to determine how to apply a new cachable list over an existing cachable list
	/// based upon the type of cachable list.
	/// </summary>
	public interface ICachableLookupList
	{
		/// <summary>
		/// Replaces the list.
		/// </summary>
		/// <param name="newList">The new list.</param>
		void ReplaceList(ICachableLookupList newList);

		/// <summary>
		/// Merges the list.
		/// </summary>
		/// <param name="newList">The new list.</param>
		void MergeList(ICachableLookupList newList);
	}
}
