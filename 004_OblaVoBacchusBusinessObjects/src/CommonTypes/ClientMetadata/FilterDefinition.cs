/*
 * Holds the field name, display name and reference type name of one filter; all three are set by
 * the constructor and can be changed later.
 */
namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata
{
	public class FilterDefinition
	{
		private string mFieldName = string.Empty;
		private string mReferenceTypeName = string.Empty;
		private string mDisplayName = string.Empty;
	
		/// <summary>
		/// Arguments are taken in field, display, reference order, with the display name before the
		/// reference type name.
		/// </summary>
		public FilterDefinition
			(
			string fieldName,
			string displayName,
			string referenceTypeName
			)
		{
			mFieldName = fieldName;
			mReferenceTypeName = referenceTypeName;
			mDisplayName = displayName;
		}
		public string FieldName
		{
			get
			{
				return mFieldName;
			}
			set
			{
				mFieldName = value;
			}
		}
		public string DisplayName
		{
			get
			{
				return mDisplayName;
			}
			set
			{
				mDisplayName = value;
			}
		}
		public string ReferenceTypeName
		{
			get
			{
				return mReferenceTypeName;
			}
			set
			{
				mReferenceTypeName = value;
			}
		}
	}	
}
