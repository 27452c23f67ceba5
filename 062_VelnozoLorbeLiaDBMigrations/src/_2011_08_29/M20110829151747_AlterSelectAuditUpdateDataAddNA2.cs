/*
 * Executes the same SAlterSelectAuditUpdateDataAddNACheck resource as migration 20110829132355, so
 * whatever that compiled script holds is applied a second time under this later version.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_08_29
{
    using System;
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration( 20110829151747 )]
    public class M20110829151747_AlterSelectAuditUpdateDataAddNA2 : Migration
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
