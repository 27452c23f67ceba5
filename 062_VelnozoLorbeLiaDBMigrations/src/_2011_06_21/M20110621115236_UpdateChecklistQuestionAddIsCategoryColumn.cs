/*
 * Adds a boolean IsCategory column to AuditChecklistQuestion with a default of false; Down leaves
 * it in place.
 */
using System;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_21
{
    [Migration(20110621115236)]
    public class M20110621115236_UpdateChecklistQuestionAddIsCategoryColumn : Migration
    {
        public override void Up()
        {
            Database.AddColumn("AuditChecklistQuestion", "IsCategory", System.Data.DbType.Boolean, false);
        }

        public override void Down()
        {
        }
    }
}
