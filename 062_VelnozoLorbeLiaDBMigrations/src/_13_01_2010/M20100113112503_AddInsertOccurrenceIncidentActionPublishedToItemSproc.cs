/*
 * Installs InsertNewOccurrenceIncidentActionFolderPublishedToItem from the
 * OccurrenceIncidentActionFolders resource, then runs AddSprocMigration's step. Down is inherited.
 */
#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations._13_01_2010
{
	/// <summary>
	/// Summary description for M20100113112503_AddInsertOccurrenceIncidentActionPublishedToItemSproc
	/// </summary>
	[Migration(20100113112503)]
	public class M20100113112503_AddInsertOccurrenceIncidentActionPublishedToItemSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// The resource member's name says IncidentStage while SprocName says IncidentAction.
			// Both are used as they stand.
			Database.ExecuteNonQuery(OccurrenceIncidentActionFolders.SAddInsertOccurrenceIncidentStageFolderPublishedToItemSproc);
			// Runs after the script has executed.
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			get { return "InsertNewOccurrenceIncidentActionFolderPublishedToItem"; }
		}

		#endregion
	}
}
