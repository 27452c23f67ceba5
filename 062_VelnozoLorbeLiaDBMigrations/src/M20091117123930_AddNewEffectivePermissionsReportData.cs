#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
	/// <summary>
	/// Summary description for M20091117123930_AddNewEffectivePermissionsReportData
	/// </summary>
	[Migration(20091117123930)]
	public class M20091117123930_AddNewEffectivePermissionsReportData : Migration
	{
		#region Overrides

		/// <summary>
		/// Migrate the database.
		/// </summary>
		public override void Up()
		{
			// Adds the report data. Down runs a separate delete script, so the two must agree on
			// which report they touch.
			Database.ExecuteNonQuery(Reports.PermissionsReport);
		}

		/// <summary>
		/// Delete the effective permissions report.
		/// </summary>
		public override void Down()
		{
			// Removes the report that Up added.
			Database.ExecuteNonQuery(Reports.SDeleteEffectivePermissionReport);
		}

		#endregion
	}
}
