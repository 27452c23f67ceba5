/*
 * A read-only reference item for change request severities. It can be built from a data reader
 * row, or from an editable ChangeRequestSeverity through the base copy constructor. Its select
 * columns come from the ChangeRequestSeverity type name, with false passed as the extended flag.
 */
using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable()]
    public class ROChangeRequestSeverity : ReferenceItem
	{
		#region Private Constructor
		private ROChangeRequestSeverity() : base (false)
		{
		}
		private ROChangeRequestSeverity(ROChangeRequestSeverity fromItem) : base(fromItem){}
		private ROChangeRequestSeverity(ChangeRequestSeverity fromItem) : base(fromItem) { }
        #endregion

        #region "Methods"
        #endregion

		#region Factory Methods

        internal static ROChangeRequestSeverity GetROChangeRequestSeverity(SafeDataReader reader, bool textBased)
		{
			ROChangeRequestSeverity returnValue = new ROChangeRequestSeverity();
			returnValue.Fetch(reader, textBased);
			return returnValue;
		}

        /// <summary>
        /// Copies the values of an editable severity into a new read-only item through the base
        /// constructor that takes that object.
        /// </summary>
        internal static ROChangeRequestSeverity NewROChangeRequestSeverity(ChangeRequestSeverity severity)
        {
            return new ROChangeRequestSeverity(severity);
        }

        public static FieldCollection GetSelectProperties()
		{
            return GetSelectProperties(typeof(ChangeRequestSeverity).Name, false);  
		}
		#endregion

    }
}
