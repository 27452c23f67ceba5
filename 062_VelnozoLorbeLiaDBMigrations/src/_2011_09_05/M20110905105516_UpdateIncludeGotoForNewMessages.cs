/*
 * Sets IncludeGoTo to 3 on the MessageSettings rows with IDs 146 and 147, using one Update per
 * row. Migration 20110909105304 later changes the Format of these same two rows.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_09_05
{
    using System;
    using Migrator.Framework;

    [Migration( 20110905105516 )]
    public class M20110905105516_UpdateIncludeGotoForNewMessages : Migration
    {
        public override void Up()
        {
            Database.Update( "MessageSettings", new[] { "IncludeGoTo" }, new[] { "3" }, "ID = 146" );
            Database.Update( "MessageSettings", new[] { "IncludeGoTo" }, new[] { "3" }, "ID = 147" );
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
