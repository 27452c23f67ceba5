using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace OblaVo.Bacchus.Extensions
{
	/// <summary>
	/// Copies a non-generic ICollection into a list sized to its Count.
	/// </summary>
	public static class ListHelper
	{
		public static List<object> FromCollection(ICollection collection)
		{
			List<object> list = new List<object>(collection.Count);
			list.AddRange(collection.Cast<object>());
			return list;
		}
	}
}
