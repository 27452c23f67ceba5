/*
 * Adds a Boolean column, UseCurrentUserIDAsOwner, to OccurrenceIncidentTemplateRiskAssessment, and
 * version 20120125135821 means the column exists before 20120125135846 runs.
 */
using System.Data;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_01_25;

[Migration(20120125135821)]
public class M20120125135821_AddUseCurrentUserIDAsOwnerColumnToRiskAssessment : Migration
{
    public override void Up()
    {
        Database.AddColumn("OccurrenceIncidentTemplateRiskAssessment", "UseCurrentUserIDAsOwner", DbType.Boolean, 0);
    }

    public override void Down()
    {
    }
}
