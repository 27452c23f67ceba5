/*
 * Runs the Documents resource script for UpdateDocumentTagByPK, then the AddSprocMigration base
 * Up; the SprocName override returns the name UpdateDocumentTagByPK to the base class.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_10_20
{
    [Migration( 20111020135823 )]
    public class M20111020135823_AddUpdateDocumentTagSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Documents.SAddUpdateDocumentTagSproc );
            base.Up();
        }

        protected override string SprocName
        {
            get { return "UpdateDocumentTagByPK"; }
        }
    }
}
