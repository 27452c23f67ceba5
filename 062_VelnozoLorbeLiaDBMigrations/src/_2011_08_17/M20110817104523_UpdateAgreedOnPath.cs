/*
 * Renames the CustomFieldInfo row whose Path is 'Audit.AgreedOn' to 'Audit.AgreedOnDate'. It first
 * reads that row's ID, then updates the row by ID.
 */
using System;
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_08_17
{
    [Migration(20110817104523)]
    public class M20110817104523_UpdateAgreedOnPath : Migration
    {
        public override void Up()
        {
            var customFieldId = 0;
            using ( var r = Database.Select( "ID", "CustomFieldInfo", "Path='Audit.AgreedOn'" ) )
            {
                // Only the first row returned is read, so if several rows share the old path, only
                // that one is renamed.
                r.Read();
                customFieldId = r.GetInt32( 0 );
            }
            Database.Update( "CustomFieldInfo", new[] { "Path" }, new[] { "Audit.AgreedOnDate" }, string.Format( "ID = {0}", customFieldId ) );
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
