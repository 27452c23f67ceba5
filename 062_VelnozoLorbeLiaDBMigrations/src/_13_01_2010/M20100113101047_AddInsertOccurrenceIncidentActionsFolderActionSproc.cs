/*
 * Runs the OccurrenceIncidentActionFolders script that adds
 * InsertNewOccurrenceIncidentActionFolderAction, then the shared AddSprocMigration step. Rollback
 * is left to the base class.
 */
#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations._13_01_2010
{
	/// <summary>
	/// Summary description for M20100113101047_AddInsertOccurrenceIncidentActionsFolderActionSproc
	/// </summary>
	[Migration(20100113101047)]
	public class M20100113101047_AddInsertOccurrenceIncidentActionsFolderActionSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			Database.ExecuteNonQuery(OccurrenceIncidentActionFolders.SAddInsertOccurrenceIncidentActionFolderActionSproc);
			// The base step comes second, after the script has executed.
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// The procedure name that AddSprocMigration receives for this migration.
			get { return "InsertNewOccurrenceIncidentActionFolderAction"; }
		}

		#endregion
	}
}
