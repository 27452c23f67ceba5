/*
 * Maps a field datatype name to the string that stands for an empty value: "false" for boolean,
 * "-1" for list-reference, otherwise empty.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.DataFields
{
	public static class NullValueFactory
	{
		public static string GetNullValue(string datatype)
		{
			switch (datatype)
			{
				case "boolean":
					return "false";
				case "datetime":
					return String.Empty;
				case "list-reference":
					return "-1";
				default:
					return String.Empty;
			}
		}
	}
}
