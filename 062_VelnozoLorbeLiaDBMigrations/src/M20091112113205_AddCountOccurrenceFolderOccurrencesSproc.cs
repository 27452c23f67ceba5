#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
	/// <summary>
	/// Summary description for M20091112113205_AddCountOccurrenceFolderOccurrencesSproc
	/// </summary>
	[Migration(20091112113205)]
	public class M20091112113205_AddCountOccurrenceFolderOccurrencesSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// Creates the counting procedure; base.Up works with the name from SprocName.
			Database.ExecuteNonQuery(OccurrenceFolders.SAddCountOccurrenceFolderOccurrences);
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// Must match the procedure name the script creates.
			get { return "CountOccurrenceFolderOccurrences"; }
		}

		#endregion
	}
}
