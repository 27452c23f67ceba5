/*
 * Points WorkloadMetric row 444 at a new count path, EquipmentItem.ActivityDefinition.ID, and sets
 * its RecordColumnName to ID.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20100303101121)]
    public class M20100303101121_UpdateActivityTypeOwnerOwnershipMetric : Migration
    {
        private string mTableName = "WorkloadMetric";
        private int mId = 444;

        #region Migration Members

        public override void Up()
        {
            // Both values are literals rather than resources. mId feeds only the filter, which
            // string.Format turns into "ID = 444".
            Database.Update(
                mTableName,
                new string[]
                {
                    "CountElement",
                    "RecordColumnName"
                },
                new string[]
                { 
                    "EquipmentItem.ActivityDefinition.ID", 
                    "ID" 
                },
                string.Format("ID = {0}", mId));
        }

        public override void Down()
        {
        }

        #endregion
    }
}
