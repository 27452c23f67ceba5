/*
 * Creates the AssignIncidentMandatoryFieldSetToSource procedure from IncidentSprocs and then calls
 * base.Up, which follows the CREATE so that it acts on a procedure that already exists.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_11
{
    [Migration(20110511114012)]
    public class M20110511114012_AddAssignIncidentMandatoryFieldSetToSourceSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(IncidentSprocs.SAssignIncidentMandatoryFieldSetToSource);

            base.Up();
        }

        protected override string SprocName
        {
            get { return "AssignIncidentMandatoryFieldSetToSource"; }
        }
    }
}
