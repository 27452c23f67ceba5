/*
 * Creates CustomBranding, with ID as primary key, image and colour columns, and a Version column
 * added through raw SQL as a ROWVERSION, which SQL Server sets itself on each insert and update. A
 * separate, later migration then inserts the first row.
 */
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_24
{
    [Migration(20120724085338)]
    public class M20120724085338_AddCustomBrandingTable : Migration
    {
        public override void Up()
        {
            Database.AddTable("CustomBranding",
                              new Column("ID", DbType.Int32, ColumnProperty.NotNull),
                              new Column("ImageData", DbType.Binary, int.MaxValue),
                              new Column("ImageFileName", DbType.String, 260),
                              new Column("BackColour", DbType.Int32));
            Database.AddPrimaryKey("PK_CustomBranding", "CustomBranding", "ID");
            Database.ExecuteNonQuery("ALTER TABLE CustomBranding Add Version ROWVERSION");
        }

        public override void Down()
        {
            Database.RemoveTable("CustomBranding");
        }
    }

    [Migration(20120724105948)]
    public class M20120724105948_InsertDefaultCustomBrandingData : Migration
    {
        public override void Up()
        {
            // ID is supplied as 1 because the column has no identity property; a second insert
            // with ID 1 fails on the primary key.
            Database.Insert("CustomBranding", new[] { "ID", "BackColour" }, new[] { "1", "0" });
        }

        public override void Down()
        {
        }
    }
}
