/*
 * Sends the PeopleSprocs script for the select-persons procedure unchanged to ExecuteNonQuery,
 * with nothing else done on Up or Down.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_16
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.PeopleSprocs;
    [Migration(20120716151800)]
    public class M20120716151800_UpdateSelectPersonsSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.SAlterSelectPersonsSproc);
        }

        public override void Down()
        {
        }
    }
}
