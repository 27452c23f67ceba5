using System.Text;

namespace IxteLin.Core.Utils
{
    /// <summary>
    /// Encodes text for writing into an HTML page. Works from a safe list: letters, digits,
    /// space, '.', ',', '-' and '_' pass; every other character becomes a numeric entity
    /// (&amp;#60; for '&lt;'), so no markup or script can be formed from the text.
    /// </summary>
    public static class AntiXSS
    {
        public static string EncodeHtml(string input)
        {
            if (input == null)
                return null;

            StringBuilder encoded = new StringBuilder(input.Length);
            foreach (char c in input)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9')
                    || c == ' ' || c == '.' || c == ',' || c == '-' || c == '_')
                    encoded.Append(c);
                else
                    encoded.Append("&#").Append((int)c).Append(';');
            }
            return encoded.ToString();
        }
    }
}
