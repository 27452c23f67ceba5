using System;

namespace OblaVo.Bacchus.Core.Components.Interfaces
{
	/// <summary>
	/// Provides a generic interface for updated object notifications.
	/// </summary>
	public interface IUpdatedObject
	{
		/// <summary>
		/// Gets the type of the updated.
		/// </summary>
		/// <value>The type of the updated.</value>
		Type UpdatedType { get; }

		/// <summary>
		/// Gets the name of the type.
		/// </summary>
		/// <value>The name of the type.</value>
		string TypeName { get; }

		/// <summary>
		/// Gets the key of the updated object.
		/// </summary>
		/// <value>The key of the updated object.</value>
		object Key { get; }

	}
}
