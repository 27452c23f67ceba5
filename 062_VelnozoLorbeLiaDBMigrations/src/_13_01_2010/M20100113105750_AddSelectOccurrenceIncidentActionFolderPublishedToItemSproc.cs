/*
 * Runs the OccurrenceIncidentActionFolders script that adds
 * SelectOccurrenceIncidentActionFolderPublishedToItemsByFolderID, then the shared
 * AddSprocMigration step. With no Down here, rollback is inherited.
 */
#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations._13_01_2010
{
	/// <summary>
	/// Summary description for M20100113105750_AddSelectOccurrenceIncidentActionFolderPublishedToItemSproc
	/// </summary>
	[Migration(20100113105750)]
	public class M20100113105750_AddSelectOccurrenceIncidentActionFolderPublishedToItemSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			Database.ExecuteNonQuery(OccurrenceIncidentActionFolders.SAddSelectOccurrenceIncidentActionFolderPublishedToItemsSproc);
			// Base step after the script, so it sees the created procedure.
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// The name passed to AddSprocMigration through the override.
			get { return "SelectOccurrenceIncidentActionFolderPublishedToItemsByFolderID"; }
		}

		#endregion
	}
}
