using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_19
{
	[Migration( 20120319130004 )]
	public class M20120319130004_RenameStageLocationOwnerMetric : Migration
	{
		public override void Up()
		{
			// Later steps overwrite this title again.
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric Set Title = 'Incident Template Stage Location Owner' WHERE ID = 473" );
		}

		public override void Down()
		{
		}
	}
}
