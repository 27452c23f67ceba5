/*
 * Adds two settings tables keyed to RouteTarget. xRouteTargetActionSetting links an ActionID to a
 * route target with an Enabled flag, and xRouteTargetEscalationSetting links an EscalationID with
 * a required Threshold. Each table's foreign keys are created right after it, and neither table
 * gets an index or a key of its own.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_12
{
    using System;
    using Migrator.Framework;
    using System.Data;

    [Migration(20120112110000)]
    public class M20120112110000_AddxRouteTargetActionEscalationSettings : Migration
    {
        public override void Up()
        {
            Database.AddTable("xRouteTargetActionSetting",
                              new Column("ActionID", DbType.Int32, ColumnProperty.NotNull),
                              new Column("RouteTargetID", DbType.Int32, ColumnProperty.NotNull),
                              new Column("Enabled", DbType.Boolean)
                );
            // ActionID is tied to WorkloadMetric.ID, and EscalationID below is tied to
            // Escalation.ID, so both of those tables must already exist.
            Database.AddForeignKey("xRouteTargetActionSetting_ActionID", "xRouteTargetActionSetting", "ActionID", "WorkloadMetric", "ID");
            Database.AddForeignKey("xRouteTargetActionSetting_RouteTargetID", "xRouteTargetActionSetting", "RouteTargetID", "RouteTarget", "ID");

            // Apart from the two IDs, Threshold is the only NotNull column, and Enabled is given
            // no column property.
            Database.AddTable("xRouteTargetEscalationSetting",
                              new Column("EscalationID", DbType.Int32, ColumnProperty.NotNull),
                              new Column("RouteTargetID", DbType.Int32, ColumnProperty.NotNull),
                              new Column("Threshold", DbType.Int32, ColumnProperty.NotNull),
                              new Column("Enabled", DbType.Boolean)
                );
            Database.AddForeignKey("xRouteTargetEscalationSetting_EscalationID", "xRouteTargetEscalationSetting", "EscalationID", "Escalation", "ID");
            Database.AddForeignKey("xRouteTargetEscalationSetting_RouteTargetID", "xRouteTargetEscalationSetting", "RouteTargetID", "RouteTarget", "ID");
       }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
