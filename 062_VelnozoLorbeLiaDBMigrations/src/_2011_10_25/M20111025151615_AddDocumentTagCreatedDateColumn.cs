/*
 * Adds a DateTime column named CreatedDate to DocumentTag, with no column property or default
 * value given to AddColumn.
 */
using System;
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_10_25
{
    [Migration(20111025151615)]
    public class M20111025151615_AddDocumentTagCreatedDateColumn : Migration
    {
        public override void Up()
        {
            Database.AddColumn( "DocumentTag", "CreatedDate", DbType.DateTime );
        }

        public override void Down()
        {

        }
    }
}
