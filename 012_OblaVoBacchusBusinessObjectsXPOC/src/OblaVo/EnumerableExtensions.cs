namespace OblaVo
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// ForEach over any sequence, as List&lt;T&gt;.ForEach does for lists (used here and by 013).
	/// </summary>
	public static class EnumerableExtensions
	{
		public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
		{
			foreach (T item in items)
			{
				action(item);
			}
		}
	}
}
