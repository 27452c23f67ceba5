/*
 * Calls BinaryColumnDataComparer.Compare with the database, the Messaging query that selects the
 * audit observation deleted message body and a Messaging resource value. The updated body script
 * runs only on a true result.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_11_19
{
    [Migration(20101119150658)]
    public class M20101119150658_UpdateAuditObservationDeletedMessageBodyBC7949 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            if (BinaryColumnDataComparer.Compare(Database, Messaging.SAuditObservationDeletedMessageSelectBodyQuery, Messaging.AuditObservationDeletedMessageBodyDefectiveBC7949))
            {
                Database.ExecuteNonQuery(Messaging.UpdatedAuditDeletedMessageBodyBC7949);
            }
        }

        public override void Down()
        {
        }

        #endregion
    }
}
