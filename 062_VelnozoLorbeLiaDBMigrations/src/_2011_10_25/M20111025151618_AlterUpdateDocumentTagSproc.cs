/*
 * Runs the Documents resource script SAlterUpdateDocumentTagSproc, altering the tag update
 * procedure; it is ordered after the CreatedDate column migration.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_10_25
{
    [Migration( 20111025151618 )]
    public class M20111025151618_AlterUpdateDocumentTagSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Documents.SAlterUpdateDocumentTagSproc );
        }

        public override void Down()
        {

        }
    }
}
