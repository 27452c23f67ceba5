/*
 * Runs the Audits resource script SAlterSelectAuditUpdateDataAddNACheck, altering the audit update
 * data selection procedure; migration 20110829151747 executes this same resource again.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_08_29
{
    using System;
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration( 20110829132355 )]
    public class M20110829132355_AlterSelectAuditUpdateDataAddNA : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Audits.SAlterSelectAuditUpdateDataAddNACheck );
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
