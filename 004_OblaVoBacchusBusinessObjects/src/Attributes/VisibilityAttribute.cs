/*
 * Describes where a property is shown. The target flags are fixed at construction, while Category,
 * Internal and Hidden are settable as named arguments and default to empty, false and false.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Attributes
{
	[AttributeUsage(AttributeTargets.Property, Inherited=true, AllowMultiple=false)]
	public class VisibilityAttribute : Attribute
	{
		private VisibilityTargets mTargets;
		private bool mInternal = false;
		private bool mHidden = false;
		private string mCategory = string.Empty;

		public VisibilityAttribute(VisibilityTargets targets)
		{
			mTargets = targets;
		}

		/// <summary>
		/// Leaves Targets at the enum's zero value.
		/// </summary>
		public VisibilityAttribute()
		{
		}

		public VisibilityTargets Targets
		{
			get
			{
				return mTargets;
			}
		}

		public string Category
		{
			get{return mCategory;}
			set{mCategory = value;}
		}

		public bool Internal
		{
			get{return mInternal;}
			set{mInternal = value;}
		}

		public bool Hidden
		{
			get{return mHidden;}
			set{mHidden = value;}
		}
	}
}
