/*
 * Alters the two incident source type select procedures, the list one and the by-PK one, with
 * IncidentSprocs scripts; migration 20110511095039 adds the field set column before these run.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_11
{
    [Migration(20110511100105)]
    public class M20110511100105_AlterSelectIncidentSourceTypeSprocs : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(IncidentSprocs.AlterSelectIncidentSourceTypes);
            Database.ExecuteNonQuery(IncidentSprocs.AlterSelectIncidentSourceTypeByPK);
        }

        public override void Down()
        {
        }
    }
}
