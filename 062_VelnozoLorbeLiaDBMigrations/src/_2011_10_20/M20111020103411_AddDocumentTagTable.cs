/*
 * Creates DocumentTag with an identity ID, a RevisionID column and three 200-character text
 * columns, then links RevisionID to Revision.ID through the Revision_DocumentTag foreign key. Down
 * drops the table.
 */
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_10_20
{
    [Migration( 20111020103411 )]
    public class M20111020103411_AddDocumentTagTable : Migration
    {
        private const string TableName = "DocumentTag";
        /// <summary>
        /// Serves both as the column name in the new table and as the source column of the foreign
        /// key, so the two stay in step.
        /// </summary>
        private const string ForeignKey = "RevisionID";

        public override void Up()
        {
            Database.AddTable( TableName,
                new Column( "ID", DbType.Int32, ColumnProperty.PrimaryKeyWithIdentity ),
                new Column( ForeignKey, DbType.Int32, ColumnProperty.ForeignKey ),
                new Column( "TagSource", DbType.String, 200 ),
                new Column( "TagReference", DbType.String, 200 ),
                new Column( "TagText", DbType.String, 200 )
                );

            Database.AddForeignKey( "Revision_DocumentTag", TableName, ForeignKey, "Revision", "ID" );
        }

        public override void Down()
        {
            Database.RemoveTable( TableName );
        }
    }
}
