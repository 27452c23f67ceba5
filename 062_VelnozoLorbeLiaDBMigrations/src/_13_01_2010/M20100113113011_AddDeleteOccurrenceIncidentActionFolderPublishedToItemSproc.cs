/*
 * Executes the script for DeleteOccurrenceIncidentActionFolderPublishedToItemByPK from
 * OccurrenceIncidentActionFolders, then the shared AddSprocMigration step. Rollback comes from the
 * base class.
 */
#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations._13_01_2010
{
	/// <summary>
	/// Summary description for M20100113113011_AddDeleteOccurrenceIncidentActionFolderPublishedToItemSproc
	/// </summary>
	[Migration(20100113113011)]
	public class M20100113113011_AddDeleteOccurrenceIncidentActionFolderPublishedToItemSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			Database.ExecuteNonQuery(OccurrenceIncidentActionFolders.SAddDeleteOccurrenceIncidentActionFolderPublishedToItemSproc);
			// The base step follows the script so it sees the procedure in place.
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// Handed to AddSprocMigration through the SprocName override.
			get { return "DeleteOccurrenceIncidentActionFolderPublishedToItemByPK"; }
		}

		#endregion
	}
}
