/*
 * Creates the OccurrenceFolder table on upgrade and drops it on rollback. Up builds it in a fixed
 * order: the columns, then the primary key, a rowversion column added through raw SQL, two
 * indexes, and last the foreign keys into zFolderCategory and Person, which must already exist.
 */
#region Using Directives

using System.Data;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
	/// <summary>
	/// Summary description for M20091111140345_AddOccurrenceFolderTable
	/// </summary>
	[Migration(20091111140345)]
	public class M20091111140345_AddOccurrenceFolderTable : Migration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// Only ID and Name are constrained here: ID is an identity and Name is NotNull with a
			// limit of 200 characters, while every other column accepts null. Condition and
			// ViewInfo get a length of 1073741823 (2^30 − 1).
			Database.AddTable("OccurrenceFolder",
				new Column("ID", DbType.Int32, ColumnProperty.Identity),
				new Column("Name", DbType.String, 200, ColumnProperty.NotNull),
				new Column("Comment", DbType.String, 2000),
				new Column("FolderCategoryID", DbType.Int32),
				new Column("FolderType", DbType.Int32),
				new Column("Status", DbType.Int32),
				new Column("Condition", DbType.String, 1073741823),
				new Column("ViewInfo", DbType.String, 1073741823),
				new Column("CreatedByPersonID", DbType.Int32),
				new Column("DateCreated", DbType.DateTime),
				new Column("IsVisible", DbType.Boolean),
				new Column("LastModified", DbType.DateTime),
				new Column("RegisterViewType", DbType.Int32)
				);
			// The key is a separate step, added after the table exists.
			Database.AddPrimaryKey("PK_OccurrenceFolder", "OccurrenceFolder", "ID");

			// T-SQL ROWVERSION values are set and changed by the server on each insert or update
			// of a row, so inserts need not supply Version.
			Database.ExecuteNonQuery("ALTER TABLE OccurrenceFolder Add Version ROWVERSION");

			Database.ExecuteNonQuery("CREATE INDEX FolderCategory ON OccurrenceFolder (FolderCategoryID)");
			Database.ExecuteNonQuery("CREATE INDEX Person ON OccurrenceFolder (CreatedByPersonID)");

			// These fail unless zFolderCategory and Person already exist with an ID column to
			// reference.
			Database.AddForeignKey("FolderCategory_OccurrenceFolder", "OccurrenceFolder", "FolderCategoryID", "zFolderCategory", "ID");
			Database.AddForeignKey("Creator_OccurrenceFolder", "OccurrenceFolder", "CreatedByPersonID", "Person", "ID");
		}

		/// <summary>
		/// Implement down action to remove the reference table.
		/// </summary>
		public override void Down()
		{
			// Later migrations in this document add foreign keys into OccurrenceFolder and carry
			// higher version numbers.
			Database.RemoveTable("OccurrenceFolder");
		}

		#endregion
	}
}
