/*
 * Alters the SelectIncidentByPK procedure in a single ExecuteNonQuery using the
 * IncidentSprocs.AlterSelectIncidentByPKAddAuditNumber script.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_03_04
{
    [Migration(20110304092334)]
    public class M20110304092334_AlterIncidentSelectSprocAddAuditNumber : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(IncidentSprocs.AlterSelectIncidentByPKAddAuditNumber);
        }

        public override void Down()
        {
        }
    }
}
