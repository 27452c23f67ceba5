#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
	/// <summary>
	/// Summary description for M20091112113043_AddDeleteOccurrenceFolderOccurrenceSproc
	/// </summary>
	[Migration(20091112113043)]
	public class M20091112113043_AddDeleteOccurrenceFolderOccurrenceSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// The script must define the procedure named by SprocName before base.Up runs.
			Database.ExecuteNonQuery(OccurrenceFolders.SAddDeleteOccurrenceFolderOccurrenceSproc);
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// Keep equal to the name in the script.
			get { return "DeleteOccurrenceFolderOccurrenceByPK"; }
		}

		#endregion
	}
}
