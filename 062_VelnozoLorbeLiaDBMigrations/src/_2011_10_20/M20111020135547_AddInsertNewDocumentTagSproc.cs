/*
 * Runs the Documents resource script for the InsertNewDocumentTag procedure and then the
 * AddSprocMigration base Up; SprocName returns that procedure name to the base class.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_10_20
{
    [Migration( 20111020135547 )]
    public class M20111020135547_AddInsertNewDocumentTagSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Documents.SAddInsertNewDocumentTagSproc );
            base.Up();
        }

        protected override string SprocName
        {
            get { return "InsertNewDocumentTag"; }
        }
    }
}
