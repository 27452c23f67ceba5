/*
 * A read-only reference item for document statuses that only code in this assembly can build from
 * a data reader row. Its select columns come from the DocumentStatus type name, with false passed
 * as the extended flag in both the constructor and GetSelectProperties.
 */
using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable()]
    public class RODocumentStatus : ReferenceItem
	{
		#region Private Constructor
		private RODocumentStatus() : base (false)
		{
		}
        #endregion
        #region "Methods"
        #endregion

		#region Factory Methods

        internal static RODocumentStatus GetRODocumentStatus(SafeDataReader reader, bool textBased)
		{
			RODocumentStatus returnValue = new RODocumentStatus();
			returnValue.Fetch(reader, textBased);
			return returnValue;
		}

        public static FieldCollection GetSelectProperties()
		{
            return GetSelectProperties(typeof(DocumentStatus).Name, false);  
		}
		#endregion

	}
}
