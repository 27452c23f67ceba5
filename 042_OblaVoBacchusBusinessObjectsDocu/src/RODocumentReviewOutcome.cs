/*
 * A read-only reference item for document review outcomes. It can be built from a data reader row,
 * or from an editable DocumentReviewOutcome through the base copy constructor. Its select columns
 * come from the DocumentReviewOutcome type name, with false passed as the extended flag.
 */
using System;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable()]
    public class RODocumentReviewOutcome : ReferenceItem
	{
		#region Private Constructor
		private RODocumentReviewOutcome() : base (false)
		{
		}
		private RODocumentReviewOutcome(RODocumentReviewOutcome fromItem) : base(fromItem) { }
		private RODocumentReviewOutcome(DocumentReviewOutcome fromItem) : base(fromItem) { }
        #endregion
        #region "Methods"
        #endregion

		#region Factory Methods

        internal static RODocumentReviewOutcome GetRODocumentReviewOutcome(SafeDataReader reader, bool textBased)
		{
			RODocumentReviewOutcome returnValue = new RODocumentReviewOutcome();
			returnValue.Fetch(reader, textBased);
			return returnValue;
		}

        /// <summary>
        /// Copies the values of an editable outcome into a new read-only item through the base
        /// constructor that takes that object.
        /// </summary>
        internal static RODocumentReviewOutcome NewRODocumentReviewOutcome(DocumentReviewOutcome outcome)
        {
            return new RODocumentReviewOutcome(outcome);
        }
        public static FieldCollection GetSelectProperties()
		{
            return GetSelectProperties(typeof(DocumentReviewOutcome).Name, false);  
		}
		#endregion

	}
}
