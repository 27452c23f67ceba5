/*
 * Creates the InsertNewIncidentMandatoryFieldSet procedure and then runs the AddSprocMigration
 * base Up; the order matters because the base works with the name that SprocName returns.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_10
{
    [Migration(20110510095752)]
    public class M20110510095752_AddInsertMandatoryFieldSetSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(IncidentSprocs.SInsertNewIncidentMandatoryFieldSet);
            
            base.Up();
        }

        protected override string SprocName
        {
            get { return "InsertNewIncidentMandatoryFieldSet"; }
        }
    }
}
