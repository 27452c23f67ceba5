/*
 * Runs the Admin.SAlterInsertNewRoute script in one step, after Route.Mandatory has been added at
 * version 20111220151158.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_20
{
    using System;
    using Migrator.Framework;

    [Migration(20111221095845)]
    public class M20111221095845_UpdateInsertNewRoute : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Admin.SAlterInsertNewRoute);
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
