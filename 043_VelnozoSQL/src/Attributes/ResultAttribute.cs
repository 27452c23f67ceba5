using System;
using OblaVo.Utilities;

namespace Velnozo.SQL.Attributes
{
	/// <summary>
	/// Marks a function factory method with the kind of data the function yields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class ResultAttribute : Attribute
	{
		public ResultAttribute(DataKind dataKind)
		{
			DataKind = dataKind;
		}

		public DataKind DataKind { get; private set; }
	}
}
