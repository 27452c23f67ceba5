/*
 * Runs the Admin.SUpdateSelectAccountTemplateByPK script. Its version puts it after
 * 20111213094148, which adds AccountTemplate.OccurrenceRoutingEnabled.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_13
{
    using System;
    using Migrator.Framework;

    [Migration(20111213094443)]
    public class M20111213094443_UpdateSelectAccountTemplateByPK : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SUpdateSelectAccountTemplateByPK);
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
