#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
	/// <summary>
	/// Summary description for M20091112115055_AddInsertOccurrenceFolderPublishedToItemSproc
	/// </summary>
	[Migration(20091112115055)]
	public class M20091112115055_AddInsertOccurrenceFolderPublishedToItemSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// Creates the procedure before base.Up works with SprocName.
			Database.ExecuteNonQuery(OccurrenceFolders.SAddInsertOccurrenceFolderPublishedToItemSproc);
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// Must equal the procedure name in the script.
			get { return "InsertNewOccurrenceFolderPublishedToItem"; }
		}

		#endregion
	}
}
