/*
 * Sets RegisterViewType to 1 on ten WorkloadMetric rows listed by ID, and clears it to null for
 * the same ten rows on rollback.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._21_12_2009
{
  [Migration(20091221141130)]
  public class M20091221141130_UpdateIncidentWorkloadMetricRegister : Migration
  {

    public override void Up()
    {
      // The integer reaches the database as the string "1", through ToString.
      int NewSPLRegister = 1;
      Database.Update("WorkloadMetric",
        new string[] { "RegisterViewType" },
        new string[] { NewSPLRegister.ToString() },
        "[ID] IN (404, 407, 410, 411, 412, 415, 416, 422, 431, 432)");
    }

    public override void Down()
    {
      Database.Update("WorkloadMetric",
        new string[] { "RegisterViewType" },
        new string[] { null },
        "[ID] IN (404, 407, 410, 411, 412, 415, 416, 422, 431, 432)");
    }
  }
}
