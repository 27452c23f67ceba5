#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations._13_01_2010
{
	/// <summary>
	/// Summary description for M20100113130805_AlterDeleteOccurrenceIncidentActionSproc
	/// </summary>
	[Migration(20100113130805)]
	public class M20100113130805_AlterDeleteOccurrenceIncidentActionSproc : Migration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// Replaces the existing procedure's definition. Down runs a separate script to put the
			// earlier definition back, so both scripts must be kept in step.
			Database.ExecuteNonQuery(OccurrenceIncidentActionFolders.SAlterDeleteOccurrenceIncidentActionSproc);
		}

		/// <summary>
		/// Undo the sproc alteration.
		/// </summary>
		public override void Down()
		{
			// Restores the procedure as it was before Up. This works only if the undo script
			// matches the definition that Up replaced.
			Database.ExecuteNonQuery(OccurrenceIncidentActionFolders.SUndoAlterDeleteOccurrenceIncidentActionSproc);
		}
		#endregion
	}
}
