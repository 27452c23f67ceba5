/*
 * Replaces the ToolTip of WorkloadMetric row 446 with two tooltip resources joined by
 * Environment.NewLine, so the stored text spans two lines. Its place in the run order comes from
 * the version number in the attribute, not from the class name.
 */
using System;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
	[Migration(20100223135652)]
	public class Mc_UpdateMasterEventTrainerOwnershipTooltip: Migration
	{
	    private const string mTableName = "WorkloadMetric";

        public override void Up()
        {
            Database.Update(mTableName,
                new[] {"ToolTip"},
                new[]
                    {
                        string.Format("{0}{1}{2}", Workload.SMasterEventTrainerOwnershipTooltip, Environment.NewLine,
                                 Workload.SMasterEventTrainerOwnershipTooltip2)
                    },
                string.Format("ID = {0}", 446));
        }

		public override void Down()
		{
		}
	}
}
