using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_19
{
	[Migration( 20120319130551 )]
	public class M20120319130551_AlterModuleForDefaultRecipientMetric : Migration
	{
		public override void Up()
		{
			// Moves metric 479, which was inserted with ModuleKey 15, to module 13.
			Database.ExecuteNonQuery( "UPDATE WorkloadMetric SET ModuleKey = 13 WHERE ID = 479" );
		}

		public override void Down()
		{
		}
	}
}
