/*
 * Sets the Condition column of WorkloadMetric row 370 to the change-request implementation
 * condition resource. The where clause formats to "ID = 370", so only rows matching that ID
 * change.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
	[Migration(20100222133649)]
	public class M20100222133649_UpdateChangeRequestImplementationMetric : Migration
	{
	    private const string mTableName = "WorkloadMetric";

        public override void Up()
        {
            Database.Update(mTableName,
                new[] { "Condition" },
                new[] { Workload.SChangeRequestImplementationMetricCondition },
                string.Format("ID = {0}", 370));
        }

        public override void Down()
		{
		}
	}
}
