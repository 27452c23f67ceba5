/*
 * Runs the Documents resource script for SelectDocumentTagsByRevisionID before calling the
 * AddSprocMigration base Up; the SprocName override returns that procedure name.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_10_20
{
    [Migration( 20111020135709 )]
    public class M20111020135709_AddSelectDocumentTagSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Documents.SAddSelectDocumentTagSproc );
            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectDocumentTagsByRevisionID"; }
        }
    }
}
