/*
 * Runs the Documents resource script for DeleteDocumentTagByPK, then calls the AddSprocMigration
 * base Up; the SprocName override returns that procedure name to the base class.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_10_20
{
    [Migration( 20111020135911 )]
    public class M20111020135911_AddDeleteDocumentTagSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Documents.SAddDeleteDocumentTagSproc );
            base.Up();
        }

        protected override string SprocName
        {
            get { return "DeleteDocumentTagByPK"; }
        }
    }
}
