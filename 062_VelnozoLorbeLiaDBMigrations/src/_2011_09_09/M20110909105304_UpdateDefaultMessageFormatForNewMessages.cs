/*
 * Sets Format to 2 on the MessageSettings rows with IDs 146 and 147, the same rows whose
 * IncludeGoTo was set in migration 20110905105516.
 */
using System;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_09_09
{
    [Migration(20110909105304)]
    public class M20110909105304_UpdateDefaultMessageFormatForNewMessages : Migration
    {
        public override void Up()
        {
            Database.Update( "MessageSettings", new[] { "Format" }, new[] { "2" }, "ID = 146" );
            Database.Update( "MessageSettings", new[] { "Format" }, new[] { "2" }, "ID = 147" );
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
