#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
	/// <summary>
	/// Summary description for M20091112111140_AddUpdateOccurrenceFolderSproc
	/// </summary>
	[Migration(20091112111140)]
	public class M20091112111140_AddUpdateOccurrenceFolderSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// Creates the procedure before base.Up works with the SprocName value.
			Database.ExecuteNonQuery(OccurrenceFolders.SAddUpdateOccurrenceFolderSproc);
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// Must match the name defined by the script.
			get { return "UpdateOccurrenceFolderByPK"; }
		}

		#endregion
	}
}
