/*
 * Replaces NULL PredefinedResponseResult values in AuditChecklistQuestion with '0', then adds the
 * AuditChecklistQuestionDefaultResponse constraint, which defaults that column to '0'.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_08_30
{
    using System;
    using Migrator.Framework;

    [Migration(20110830140804)]
    public class M20110830140804_FixChecklistQuestionsOnUpdate : Migration
    {
        public override void Up()
        {
            // A default constraint only fills in values on later inserts, so existing NULL rows
            // have to be set here, before it is added.
            Database.Update( "AuditChecklistQuestion", new[] { "PredefinedResponseResult" },
                new[] { "0" }, "PredefinedResponseResult IS NULL" );

            Database.ExecuteNonQuery( "ALTER TABLE AuditChecklistQuestion WITH NOCHECK ADD CONSTRAINT AuditChecklistQuestionDefaultResponse DEFAULT '0' FOR PredefinedResponseResult" );
        }

        public override void Down()
        {
            throw new NotImplementedException();
        }
    }
}
