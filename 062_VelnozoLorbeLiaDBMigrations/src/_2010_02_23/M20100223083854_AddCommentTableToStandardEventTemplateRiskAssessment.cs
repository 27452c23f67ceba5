/*
 * Adds a Comment text column of up to 2000 characters to StandardEventTemplateRiskAssessment, and
 * Down removes it. The table must already exist from the earlier table migration.
 */
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_23
{
    [Migration(20100223083854)]
    public class M20100223083854_AddCommentTableToStandardEventTemplateRiskAssessment : Migration
    {
        public override void Up()
        {
            Database.AddColumn("StandardEventTemplateRiskAssessment", "Comment", DbType.String, 2000);
        }

        public override void Down()
        {
            Database.RemoveColumn("StandardEventTemplateRiskAssessment", "Comment");
        }
    }
}
