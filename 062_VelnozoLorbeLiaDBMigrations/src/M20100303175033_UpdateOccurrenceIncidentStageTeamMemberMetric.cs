/*
 * Replaces the Condition text of WorkloadMetric row 447 with a later resource version,
 * SOccurrenceIncidentStageTeamMemberCondition2.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations
{
    [Migration(20100303175033)]
    public class M20100303175033_UpdateOccurrenceIncidentStageTeamMemberMetric : Migration
    {
        private const string mTableName = "WorkloadMetric";
        private const int mId = 447;

        #region Migration Members

        public override void Up()
        {
            // One column and one value are passed. The filter formats mId into "ID = 447", so no
            // other metric row is touched.
            Database.Update(
                mTableName,
                new string[]
                {
                    "Condition"
                },
                new string[]
                { 
                    Resources.Workload.SOccurrenceIncidentStageTeamMemberCondition2
                },
                string.Format("ID = {0}", mId));
        }

        public override void Down()
        {
        }

        #endregion
    }
}
