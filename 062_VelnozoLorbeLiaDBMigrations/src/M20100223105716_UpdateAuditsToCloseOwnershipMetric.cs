/*
 * Rewrites the Title of WorkloadMetric row 465, which is the row the audits-to-close migration
 * inserts. The new value is the title and warning resources joined by a pipe, giving
 * "title|warning".
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
	[Migration(20100223105716)]
	public class M20100223105716_UpdateAuditsToCloseOwnershipMetric : Migration
	{
	    private const string mTableName = "WorkloadMetric";

        public override void Up()
        {
            Database.Update(mTableName,
                new[] { "Title" },
                new[] { string.Format("{0}|{1}", Workload.SAuditsToCloseOwnershipTitle, Workload.SAuditsToCloseOwnershipWarning)},
                string.Format("ID = {0}", 465));
        }
		public override void Down()
		{
		}
	}
}
