/*
 * Executes the UpdateUpdateStandardEventTemplateRiskAssessment resource script. Its version
 * follows the Comment column migration, so that column exists when it runs.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_23
{
	[Migration(20100223090957)]
	public class M20100223090957_UpdateUpdateStandardEventTemplateRiskAssessmentSproc : Migration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery(Resources.StandardEventTemplates.UpdateUpdateStandardEventTemplateRiskAssessment);
		}

		public override void Down()
		{
		}
	}
}
