/*
 * Runs the Admin.SUpdateUpdateAccountTemplateByPK SQL script as its only step. It is ordered after
 * migration 20111213094443.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_13
{
    using System;
    using Migrator.Framework;

    [Migration(20111213094526)]
    public class M20111213094526_SUpdateUpdateAccountTemplateByPK : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SUpdateUpdateAccountTemplateByPK);
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
