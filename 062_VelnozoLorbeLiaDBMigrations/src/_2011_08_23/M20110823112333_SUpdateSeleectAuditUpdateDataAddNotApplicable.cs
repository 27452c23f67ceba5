/*
 * Runs the Audits resource script SUpdateSelectAuditUpdateDataAddNotApplicable as one batch,
 * altering the audit update data selection; it is the last of this day's NotApplicable migrations.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_08_23
{
    using System;
    using Velnozo.LorbeLia.DBMigrations.Resources;
    using Migrator.Framework;

    [Migration( 20110823112333 )]
    public class M20110823112333_SUpdateSeleectAuditUpdateDataAddNotApplicable : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Audits.SUpdateSelectAuditUpdateDataAddNotApplicable );
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
