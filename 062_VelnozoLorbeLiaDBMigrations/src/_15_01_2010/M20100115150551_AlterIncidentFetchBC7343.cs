#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations._15_01_2010
{
	/// <summary>
	/// Summary description for M20100115150551_AlterIncidentFetchBC7343
	/// </summary>
	[Migration(20100115150551)]
	public class M20100115150551_AlterIncidentFetchBC7343 : Migration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// Alters the fetch procedure. Down is empty, so a rollback keeps the altered version.
			Database.ExecuteNonQuery(OccurrenceIncidentSprocs.FetchIncidentBC7343);
		}

		/// <summary>
		/// No down action needed.
		/// </summary>
		public override void Down()
		{

		}
		#endregion
	}
}
