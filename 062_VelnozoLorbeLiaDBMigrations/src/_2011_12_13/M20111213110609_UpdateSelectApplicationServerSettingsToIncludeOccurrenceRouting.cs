/*
 * Runs the Admin.ServerSettingsIncludeOccurrenceRouting SQL script as a single step, after the
 * AccountTemplate migrations from 20111213094148 to 20111213094526.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_13
{
    using System;
    using Migrator.Framework;

    [Migration(20111213110609)]
    public class M20111213110609_UpdateSelectApplicationServerSettingsToIncludeOccurrenceRouting : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.ServerSettingsIncludeOccurrenceRouting);
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
