/*
 * A read-only reference item for approval responses that only code in this assembly can build from
 * a data reader row. Its select columns come from the ApprovalResponse type name, with false
 * passed as the extended flag in both the constructor and GetSelectProperties.
 */
using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable()]
    public class ROApprovalResponse : ReferenceItem
	{
		#region Private Constructor

		private ROApprovalResponse() : base (false)
		{
		}

        #endregion
        #region "Methods"
        #endregion

		#region Factory Methods

        internal static ROApprovalResponse GetROApprovalResponse(SafeDataReader reader, bool textBased)
		{
			ROApprovalResponse returnValue = new ROApprovalResponse();
			returnValue.Fetch(reader, textBased);
			return returnValue;
		}

        public static FieldCollection GetSelectProperties()
		{
            return GetSelectProperties(typeof(ApprovalResponse).Name, false);  
		}
		#endregion

	}
}
