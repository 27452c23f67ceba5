using System.Linq;
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_02
{
    /// <summary>
    /// The metric "New Occurrences" has become now obsolete with the new
    /// changes over at the assistant metrics. Therefore we needed to remove support for it.
    /// As it is only used in dashboards we decided to remove it from code and db
    /// considering it was never part of any public release.
    /// </summary>
    [Migration(20120302113500)]
    public class M20120302113500_DeleteNewOccurrencesMetric : Migration
    {
        public override void Up()
        {
            // The settings rows that point at metric 419 are removed before the metric itself, so
            // no setting is left referring to a deleted metric.
            base.Database.Delete("xRouteTargetActionSetting", "ActionID", "419");
            // This deletes the metric row after its dependent settings. Down restores neither.
            base.Database.Delete("WorkloadMetric", "ID", "419");
        }

        public override void Down()
        {
            // not needed as this was never released
        }
    }
}
