#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
	/// <summary>
	/// Summary description for M20091215102231_CalculateCanReopenOccurrenceIncidentStage
	/// </summary>
	[Migration(20091215102231)]
	public class M20091215102231_CalculateCanReopenOccurrenceIncidentStage : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// The script must create the procedure named by SprocName, because base.Up works with
			// that name.
			Database.ExecuteNonQuery(ROIncidentBOs.SCalculateCanReopenOccurrenceIncidentStage);
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// Keep identical to the name in the script.
			get { return "CalculateCanReopenOccurrenceIncidentStage"; }
		}

		#endregion
	}
}
