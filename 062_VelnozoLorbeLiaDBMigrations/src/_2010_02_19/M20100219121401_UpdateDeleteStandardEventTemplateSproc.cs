/*
 * Executes the UpdatedDeleteStandardEventTemplate script from the StandardEventTemplates resources
 * as a single non-query command.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_19
{
	[Migration(20100219121401)]
	public class M20100219121401_UpdateDeleteStandardEventTemplateSproc : Migration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery(Resources.StandardEventTemplates.UpdatedDeleteStandardEventTemplate);
		}

		public override void Down()
		{
		}
	}
}
