using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_24
{
    [Migration(20100224152454)]
    public class M20100224152454_AddRevisionColumnToOccurrenceIncidentTable : Migration
    {
        public override void Up()
        {
            // The column is nullable, so existing incidents have no revision. The index is created
            // before the foreign key. Down removes the key and the index before the column.
            Database.AddColumn("OccurrenceIncident", "RevisionID", DbType.Int32);
            Database.ExecuteNonQuery("CREATE INDEX Revision ON OccurrenceIncident (RevisionID)");
            Database.AddForeignKey("Revision_OccurrenceIncidentFolder", "OccurrenceIncident", "RevisionID", "Revision", "ID");
            
        }

        public override void Down()
        {
            Database.RemoveForeignKey("OccurrenceIncident", "Revision_OccurrenceIncidentFolder");
            Database.ExecuteNonQuery("DROP INDEX Revision ON OccurrenceIncident");
            Database.RemoveColumn("OccurrenceIncident", "RevisionID");
        }
    }
}
