/*
 * Creates xOccurrenceFolderOccurrence, a link table that pairs OccurrenceFolder IDs with
 * Occurrence IDs, and drops it on rollback. Up needs OccurrenceFolder, built by M20091111140345,
 * and Occurrence to exist before its foreign keys are added.
 */
#region Using Directives

using System.Data;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
	/// <summary>
	/// Summary description for M20091111162132_AddxOccurrenceFolderOccurrenceTable
	/// </summary>
	[Migration(20091111162132)]
	public class M20091111162132_AddxOccurrenceFolderOccurrenceTable : Migration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// Both columns are flagged PrimaryKey, which forms a composite key. A given folder and
			// occurrence pair can be stored only once, and inserting the same pair again fails.
			Database.AddTable("xOccurrenceFolderOccurrence",
				new Column("OccurrenceFolderID", DbType.Int32, ColumnProperty.PrimaryKey),
				new Column("OccurrenceID", DbType.Int32, ColumnProperty.PrimaryKey)
			);

			// One single-column index per side serves lookups from either end of the link.
			Database.ExecuteNonQuery("CREATE INDEX Occurrence ON xOccurrenceFolderOccurrence (OccurrenceID)");
			Database.ExecuteNonQuery("CREATE INDEX OccurrenceFolder ON xOccurrenceFolderOccurrence (OccurrenceFolderID)");

			Database.AddForeignKey("OccurrenceFolder_OccurrenceFolderOccurrence", "xOccurrenceFolderOccurrence", "OccurrenceFolderID", "OccurrenceFolder", "ID");
			Database.AddForeignKey("Occurrence_OccurrenceFolderOccurrence", "xOccurrenceFolderOccurrence", "OccurrenceID", "Occurrence", "ID");
		}

		/// <summary>
		/// Implement down action to remove the reference table.
		/// </summary>
		public override void Down()
		{
			Database.RemoveTable("xOccurrenceFolderOccurrence");
		}

		#endregion
	}
}
