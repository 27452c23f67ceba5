#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
	/// <summary>
	/// Summary description for M20091112112340_AddSelectOccurrenceFolderOccurrencesSproc
	/// </summary>
	[Migration(20091112112340)]
	public class M20091112112340_AddSelectOccurrenceFolderOccurrencesSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// Creates the procedure; base.Up afterwards works with the name from SprocName.
			Database.ExecuteNonQuery(OccurrenceFolders.SAddSelectOccurrenceFolderOccurrencesSproc);
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// Must equal the procedure name that the script creates.
			get { return "SelectOccurrenceFolderOccurrencesByFolderID"; }
		}

		#endregion
	}
}
