// Stands in for Microsoft.Deployment.WindowsInstaller.Database and View, the Windows Installer host's API: the
// installer database of the running session. Here it holds only the temporary rows that custom actions insert
// (e.g. into the ComboBox table, to fill a dialog's list), table by table, for the host program to show.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.Deployment.WindowsInstaller
{
    public class Database
    {
        private readonly Dictionary<string, List<Record>> temporaryRows = new Dictionary<string, List<Record>>();

        /// <summary>Rows inserted for this session only, by table name.</summary>
        public IDictionary<string, List<Record>> TemporaryRows { get { return temporaryRows; } }

        /// <summary>Opens a view on the table that a "SELECT ... FROM Table" query names; args fill the query's
        /// {0}-style holes, as in Windows Installer.</summary>
        public View OpenView(string sqlFormat, params object[] args)
        {
            string sql = (args == null || args.Length == 0) ? sqlFormat : string.Format(CultureInfo.InvariantCulture, sqlFormat, args);
            int from = sql.IndexOf(" FROM ", StringComparison.OrdinalIgnoreCase);
            if (from < 0)
                throw new ArgumentException("Only SELECT ... FROM Table queries can be opened: " + sql);
            string table = sql.Substring(from + 6).Trim().Split(' ')[0].Trim('`');
            return new View(this, table);
        }

        internal void InsertTemporary(string table, Record record)
        {
            List<Record> rows;
            if (!temporaryRows.TryGetValue(table, out rows))
                temporaryRows[table] = rows = new List<Record>();
            rows.Add(record);
        }
    }

    public class View : IDisposable
    {
        private readonly Database database;
        private readonly string table;

        internal View(Database database, string table)
        {
            this.database = database;
            this.table = table;
        }

        /// <summary>Windows Installer runs the view's query here, before rows are inserted; rows held in memory need no query.</summary>
        public void Execute()
        {
        }

        /// <summary>Adds the record as a row of the view's table that lasts for this session only.</summary>
        public void InsertTemporary(Record record)
        {
            database.InsertTemporary(table, record);
        }

        public void Close()
        {
        }

        public void Dispose()
        {
            Close();
        }
    }
}
