/*
 * A read-only reference item for copyholder copy types that only code in this assembly can build
 * from a data reader row. GetSelectProperties names its context with a literal string instead of a
 * type name, and passes false as the extended flag, as the constructor does.
 */
using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable()]
    public class ROCopyholderCopyType : ReferenceItem
	{
		#region Private Constructor

		private ROCopyholderCopyType() : base (false)
		{
		}
 
        #endregion
        #region "Methods"
        #endregion

		#region Factory Methods

        internal static ROCopyholderCopyType GetROCopyholderCopyType(SafeDataReader reader, bool textBased)
		{
			ROCopyholderCopyType returnValue = new ROCopyholderCopyType();
			returnValue.Fetch(reader, textBased);
			return returnValue;
		}

        public static FieldCollection GetSelectProperties()
		{
            // Field names come from the CopyholderCopyType context that the lookup list fetches.
            return GetSelectProperties("CopyholderCopyType", false);  
		}
		#endregion

	}
}
