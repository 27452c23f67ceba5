/*
 * Sets RegisterViewType to 1 on WorkloadMetric rows 463 and 466 in a single update.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20100305130437)]
    public class M20100305130437_UpdateDraftDocumentOwnershipMetricRegisterViewTypes : Migration
    {
        private const string mTableName = "WorkloadMetric";
        #region Migration Members

        public override void Up()
        {
            // Row 466 was inserted with RegisterViewType 2 by migration 20100305113651, which has
            // a smaller version and runs first, so this overwrites that value. string.Format gets
            // no arguments here and returns the filter unchanged.
            Database.Update(
                mTableName,
                new string[]
                {
                    "RegisterViewType"
                },
                new string[]
                { 
                    "1"
                },
                string.Format("ID = 463 or ID = 466"));
        }

        public override void Down()
        {
        }

        #endregion
    }
}
