/*
 * Holds a read-only reference item for an assessment body, built either from a data reader row or
 * from an editable AssessmentBody. AssessmentBodyLookupList uses GetROAssessmentBody to fill
 * itself, NewROAssessmentBody to mirror an updated item, and GetSelectProperties for its query
 * columns.
 */
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	[System.Serializable]
	public class ROAssessmentBody : ReferenceItem
	{
		#region " Private Data "

		#endregion

		#region "Factory Methods"

		private ROAssessmentBody()
			: base(true) { }

		private ROAssessmentBody(ROAssessmentBody fromItem)
			: base(fromItem) { }

		private ROAssessmentBody(AssessmentBody fromItem)
			: base(fromItem) { }

		#endregion

		#region "Public Properties"

		public string CalculatedPath
		{
			get
			{
				// CalculatedPath exposes the inherited mFullName field unchanged.
				return mFullName;
			}
		}

		#endregion

		#region "Internal Factory Methods"
		internal static ROAssessmentBody GetROAssessmentBody(SafeDataReader reader, bool textBased)
		{
			ROAssessmentBody aROAssessmentBody = new ROAssessmentBody();
			aROAssessmentBody.Fetch(reader, textBased);
			return aROAssessmentBody;
		}

		internal static ROAssessmentBody NewROAssessmentBody(AssessmentBody body)
		{
			return new ROAssessmentBody(body);
		}

		#endregion

		public static QueryBuilder.FieldCollection GetSelectProperties()
		{
			// Uses the same name and true flag that AssessmentBody derives through typeof.
			return ReferenceItem.GetSelectProperties("AssessmentBody", true);
		}
	}
}
