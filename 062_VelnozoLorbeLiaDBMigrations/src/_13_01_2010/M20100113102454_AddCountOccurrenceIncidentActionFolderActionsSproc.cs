/*
 * Adds CountOccurrenceIncidentActionFolderActions by running its OccurrenceIncidentActionFolders
 * script, followed by the AddSprocMigration step. Rollback is the base class's Down.
 */
#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations._13_01_2010
{
	/// <summary>
	/// Summary description for M20100113102454_AddCountOccurrenceIncidentActionFolderActionsSproc
	/// </summary>
	[Migration(20100113102454)]
	public class M20100113102454_AddCountOccurrenceIncidentActionFolderActionsSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			Database.ExecuteNonQuery(OccurrenceIncidentActionFolders.SAddCountOccurrenceIncidentActionFolderActions);
			// The inherited step runs only once the script has succeeded.
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// This name is what the base class gets from SprocName.
			get { return "CountOccurrenceIncidentActionFolderActions"; }
		}

		#endregion
	}
}
