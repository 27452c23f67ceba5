/*
 * Installs SelectROOccurrenceIncidentFindingsByOccurrenceIncidentStageID from the ROIncidentBOs
 * resource, then runs the AddSprocMigration step. No Down override is present, so rollback is the
 * base class's.
 */
#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations._17_12_2009
{
	/// <summary>
	/// Summary description for M20091217153114_AddSelectROOccurrenceIncidentFindingsByOccurrenceIncidentStageID
	/// </summary>
	[Migration(20091217153114)]
	public class M20091217153114_AddSelectROOccurrenceIncidentFindingsByOccurrenceIncidentStageID : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			Database.ExecuteNonQuery(ROIncidentBOs.SAddSelectROOccurrenceIncidentFindingsByOccurrenceIncidentStageID);
			// Called after ExecuteNonQuery, so the base step works on the database with the script
			// applied.
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// The procedure name AddSprocMigration reads through SprocName.
			get { return "SelectROOccurrenceIncidentFindingsByOccurrenceIncidentStageID"; }
		}

		#endregion
	}
}
