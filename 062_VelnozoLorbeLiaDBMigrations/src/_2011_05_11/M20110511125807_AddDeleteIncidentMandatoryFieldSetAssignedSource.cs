/*
 * Runs the IncidentSprocs script that removes a source type's field set assignment, then base.Up;
 * the base receives UnAssignIncidentMandatoryFieldSetFromSourceType from SprocName rather than the
 * class name.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_11
{
    [Migration(20110511125807)]
    public class M20110511125807_AddDeleteIncidentMandatoryFieldSetAssignedSource : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(IncidentSprocs.SAddDeleteIncidentMandatoryFieldSetAssignedSource);

            base.Up();
        }

        protected override string SprocName
        {
            get { return "UnAssignIncidentMandatoryFieldSetFromSourceType"; }
        }
    }
}
