/*
 * Runs the Admin.SAlterSelectOccurrenceRoutedRecipientsFixReferenceGroups10_01_2012 script. It has
 * the highest version of the migrations here named for SelectOccurrenceRoutedRecipients, so it is
 * applied after them.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_10
{
    using System;
    using Migrator.Framework;

    [Migration(20120110134340)]
    public class M20120110134340_AlterSelectOccurrenceRoutedRecipients : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAlterSelectOccurrenceRoutedRecipientsFixReferenceGroups10_01_2012);
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
