using Velnozo.SQL.Metadata;

namespace Velnozo.SQL.Bacchus
{
	/// <summary>
	/// The schema model of the Bacchus database.
	/// </summary>
	public class BacchusMetadata : MetadataBase
	{
	}
}
