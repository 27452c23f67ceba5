/*
 * Marker for properties; it carries no data, so only its presence matters.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Attributes
{
	[AttributeUsage(AttributeTargets.Property, Inherited=true, AllowMultiple=false)]
	public class TraverseAttribute : Attribute
	{
		public TraverseAttribute()
		{
		}
	}
}
