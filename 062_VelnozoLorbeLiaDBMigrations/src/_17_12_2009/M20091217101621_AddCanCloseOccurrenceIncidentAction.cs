#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations._17_12_2009
{
	/// <summary>
	/// Summary description for M20091217101621_AddCanCloseOccurrenceIncidentAction
	/// </summary>
	[Migration(20091217101621)]
	public class M20091217101621_AddCanCloseOccurrenceIncidentAction : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// The resource is named StageAction while the procedure below is named Action. The
			// script must still create the procedure named by SprocName.
			Database.ExecuteNonQuery(ROIncidentBOs.SCalculateCanCloseOccurrenceIncidentStageAction);
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// Must match the procedure name in the script, since the base class works with this
			// value.
			get { return "CalculateCanCloseOccurrenceIncidentAction"; }
		}

		#endregion
	}
}
