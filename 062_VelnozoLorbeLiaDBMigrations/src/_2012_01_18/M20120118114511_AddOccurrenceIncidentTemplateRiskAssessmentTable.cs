/*
 * Creates the OccurrenceIncidentTemplateRiskAssessment table, which holds per-template risk
 * entries with matrix axis values and titles, and links each row to its template, a default action
 * and an owner person.
 */
using System;
using Migrator.Framework;
using System.Data;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_18
{
    [Migration(20120118114511)]
    public class M20120118114511_AddOccurrenceIncidentTemplateRiskAssessmentTable : Migration
    {
        public override void Up()
        {
            // ID is an identity key. TemplateID and the 4000-character Title are required. Comment
            // has no length given, the matrix and risk text columns hold up to 200 characters, and
            // DefaultActionID and OwnerPersonID have no NotNull flag.
            Database.AddTable("OccurrenceIncidentTemplateRiskAssessment",
                new Column("ID", DbType.Int32, ColumnProperty.PrimaryKeyWithIdentity),
                new Column("TemplateID", DbType.Int32, ColumnProperty.NotNull),
                new Column("Title", DbType.String, 4000, ColumnProperty.NotNull),
                new Column("Comment", DbType.String),
                new Column("MatrixUsed", DbType.String, 200),
                new Column("MatrixXValue", DbType.String, 200),
                new Column("MatrixYValue", DbType.String, 200),
                new Column("RiskValue", DbType.String, 200),
                new Column("DefaultActionID", DbType.Int32),
                new Column("OwnerPersonID", DbType.Int32),
                new Column("MatrixXAxisTitle", DbType.String, 200),
                new Column("MatrixYAxisTitle", DbType.String, 200));

            // Three keys follow: TemplateID references OccurrenceIncidentTemplate, DefaultActionID
            // references zDefaultAction, and OwnerPersonID references Person. Each of those tables
            // must already exist.
            Database.AddForeignKey("OccurrenceIncidentTemplateRiskAssessment_Template", "OccurrenceIncidentTemplateRiskAssessment", "TemplateID", "OccurrenceIncidentTemplate", "ID");
            Database.AddForeignKey("OccurrenceIncidentTemplateRiskAssessment_DefaultAction", "OccurrenceIncidentTemplateRiskAssessment", "DefaultActionID", "zDefaultAction", "ID");
            Database.AddForeignKey("OccurrenceIncidentTemplateRiskAssessment_Person", "OccurrenceIncidentTemplateRiskAssessment", "OwnerPersonID", "Person", "ID");
        }

        public override void Down()
        {
        }
    }
}
