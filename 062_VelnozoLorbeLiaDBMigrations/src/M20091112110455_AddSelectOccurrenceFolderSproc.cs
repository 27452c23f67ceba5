#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
	/// <summary>
	/// Summary description for M20091112110455_AddSelectOccurrenceFolderSproc
	/// </summary>
	[Migration(20091112110455)]
	public class M20091112110455_AddSelectOccurrenceFolderSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// Creates the procedure; base.Up then works with the name SprocName returns.
			Database.ExecuteNonQuery(OccurrenceFolders.SAddSelectOccurrenceFolderSproc);
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// Must match the procedure name in the script.
			get { return "SelectOccurrenceFolderByPK"; }
		}

		#endregion
	}
}
