/*
 * Creates the SelectOccurrenceRoutedRecipients stored procedure from
 * Admin.SAddSelectOccurrenceRoutedRecipients, then runs the base class Up.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_20
{
    using Migrator.Framework;

    [Migration(20111220151056)]
    public class M20111220151056_AddSelectOccurrenceRoutedRecipientsSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAddSelectOccurrenceRoutedRecipients);
            base.Up();

        }

        protected override string SprocName
        {
            get
            {
                // Three later migrations in this set run Admin scripts whose names begin
                // SAlterSelectOccurrenceRoutedRecipients.
                return "SelectOccurrenceRoutedRecipients";
            }
        }
    }
}
