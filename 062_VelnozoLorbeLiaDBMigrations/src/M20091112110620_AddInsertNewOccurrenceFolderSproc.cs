#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
	/// <summary>
	/// Summary description for M20091112110620_AddInsertNewOccurrenceFolderSproc
	/// </summary>
	[Migration(20091112110620)]
	public class M20091112110620_AddInsertNewOccurrenceFolderSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// base.Up relies on this script having created the procedure named by SprocName.
			Database.ExecuteNonQuery(OccurrenceFolders.SAddInsertOccurrenceFolderSproc);
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// Keep equal to the procedure name the script creates.
			get { return "InsertNewOccurrenceFolder"; }
		}

		#endregion
	}
}
