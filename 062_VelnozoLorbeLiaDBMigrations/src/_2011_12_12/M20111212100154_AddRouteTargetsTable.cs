/*
 * Adds the RouteTarget table. Its identity ID gives each target its own key, and each row has a
 * required Route and an optional Person and [Group] reference. Foreign keys are added right after
 * the table, then an index on each referencing column. Later settings tables in this set point at
 * RouteTarget.ID.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_12
{
    using System;
    using System.Data;
    using Migrator.Framework;

    [Migration(20111212100154)]
    public class M20111212100154_AddRouteTargetsTable : Migration
    {
        public override void Up()
        {
            Database.AddTable("RouteTarget",
                                          new Column("ID", DbType.Int32, ColumnProperty.PrimaryKeyWithIdentity),
                                          new Column("RouteID", DbType.Int32, ColumnProperty.NotNull),
                                          new Column("PersonID",     DbType.Int32, ColumnProperty.Null),
                                          new Column("ReferenceGroupID", DbType.Int32, ColumnProperty.Null)
                );

            Database.AddForeignKey("RouteTarget_Route", "RouteTarget", "RouteID", "Route", "ID");
            Database.AddForeignKey("RouteTarget_Person", "RouteTarget", "PersonID", "Person", "ID");
            // Group is bracketed because GROUP is a reserved SQL word.
            Database.AddForeignKey("RouteTarget_ReferenceGroup", "RouteTarget", "ReferenceGroupID", "[Group]", "ID");
            Database.ExecuteNonQuery("CREATE INDEX RouteTarget ON RouteTarget (RouteID)");
            Database.ExecuteNonQuery("CREATE INDEX RouterTarget_Person ON RouteTarget (PersonID)");
            Database.ExecuteNonQuery("CREATE INDEX RouterTargetGroup ON RouteTarget (ReferenceGroupID)");
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
