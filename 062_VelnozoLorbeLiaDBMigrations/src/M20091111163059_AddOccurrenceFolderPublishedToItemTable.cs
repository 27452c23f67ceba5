/*
 * Creates OccurrenceFolderPublishedToItem and drops it on rollback. Each row ties an
 * OccurrenceFolder ID to a PersonID and a GroupID. After the identity key is added, Up creates one
 * index and one foreign key per reference column, pointing at OccurrenceFolder, Person and
 * [Group].
 */
#region Using Directives

using System.Data;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
	/// <summary>
	/// Summary description for M20091111163059_AddOccurrenceFolderPublishedToItemTable
	/// </summary>
	[Migration(20091111163059)]
	public class M20091111163059_AddOccurrenceFolderPublishedToItemTable : Migration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// None of the three reference columns is NotNull. A row may fill PersonID, GroupID or
			// both, and leave the rest null.
			Database.AddTable("OccurrenceFolderPublishedToItem",
				new Column("ID", DbType.Int32, ColumnProperty.Identity),
				new Column("OccurrenceFolderID", DbType.Int32),
				new Column("PersonID", DbType.Int32),
				new Column("GroupID", DbType.Int32)
				);
			Database.AddPrimaryKey("PK_OccurrenceFolderPublishedToItem", "OccurrenceFolderPublishedToItem", "ID");

			// The index names OccurrenceFolder and Person are also used on other tables. SQL
			// Server scopes index names to their table, so they do not clash.
			Database.ExecuteNonQuery("CREATE INDEX OccurrenceFolder ON OccurrenceFolderPublishedToItem (OccurrenceFolderID)");
			Database.ExecuteNonQuery("CREATE INDEX Person ON OccurrenceFolderPublishedToItem (PersonID)");
			// GROUP is a reserved word in T-SQL. For that reason both the index name here and the
			// referenced table name below are bracketed.
			Database.ExecuteNonQuery("CREATE INDEX [Group] ON OccurrenceFolderPublishedToItem (GroupID)");

			Database.AddForeignKey("OccurrenceFolder_OccurrenceFolderPublishedItemID", "OccurrenceFolderPublishedToItem", "OccurrenceFolderID", "OccurrenceFolder", "ID");
			Database.AddForeignKey("Person_OccurrenceFolderPublishedToItem", "OccurrenceFolderPublishedToItem", "PersonID", "Person", "ID");
			Database.AddForeignKey("Person_OccurrenceFolderPublishGroup_OccurrenceFolderPublishedToItemedToItem", "OccurrenceFolderPublishedToItem", "GroupID", "[Group]", "ID");
		}

		/// <summary>
		/// Implement down action to remove the reference table.
		/// </summary>
		public override void Down()
		{
			Database.RemoveTable("OccurrenceFolderPublishedToItem");
		}

		#endregion
	}
}
