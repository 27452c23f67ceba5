/*
 * Marks a field with no data of its own; it is limited to fields, at most once per field, and is
 * inherited.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public class IgnoreCopyFromAttribute : Attribute
	{
		public IgnoreCopyFromAttribute()
		{
		}
	}
}
