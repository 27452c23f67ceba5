using System;

namespace Velnozo.SQL.Attributes
{
	/// <summary>
	/// Marks a function factory method with its category.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class CategoryAttribute : Attribute
	{
		public CategoryAttribute(FunctionCategory category)
		{
			Category = category;
		}

		public FunctionCategory Category { get; private set; }
	}
}
