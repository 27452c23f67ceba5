/*
 * Runs the Documents resource script SAlterInsertNewDocumentTagSproc, which alters the insert
 * procedure after the CreatedDate column has been added.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_10_25
{
    [Migration( 20111025151616 )]
    public class M20111025151616_AlterInsertNewDocumentTagSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Documents.SAlterInsertNewDocumentTagSproc );
        }

        public override void Down()
        {

        }
    }
}
