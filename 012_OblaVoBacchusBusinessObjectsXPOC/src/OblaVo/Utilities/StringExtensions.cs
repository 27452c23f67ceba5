namespace OblaVo.Utilities
{
	using System.Text.RegularExpressions;

	/// <summary>
	/// Turns member and class names into readable text for the report designer.
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// Puts a space before each capital that starts a new word: "DepartmentName" gives
		/// "Department Name", "HTMLText" gives "HTML Text".
		/// </summary>
		public static string SplitCamelCase(this string value)
		{
			return Regex.Replace(value, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
		}
	}
}
