// Stands in for Microsoft.Deployment.WindowsInstaller.Record, the Windows Installer host's API: a record of
// numbered fields (1..n) that a custom action sends as a message or inserts into a view; field 0 is the format
// text. Here the fields live in memory.
using System;

namespace Microsoft.Deployment.WindowsInstaller
{
    public class Record : IDisposable
    {
        private readonly object[] fields;

        public Record(int fieldCount)
        {
            fields = new object[fieldCount + 1];
        }

        public Record(params object[] fields)
        {
            this.fields = new object[fields.Length + 1];
            fields.CopyTo(this.fields, 1);
        }

        public void SetString(int field, string value)
        {
            fields[field] = value;
        }

        public void SetInteger(int field, int value)
        {
            fields[field] = value;
        }

        /// <summary>The fields 1..n that hold a value, joined by spaces.</summary>
        public override string ToString()
        {
            string text = string.Empty;
            for (int i = 1; i < fields.Length; i++)
            {
                if (fields[i] != null)
                    text += (text.Length > 0 ? " " : string.Empty) + fields[i];
            }
            return text;
        }

        /// <summary>Windows Installer frees the record's handle here; a record in memory holds none.</summary>
        public void Close()
        {
        }

        public void Dispose()
        {
            Close();
        }
    }
}
