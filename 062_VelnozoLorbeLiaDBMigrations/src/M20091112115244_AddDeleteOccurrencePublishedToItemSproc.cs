#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
	/// <summary>
	/// Summary description for M20091112115244_AddDeleteOccurrencePublishedToItemSproc
	/// </summary>
	[Migration(20091112115244)]
	public class M20091112115244_AddDeleteOccurrencePublishedToItemSproc : AddSprocMigration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// The class name says Occurrence, but the script and SprocName both refer to the
			// folder published-to-item procedure.
			Database.ExecuteNonQuery(OccurrenceFolders.SAddDeleteOccurrenceFolderPublishedToItemSproc);
			base.Up();
		}

		/// <summary>
		/// Sproc name.
		/// </summary>
		protected override string SprocName
		{
			// Must match the procedure name the script creates.
			get { return "DeleteOccurrenceFolderPublishedToItemByPK"; }
		}

		#endregion
	}
}
