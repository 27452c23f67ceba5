/*
 * Passes the database, the Messaging select-body query for audit observation raised messages and a
 * Messaging resource value to BinaryColumnDataComparer.Compare. The update script runs only when
 * Compare returns true; otherwise Up changes nothing.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_11_19
{
    [Migration(20101119103008)]
    public class M20101119103008_UpdateAuditObservationAddedMessageBodyBC7948 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            if (BinaryColumnDataComparer.Compare(Database, Messaging.SAuditObservationRaisedMessageSelectBodyQuery, Messaging.AuditObservationRaisedMessageBodyDefectiveBC7948))
            {
                Database.ExecuteNonQuery(Messaging.UpdatedAuditObservationRaisedBody);
            }
        }

        public override void Down()
        {
        }

        #endregion
    }
}
