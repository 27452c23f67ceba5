/*
 * Adds the unique constraint UIX_UniqueApprover on ApprovalItem over ApprovalCycleID and
 * NotifiedPersonID, and drops it by the same name on rollback.
 */
namespace Velnozo.LorbeLia.DBMigrations._05_02_2010
{
    using Migrator.Framework;

    [Migration(20100205155635)]
    public class M20100205155635_AddUniqueConstraintToApprovalItemTable : Migration
    {
        public override void Up()
        {
            // Creating the constraint fails if existing rows already repeat a pair.
            Database.AddUniqueConstraint("UIX_UniqueApprover", "ApprovalItem", new string[] { "ApprovalCycleID", "NotifiedPersonID" });
        }

        public override void Down()
        {
            Database.RemoveConstraint("ApprovalItem", "UIX_UniqueApprover");
        }
    }
}
