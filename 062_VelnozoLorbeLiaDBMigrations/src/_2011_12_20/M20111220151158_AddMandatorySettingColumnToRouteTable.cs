/*
 * Adds an Int32 column named Mandatory to the Route table, passing the extra argument 3 to
 * AddColumn. This code sets no value on existing rows.
 */
using System.Data;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_20
{
    using System;
    using Migrator.Framework;

    [Migration(20111220151158)]
    public class M20111220151158_AddMandatorySettingColumnToRouteTable : Migration
    {
        public override void Up()
        {
            Database.AddColumn("Route", "Mandatory", DbType.Int32, 3);
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
