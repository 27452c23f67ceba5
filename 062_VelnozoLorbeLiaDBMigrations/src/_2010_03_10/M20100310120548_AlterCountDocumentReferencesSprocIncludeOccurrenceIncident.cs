/*
 * Runs the Documents resource script for counting document references through ExecuteNonQuery
 * during an upgrade. A downgrade through Down executes nothing.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_10
{
    [Migration(20100310120548)]
    public class M20100310120548_AlterCountDocumentReferencesSprocIncludeOccurrenceIncident : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.ExecuteNonQuery(Documents.SAlterCountDocumentReferencesIncludeIncidentReference);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
