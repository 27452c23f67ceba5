namespace Velnozo.SQL.Attributes
{
	/// <summary>
	/// The group a server function belongs to; Unknown marks a method without a CategoryAttribute.
	/// </summary>
	public enum FunctionCategory
	{
		Unknown,
		Aggregate,
		DateTime,
		Mathematical,
		Metadata,
		Miscellaneous,
		String,
		XML
	}
}
