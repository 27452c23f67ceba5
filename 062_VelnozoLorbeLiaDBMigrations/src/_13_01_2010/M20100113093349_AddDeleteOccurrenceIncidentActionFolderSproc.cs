#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations._13_01_2010
{
	/// <summary>
	/// Summary description for M20100113093349_AddDeleteOccurrenceIncidentActionFolderSproc
	/// </summary>
	[Migration(20100113093349)]
	public class M20100113093349_AddDeleteOccurrenceIncidentActionFolderSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// Runs the script that creates the procedure. base.Up then works with the procedure
			// named by SprocName, so this script must create a procedure of that exact name.
			Database.ExecuteNonQuery(OccurrenceIncidentActionFolders.SAddDeleteOccurrenceIncidentActionFolderSproc);
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// Must match the procedure name inside the script exactly, because the base class
			// works with this name and not with the script.
			get { return "DeleteOccurrenceIncidentActionFolderByPK"; }
		}

		#endregion
	}
}
