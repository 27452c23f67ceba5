/*
 * Runs the Audits resource script AlterSelectAuditUpdateDataBC8268, which alters the audit update
 * data selection again; it runs after the August 31 version of that script.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_09_26
{
    using System;
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration( 20110926112123 )]
    public class M20110926112123_AlterSelectAuditUpdateDataBC8268 : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Audits.AlterSelectAuditUpdateDataBC8268 );
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
