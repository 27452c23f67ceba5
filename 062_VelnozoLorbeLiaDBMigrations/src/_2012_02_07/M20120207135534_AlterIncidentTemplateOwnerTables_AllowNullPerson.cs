/*
 * Makes PersonID nullable in all four location owner tables by running raw T-SQL ALTER TABLE
 * statements one after another.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_07;

[Migration(20120207135534)]
public class M20120207135534_AlterIncidentTemplateOwnerTables_AllowNullPerson : Migration
{
    public override void Up()
    {
        // The Person foreign keys stay in place, and foreign keys are not checked for NULL values,
        // so owner rows may now leave out a person.
        Database.ExecuteNonQuery("ALTER TABLE xLocationOccurrenceIncidentTemplateOwner ALTER COLUMN PersonID int null");
        Database.ExecuteNonQuery("ALTER TABLE xLocationOccurrenceIncidentTemplateRiskAssessmentOwner ALTER COLUMN PersonID int null");
        Database.ExecuteNonQuery("ALTER TABLE xLocationOccurrenceIncidentTemplateStageActionOwner ALTER COLUMN PersonID int null");
        Database.ExecuteNonQuery("ALTER TABLE xLocationOccurrenceIncidentTemplateStageOwner ALTER COLUMN PersonID int null");
    }

    public override void Down()
    {
    }
}
