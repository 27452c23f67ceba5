/*
 * A read-only reference item for approval cycle statuses that only code in this assembly can build
 * from a data reader row. Its select columns come from the ApprovalCycleStatus type name, with
 * false passed as the extended flag in both the constructor and GetSelectProperties.
 */
using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable()]
    public class ROApprovalCycleStatus : ReferenceItem
	{
		#region Private Constructor

		private ROApprovalCycleStatus() : base (false)
		{
		}
        #endregion
        #region "Methods"
        #endregion

		#region Factory Methods

        internal static ROApprovalCycleStatus GetROApprovalCycleStatus(SafeDataReader reader, bool textBased)
		{
			ROApprovalCycleStatus returnValue = new ROApprovalCycleStatus();
			returnValue.Fetch(reader, textBased);
			return returnValue;
		}

        public static FieldCollection GetSelectProperties()
		{
            return GetSelectProperties(typeof(ApprovalCycleStatus).Name, false);  
		}
		#endregion

    }
}
