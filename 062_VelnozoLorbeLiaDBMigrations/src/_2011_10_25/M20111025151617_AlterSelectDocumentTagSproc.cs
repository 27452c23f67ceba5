/*
 * Runs the Documents resource script SAlterSelectDocumentTagSproc, altering the tag selection
 * procedure; its version follows the CreatedDate column migration.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_10_25
{
    [Migration( 20111025151617 )]
    public class M20111025151617_AlterSelectDocumentTagSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Documents.SAlterSelectDocumentTagSproc );
        }

        public override void Down()
        {

        }
    }
}
