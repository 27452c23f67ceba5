/*
 * Read-only reference item for an audit status, created only by reading a row from a data reader.
 */
using System;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Summary description for ROAuditStatus.
	/// </summary>
	[Serializable()]
	public class ROAuditStatus : OblaVo.Bacchus.BusinessObjects.Common.ReferenceItem
	{
		#region constructors

		/// <summary>
		/// Being private, this constructor leaves GetROAuditStatus as the only way to obtain an
		/// instance.
		/// </summary>
		private ROAuditStatus() : base(false) {}

		#endregion

		#region factory methods

		/// <summary>
		/// The caller must have positioned the reader on a row before calling.
		/// </summary>
		internal static ROAuditStatus GetROAuditStatus(SafeDataReader reader, bool textBased)
		{
			ROAuditStatus status = new ROAuditStatus();
			status.Fetch(reader, textBased);
			return status;
		}
	
		#endregion

		#region properties for fetching 

		public static QueryBuilder.FieldCollection GetSelectProperties()
		{
			return GetSelectProperties("AuditStatus", false);
		}

		#endregion
	}
}
