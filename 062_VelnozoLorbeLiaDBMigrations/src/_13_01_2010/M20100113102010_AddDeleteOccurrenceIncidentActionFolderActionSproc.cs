/*
 * Executes the OccurrenceIncidentActionFolders script for
 * DeleteOccurrenceIncidentActionFolderActionByPK, then the AddSprocMigration step. No Down is
 * defined, so rollback is inherited.
 */
#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations._13_01_2010
{
	/// <summary>
	/// Summary description for M20100113102010_AddDeleteOccurrenceIncidentActionFolderActionSproc
	/// </summary>
	[Migration(20100113102010)]
	public class M20100113102010_AddDeleteOccurrenceIncidentActionFolderActionSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			Database.ExecuteNonQuery(OccurrenceIncidentActionFolders.SAddDeleteOccurrenceIncidentActionFolderActionSproc);
			// Placed after the script so the base step sees it applied.
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// Returned to AddSprocMigration through the SprocName override.
			get { return "DeleteOccurrenceIncidentActionFolderActionByPK"; }
		}

		#endregion
	}
}
