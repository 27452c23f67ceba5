/*
 * A read-only reference item for change request statuses that only code in this assembly can build
 * from a data reader row. Unlike the other items here, GetSelectProperties names its context with
 * a literal string rather than a type name, and passes false as the extended flag, as the
 * constructor does.
 */
using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable()]
    public class ROChangeRequestStatus : ReferenceItem
	{
		#region Private Constructor

		private ROChangeRequestStatus() : base (false)
		{
		}
        #endregion
        #region "Methods"
        #endregion

		#region Factory Methods

        internal static ROChangeRequestStatus GetROChangeRequestStatus(SafeDataReader reader, bool textBased)
		{
			ROChangeRequestStatus returnValue = new ROChangeRequestStatus();
			returnValue.Fetch(reader, textBased);
			return returnValue;
		}

        public static FieldCollection GetSelectProperties()
		{
            // Field names come from the ChangeRequestStatus context that the lookup list fetches.
            return GetSelectProperties("ChangeRequestStatus", false);  
		}
		#endregion

    }
}
