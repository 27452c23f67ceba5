using System.Linq;
using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._11_02_2010
{
    /// <summary>
    /// Migration to add an index on the ReportDataXml column in the Occurrence table.
    /// </summary>
    [Migration(20100211153957)]
    public class M20100211153957_AddOccurrenceIndex : Migration
    {
        /// <summary>
        /// Runs script
        /// </summary>
        public override void Up()
        {
            // The index is created only when the Occurrence table has no rows, so an upgrade over
            // existing data skips it.
            object oResult = Database.ExecuteScalar(string.Format("SELECT COUNT(ID) from Occurrence"));
            // The count is checked for int before the cast so an unexpected result type skips the
            // index instead of throwing.
            if (oResult is int)
            {
                if ((int)oResult == 0)
                {
                    Database.ExecuteScalar (@"CREATE PRIMARY XML INDEX OccurrenceIdx ON Occurrence(ReportDataXml)");
                }
            }
        }

        /// <summary>
        /// Drops index.
        /// </summary>
        public override void Down()
        {
            // Down drops the index only when it exists, since Up skips creation on a non-empty table.
            Database.ExecuteScalar(@"IF EXISTS (SELECT * FROM sys.indexes WHERE name = 'OccurrenceIdx' AND object_id = OBJECT_ID('Occurrence')) DROP INDEX OccurrenceIdx ON Occurrence");
        }
    }
}
