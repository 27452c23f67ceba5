/*
 * Creates the SelectOccurrenceMessages stored procedure from
 * Admin.SAddSelectOccurrenceMessagesSproc, then runs the base class Up.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_16
{
    using Migrator.Framework;

    [Migration(20111216151042)]
    public class M20111216151042_AddSelectOccurrenceMessages : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddSelectOccurrenceMessagesSproc);
            // Placed after the script, so a throwing script skips the base step entirely.
            base.Up();

        }

        protected override string SprocName
        {
            get
            {
                return "SelectOccurrenceMessages";
            }
        }
    }
}
