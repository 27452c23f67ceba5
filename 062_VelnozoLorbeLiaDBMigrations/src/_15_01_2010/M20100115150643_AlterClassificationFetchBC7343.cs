#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations._15_01_2010
{
	/// <summary>
	/// Summary description for M20100115150643_AlterClassificationFetchBC7343
	/// </summary>
	[Migration(20100115150643)]
	public class M20100115150643_AlterClassificationFetchBC7343 : Migration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// Alters the fetch procedure. There is no Down action, so the change stays after a
			// rollback.
			Database.ExecuteNonQuery(OccurrenceIncidentSprocs.FetchClassificationBC7343);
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
