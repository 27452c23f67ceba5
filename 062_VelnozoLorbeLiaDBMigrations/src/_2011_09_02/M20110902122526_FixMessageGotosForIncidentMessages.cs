/*
 * Sets IncludeGoTo to 3 on the MessageSettings rows with IDs 96 and 97, one Update call per row.
 * Other rows are untouched, and a missing ID simply updates nothing.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_09_02
{
    using System;
    using Migrator.Framework;

    [Migration( 20110902122526 )]
    public class M20110902122526_FixMessageGotosForIncidentMessages : Migration
    {
        public override void Up()
        {
            Database.Update( "MessageSettings", new[] { "IncludeGoTo" }, new[] { "3" }, "ID = 96" );
            Database.Update( "MessageSettings", new[] { "IncludeGoTo" }, new[] { "3" }, "ID = 97" );
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
