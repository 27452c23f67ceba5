/*
 * Immutable pair of a field name and an optional corresponding field name, both fixed at
 * construction.
 */
namespace OblaVo.Bacchus.BusinessObjects.CommonTypes.ClientMetadata
{
	public class DisplayColumnDefinition
	{
		private string mFieldName = string.Empty;
		private string mCorrespondingFieldName = string.Empty;
	
		/// <summary>
		/// The one-argument form sets the corresponding name to an empty string.
		/// </summary>
		public DisplayColumnDefinition(string fieldName) : this(fieldName, "")
		{}

		public DisplayColumnDefinition(string fieldName, string correspondingName)
		{
			mFieldName = fieldName;
			mCorrespondingFieldName = correspondingName;
		}
		public string FieldName
		{
			get
			{
				return mFieldName;
			}
		}
		public string CorrespondingFieldName
		{
			get
			{
				return mCorrespondingFieldName;
			}
		}
	}
}
