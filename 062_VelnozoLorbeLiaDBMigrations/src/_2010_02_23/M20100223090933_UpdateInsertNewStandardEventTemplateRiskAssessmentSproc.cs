/*
 * Executes the UpdatedInsertNewStandardEventTemplateRiskAssessment resource script. By version
 * number it runs after the Comment column migration.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_23
{
	[Migration(20100223090933)]
	public class M20100223090933_UpdateInsertNewStandardEventTemplateRiskAssessmentSproc : Migration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery(Resources.StandardEventTemplates.UpdatedInsertNewStandardEventTemplateRiskAssessment);
		}

		public override void Down()
		{
		}
	}
}
