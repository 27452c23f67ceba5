using OblaVo.Utilities;

namespace Velnozo.SQL.Bacchus
{
	public static class DataKindHelper
	{
		/// <summary>
		/// The kind of a custom data field from its data type name ("boolean", "date", "datetime",
		/// "numeric", "string", "list" for a fixed list, "list-reference" for a reference list).
		/// </summary>
		public static DataKind GetElementDataKind(string dataType, int listID, bool isMultiSelect)
		{
			switch (dataType)
			{
				case "boolean": return DataKind.Boolean;
				case "date":
				case "datetime": return DataKind.DateTime;
				case "numeric": return DataKind.Decimal;
				case "list": return DataKind.Choice;
				case "list-reference": return isMultiSelect ? DataKind.MultiSelectList : DataKind.SingleSelectList;
			}
			return DataKind.String;
		}
	}
}
