/*
 * Installs SelectOccurrenceIncidentActionFolderActionsByFolderID from the
 * OccurrenceIncidentActionFolders resource, then runs the AddSprocMigration step. With no Down
 * override, the base class decides what rollback does.
 */
#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations._13_01_2010
{
	/// <summary>
	/// Summary description for M20100113100048_AddSelectOccurrenceIncidentActionFolderActionsSproc
	/// </summary>
	[Migration(20100113100048)]
	public class M20100113100048_AddSelectOccurrenceIncidentActionFolderActionsSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			Database.ExecuteNonQuery(OccurrenceIncidentActionFolders.SAddSelectOccurrenceIncidentActionFolderActionsSproc);
			// Follows the script so the base step runs against the new procedure.
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// Supplied to the base class through the SprocName override.
			get { return "SelectOccurrenceIncidentActionFolderActionsByFolderID"; }
		}

		#endregion
	}
}
