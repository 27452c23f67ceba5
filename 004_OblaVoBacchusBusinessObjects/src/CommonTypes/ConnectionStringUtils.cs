using System;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
	public class ConnectionStringUtils
	{
		public ConnectionStringUtils(){}

		/// <summary>
		/// Gets the value after the passed in parse element, that is delimited by a ';' or the end of the connection string
		/// </summary>
		public static string GetValueFromConnectionString(string connectionString, string parseElement)
		{
			string value = DoRegEx(connectionString, parseElement, ";");
			if(value == string.Empty)
			{
				value = DoRegEx(connectionString, parseElement, @"\z");
			}
			return value;
		}

		private static string DoRegEx(string connectionString, string parseElement, string terminator)
		{
			// The element is used as a regex pattern unescaped, so regex characters in it change
			// the match; the lazy group stops at the first terminator.
			string matchString = string.Format("{0}(?<Text>.*?){1}", parseElement, terminator);
			System.Text.RegularExpressions.Regex regexL = new System.Text.RegularExpressions.Regex(matchString, System.Text.RegularExpressions.RegexOptions.Singleline);
			System.Text.RegularExpressions.Match matchL;
			matchL = regexL.Match(connectionString);
			string value = matchL.Value.ToString();
			// Strips the element and every semicolon from the match, so a value containing the
			// element text loses that text too.
			value = value.Replace(parseElement, "");
			value = value.Replace(";", "");
			return value;
		}
	}
}
