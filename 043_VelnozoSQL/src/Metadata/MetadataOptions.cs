using System;

namespace Velnozo.SQL.Metadata
{
	/// <summary>
	/// With no zero member, 0 means no options; 3 means both options.
	/// </summary>
	[Flags]
	public enum MetadataOptions
	{
		OmitOccurrenceModule = 1,
		IncludeDynamicColumns = 2
	}
}
