using System;

namespace Velnozo.SQL.Elements.Terms
{
	/// <summary>
	/// The values combine: 3 means both parameter names and parameter types.
	/// </summary>
	[Flags]
	public enum SigFlags
	{
		ParamNames = 1,
		ParamTypes = 2
	}
}
