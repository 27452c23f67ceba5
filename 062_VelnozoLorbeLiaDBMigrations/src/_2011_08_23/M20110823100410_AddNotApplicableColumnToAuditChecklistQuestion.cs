/*
 * Adds a Boolean NotApplicable column to AuditChecklistQuestion, with false passed to AddColumn as
 * the default value; migration 20110927115257 later sets leftover NULLs to 0.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_23
{
    using System;
    using System.Data;

    [Migration( 20110823100410 )]
    public class M20110823100410_AddNotApplicableColumnToAuditChecklistQuestion : Migration
    {
        public override void Up()
        {
            Database.AddColumn( "AuditChecklistQuestion", "NotApplicable", DbType.Boolean, false );
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
