/*
 * Marks a class with one parent name string, read back through Value; derived classes inherit the
 * mark.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Attributes
{
	[AttributeUsage(AttributeTargets.Class, Inherited= true, AllowMultiple=false)]
	public class ChildOfAttribute : ClientMetadataStringAttribute
	{
		public ChildOfAttribute(string parentName) : base(parentName)
		{
		}
	}

}
