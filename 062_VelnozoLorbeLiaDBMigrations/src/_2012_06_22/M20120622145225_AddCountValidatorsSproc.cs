/*
 * Runs the resource script for CountValidatorsByElementName, then calls the base Up, which sees
 * that name through SprocName; the script runs before the base step.
 */
namespace Velnozo.LorbeLia.DBMigrations._2012_06_22
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.Occurrences;
    [Migrator.Framework.Migration(20120622145225)]
    public class M20120622145225_AddCountValidatorsSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.SAddCountValidatorsSproc);

            base.Up();
        }

        protected override string SprocName
        {
            get { return "CountValidatorsByElementName"; }
        }
    }
}
