/*
 * Sets RecordColumnName to RevisionID on WorkloadMetric row 439, with the where clause formatting
 * to "ID = 439". No other column of the row changes.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_24
{
	[Migration(20100224165853)]
	public class M20100224165853_UpdateDocumentCopyholdMetric : Migration
	{
	    private const string mTableName = "WorkloadMetric";

        public override void Up()
        {
            Database.Update(mTableName,
                new[] { "RecordColumnName" },
                new[] {"RevisionID"},
                string.Format("ID = {0}", 439));
        }

		public override void Down()
		{
		}
	}
}
