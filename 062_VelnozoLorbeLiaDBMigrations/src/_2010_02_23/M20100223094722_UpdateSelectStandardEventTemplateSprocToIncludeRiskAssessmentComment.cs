/*
 * Executes the UpdatedSelectStandardEventTemplateSproc resource script. By version it runs after
 * the Comment column is added to the risk-assessment table.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_23
{
	[Migration(20100223094722)]
	public class M20100223094722_UpdateSelectStandardEventTemplateSprocToIncludeRiskAssessmentComment : Migration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery(Resources.StandardEventTemplates.UpdatedSelectStandardEventTemplateSproc);
		}

		public override void Down()
		{
		}
	}
}
