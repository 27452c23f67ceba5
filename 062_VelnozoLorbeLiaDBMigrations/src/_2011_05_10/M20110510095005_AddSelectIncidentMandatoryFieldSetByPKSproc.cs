/*
 * Creates the SelectIncidentMandatoryFieldSetByPK procedure from an IncidentSprocs script and then
 * calls base.Up, so the AddSprocMigration step runs once the procedure named by SprocName exists.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_10
{
    [Migration(20110510095005)]
    public class M20110510095005_AddSelectIncidentMandatoryFieldSetByPKSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(IncidentSprocs.SSelectIncidentMandatoryFieldSetByPK);
            
            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectIncidentMandatoryFieldSetByPK"; }
        }
    }
}
