#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
	/// <summary>
	/// Summary description for M20091112114810_AddSelectOccurrenceFolderPublishedToItemsSproc
	/// </summary>
	[Migration(20091112114810)]
	public class M20091112114810_AddSelectOccurrenceFolderPublishedToItemsSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// base.Up relies on the script having created the procedure named below.
			Database.ExecuteNonQuery(OccurrenceFolders.SAddSelectOccurrenceFolderPublishedToItemsSproc);
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// Keep identical to the name defined in the script.
			get { return "SelectOccurrenceFolderPublishedToItemsByFolderID"; }
		}

		#endregion
	}
}
