/*
 * Adds a boolean IsCategory column, default false, to AuditChecklistTemplateQuestion; Down leaves
 * the column in place.
 */
using System;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_21
{
    [Migration(20110621115706)]
    public class M20110621115706_UpdateAuditChecklistTemplateAddIsCategoryColumn : Migration
    {
        public override void Up()
        {
            Database.AddColumn("AuditChecklistTemplateQuestion", "IsCategory", System.Data.DbType.Boolean, false);
        }

        public override void Down()
        {
        }
    }
}
