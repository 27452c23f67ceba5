#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
	/// <summary>
	/// Summary description for M20091112111435_AddDeleteOccurrenceFolderSproc
	/// </summary>
	[Migration(20091112111435)]
	public class M20091112111435_AddDeleteOccurrenceFolderSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// base.Up works with SprocName, so the script must create a procedure of exactly that
			// name.
			Database.ExecuteNonQuery(OccurrenceFolders.SAddDeleteOccurrenceFolderSproc);
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// Keep identical to the procedure name in the script.
			get { return "DeleteOccurrenceFolderByPK"; }
		}

		#endregion
	}
}
