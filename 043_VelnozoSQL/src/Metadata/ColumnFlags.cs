using System;

namespace Velnozo.SQL.Metadata
{
	/// <summary>
	/// The values combine; for example, 6 is IsConfidential plus IsMatchingField.
	/// </summary>
	[Flags]
	public enum ColumnFlags
	{
		None = 0,
		Archived = 1,
		IsConfidential = 2,
		IsMatchingField = 4,
		IsMultiSelect = 8,
		IsSummaryField = 16,
		OfficeUseOnly = 32
	}
}
