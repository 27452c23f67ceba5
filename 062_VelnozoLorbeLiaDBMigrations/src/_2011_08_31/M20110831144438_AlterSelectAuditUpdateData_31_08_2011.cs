/*
 * Runs the Audits resource script SAlterSelectAuditUpdateData_31_08_2011, once more altering the
 * audit update data selection; being the newest version, it runs after the earlier NotApplicable
 * and NA scripts.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_08_31
{
    using System;
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration( 20110831144438 )]
    public class M20110831144438_AlterSelectAuditUpdateData_31_08_2011 : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Audits.SAlterSelectAuditUpdateData_31_08_2011 );
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
