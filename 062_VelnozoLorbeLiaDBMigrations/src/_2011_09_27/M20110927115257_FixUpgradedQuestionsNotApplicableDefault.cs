/*
 * Sets NotApplicable to 0 on every AuditChecklistQuestion row where it is NULL; rows that already
 * hold a value keep it.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_09_27
{
    using System;
    using Migrator.Framework;

    [Migration( 20110927115257 )]
    public class M20110927115257_FixUpgradedQuestionsNotApplicableDefault : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( "Update AuditChecklistQuestion SET NotApplicable=0 where NotApplicable is NULL" );
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
