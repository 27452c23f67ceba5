using System;
using OblaVo.Metadata;
using OblaVo.Utilities;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Utility class used to interact with the BacchusMetadata read-only business object.
	/// </summary>
	public class BacchusMetadata
	{
		/// <summary>
		/// Holds only a static method, so instances are not allowed.
		/// </summary>
		private BacchusMetadata() {}

		/// <summary>
		/// Fetches the metadata from the database and loads it into memory on the client using the MetadataStore singleton component.
		/// </summary>
		[Obsolete("IN SERVER-SIDE CASES. Calls to this Method can be removed where the only requirement is as a precall to SqlBuilder.BuildSql - this is now handled in the remote instance.")]
		public static void FetchMetadata()
		{
			ROMetadata mdData = ROMetadata.GetROMetadata();
			// When the fetch returns null, the metadata already in the store is kept.
			if (mdData != null)
			{
				MetadataStore.Instance.Metadata =mdData.Metadata;
			}
		}
	}
}
