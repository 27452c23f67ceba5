/*
 * Runs the Admin.SAlterSelectOccurrenceRoutedRecipients script, after
 * SelectOccurrenceRoutedRecipients is created at version 20111220151056. The class name says
 * Router where the resource key says Routed.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_20
{
    using System;
    using Migrator.Framework;

    [Migration(20111221140822)]
    public class M20111221140822_SAlterSelectOccurrenceRouterRecipientsWithMandatoryFilter : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAlterSelectOccurrenceRoutedRecipients);
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
