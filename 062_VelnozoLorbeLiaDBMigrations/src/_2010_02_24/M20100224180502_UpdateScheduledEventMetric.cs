/*
 * Sets CountElement to TrainingEvent.Attendee.ID and RecordColumnName to ID on WorkloadMetric row
 * 459. The two column names and their values pair by position in the arrays.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_24
{
	[Migration(20100224180502)]
	public class M20100224180502_UpdateScheduledEventMetric: Migration
	{
	    private const string mTableName = "WorkloadMetric";

        public override void Up()
        {
            Database.Update(mTableName,
                new[] { "CountElement", "RecordColumnName" },
                new[] { "TrainingEvent.Attendee.ID", "ID" },
                string.Format("ID = {0}", 459));
        }

		public override void Down()
		{
		}
	}
}
