using System.Globalization;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading;

namespace OblaVo.Bacchus.Security.Common
{
    /// <summary>
    /// Looks up label text from embedded resources.
    /// </summary>
    public class ResourceText
    {
        // Fields
        static ResourceManager rm = new ResourceManager("OblaVo.Bacchus.Security.Common.LabelResources.DefaultLabels", typeof(ResourceText).Assembly, null);
        static string currentCult = "en";
        
        // Methods
        private ResourceText()
        {
            // empty
        }
        /// <summary>
        /// Switches the calling thread's UI culture whenever culture differs from "en", because
        /// currentCult never changes. Missing names return empty.
        /// </summary>
        public static string GetString(string name, string culture)
        {
            if (currentCult != culture)
                Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(culture);

            return rm.GetString(name) ?? string.Empty;
        }

        /// <summary>
        /// Builds readable text from a dotted name. For example, "Order.OrderDate" gives "Date",
        /// and "CustomerName" gives "Customer Name".
        /// </summary>
        public static string GetDefault(string name)
        {
               string text = string.Empty;

            // Strip off class name
            if (name.IndexOf('.') > 0)
            {
                string[] parts = name.Split('.');
                int last = parts.Length;

                // Make sure there were at least two parts
                if (last > 1)
                {
                    text = parts[last - 1];
                    if (text.StartsWith(parts[last - 2]))  // the part before the last is a substring of the last part
                                        // hence must be a rule name         

                        text = text.Substring(parts[last - 2].Length);
                }
            }
            else
            {
                // string passed has not got a . in it - so must be a constructed string 
                text = name;
            }

            // Now make this human readable - do a regex match for a capital letter surrounded by lower case ones
            return Regex.Replace(text, "([^^])([A-Z])", "${1} ${2}");
        }
    }
}
