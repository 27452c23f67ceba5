namespace OblaVo.Bacchus.Core.Components
{
	#region ListDataType

	/// <summary>
	/// Defines the types of data present in an object.
	/// </summary>
	public enum ListDataType
	{
		/// <summary>Not yet set</summary>
		None,
		/// <summary>Hierarchy (implies nodes, leaves and a Parent property)</summary>
		Hierarchy,
		/// <summary>A simple flat list</summary>
		Flat
	}

	#endregion
}
