/*
 * Creates a select procedure for the fields of a mandatory field set from an IncidentSprocs
 * script, then runs base.Up with the procedure name exactly as the SprocName getter returns it.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_10
{
    [Migration(20110510130136)]
    public class M20110510130136_SelectIncidentMandatoryFieldsByIncidentMandatoryFieldSetID : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(IncidentSprocs.SSelectIncidentMandatoryFieldsByIncidentMandatoryFieldSetID);
            
            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectIncidentMandatoryFieldsByIncidentMandtoryFieldSetID"; }
        }
    }
}
