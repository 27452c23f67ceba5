/*
 * Declares two reporting attributes. ReportCollection checks ReportBrowsableAttribute's flag
 * alongside BrowsableAttribute when it decides which fields to show.
 */
namespace OblaVo.Bacchus.BusinessObjects.XPO.Common
{
	using System;

	public sealed class ReportDateTimeAsStringAttribute : Attribute
	{
		public ReportDateTimeAsStringAttribute()
		{
		}
	}

	public sealed class ReportBrowsableAttribute : Attribute
	{
		public ReportBrowsableAttribute(bool browsable)
		{
			this.Browsable = browsable;
		}

		public bool Browsable { get; private set; }
	}
}
