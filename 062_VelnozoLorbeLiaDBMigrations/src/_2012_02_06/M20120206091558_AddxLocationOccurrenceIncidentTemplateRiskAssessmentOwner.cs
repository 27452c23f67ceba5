/*
 * Creates the risk assessment owner link table, with an identity key and three required integer
 * columns, then three foreign keys.
 */
using System.Data;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_06;

[Migration(20120206091558)]
public class M20120206091558_AddxLocationOccurrenceIncidentTemplateRiskAssessmentOwner : Migration
{
    public override void Up()
    {
        // Creating the table first lets the foreign keys below refer to RiskAssessmentID,
        // LocationID and PersonID, and every insert must supply all three while they stay NotNull.
        Database.AddTable("xLocationOccurrenceIncidentTemplateRiskAssessmentOwner",
                          new Column("ID", DbType.Int32, ColumnProperty.PrimaryKeyWithIdentity),
                          new Column("RiskAssessmentID", DbType.Int32, ColumnProperty.NotNull),
                          new Column("LocationID", DbType.Int32, ColumnProperty.NotNull),
                          new Column("PersonID", DbType.Int32, ColumnProperty.NotNull)
            );
        Database.AddForeignKey("xLocationOccurrenceIncidentTemplateRiskAssessmentOwner_RiskAssessment", "xLocationOccurrenceIncidentTemplateRiskAssessmentOwner", "RiskAssessmentID", "OccurrenceIncidentTemplateAction", "ID");
        // LocationID and PersonID get the same yLocation and Person constraints as the other owner
        // tables, and 20120208144543 removes LocationID from this table again.
        Database.AddForeignKey("xLocationOccurrenceIncidentTemplateRiskAssessmentOwner_Location", "xLocationOccurrenceIncidentTemplateRiskAssessmentOwner", "LocationID", "yLocation", "ID");
        Database.AddForeignKey("xLocationOccurrenceIncidentTemplateRiskAssessmentOwner_Person", "xLocationOccurrenceIncidentTemplateRiskAssessmentOwner", "PersonID", "Person", "ID");
    }

    public override void Down()
    {
    }
}
