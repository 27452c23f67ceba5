/*
 * Drops ModuleAttachmentOption and builds it again with an identity ID primary key, a module key,
 * two flags and a ROWVERSION Version column; any rows the table held are lost.
 */
using System;
using System.Data;
using Migrator.Framework;


namespace Velnozo.LorbeLia.DBMigrations._2011_05_24
{
    [Migration(20110524105651)]
    public class M20110524105651_RecreateModuleAttachmentOptionTable : Migration
    {
        private const string TableName = "ModuleAttachmentOption";

        public override void Up()
        {
            Database.RemoveTable(TableName);
            Database.AddTable(
                TableName,
               new Column("ID", DbType.Int32, ColumnProperty.Identity),
               new Column("ModuleKey", DbType.Int32),
               new Column("ForceEmbed", DbType.Boolean),
               new Column("DeleteOriginal", DbType.Boolean)
                );
            // The constraint name is the literal PK_TableName, not the table name.
            Database.AddPrimaryKey("PK_TableName", TableName, "ID");
            Database.ExecuteNonQuery("ALTER TABLE ModuleAttachmentOption Add Version ROWVERSION");
        }

        public override void Down()
        {
        }
    }
}
