// Stands in for Microsoft.Deployment.WindowsInstaller.CustomActionData, the Windows Installer host's API: the
// key=value list that an immediate action hands a deferred one through the property named after it. Pairs are
// joined by ';', and a ';' inside a value is doubled, as Windows Installer's own class writes and reads them.
using System.Collections.Generic;
using System.Text;

namespace Microsoft.Deployment.WindowsInstaller
{
    public sealed class CustomActionData
    {
        private readonly Dictionary<string, string> data = new Dictionary<string, string>();

        public CustomActionData()
        {
        }

        /// <summary>Reads a list that ToString wrote.</summary>
        public CustomActionData(string keyValueList)
        {
            if (keyValueList != null)
                Parse(keyValueList);
        }

        public string this[string key]
        {
            get { return data[key]; }
            set { data[key] = value; }
        }

        /// <summary>The pairs in the order they were set, e.g. "0=a;1=b;;c" for the values "a" and "b;c".</summary>
        public override string ToString()
        {
            StringBuilder list = new StringBuilder();
            foreach (KeyValuePair<string, string> item in data)
            {
                if (list.Length > 0)
                    list.Append(';');
                list.Append(item.Key);
                if (item.Value != null)
                    list.Append('=').Append(item.Value.Replace(";", ";;"));
            }
            return list.ToString();
        }

        private void Parse(string keyValueList)
        {
            int start = 0;
            while (start < keyValueList.Length)
            {
                // A pair ends at the first ';' that is not doubled.
                int end = start;
                while ((end = keyValueList.IndexOf(';', end)) >= 0 && end + 1 < keyValueList.Length && keyValueList[end + 1] == ';')
                    end += 2;
                if (end < 0)
                    end = keyValueList.Length;

                string pair = keyValueList.Substring(start, end - start);
                int equals = pair.IndexOf('=');
                if (equals < 0)
                    data[pair] = null;
                else
                    data[pair.Substring(0, equals)] = pair.Substring(equals + 1).Replace(";;", ";");
                start = end + 1;
            }
        }
    }
}
