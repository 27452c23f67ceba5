/*
 * Runs the Admin.SAlterSelectOccurrenceRoutedRecipientsFixDuplicates script. Its version is later
 * than 20111221140822, so it is applied after that one whenever both are pending.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_20
{
    using System;
    using Migrator.Framework;

    [Migration(20111221145709)]
    public class M20111221145709_SAlterSelectOccurrenceRoutedRecipientsFixDuplicates : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAlterSelectOccurrenceRoutedRecipientsFixDuplicates);
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
