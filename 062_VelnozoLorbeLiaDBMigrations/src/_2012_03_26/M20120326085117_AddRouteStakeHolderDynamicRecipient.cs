/*
 * Adds a "Route Stakeholder" DynamicRecipient for module 8 with ObjectPath
 * Route.Targets.[RouteTarget] and property PersonID. It has ApplyTo 2, no condition and is not a
 * manager recipient. Rollback is empty.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_26
{
	[Migration( 20120326085117 )]
	public class M20120326085117_AddRouteStakeHolderDynamicRecipient : Migration
	{
		public override void Up()
		{
			Database.Insert( "DynamicRecipient",
				new[] { "Name", "ObjectPath", "Properties", "ApplyTo", "ModuleID", "Condition", "IsManagerRecipient" },
				new[] { "Route Stakeholder", "Route.Targets.[RouteTarget]", "PersonID", "2", "8", null, "0" }
			);
		}

		public override void Down()
		{
		}
	}
}
