/*
 * Creates the xOccurrenceIncidentTemplateClassification table, which pairs templates with
 * ClassificationItem rows, with a foreign key on each side.
 */
using System;
using Migrator.Framework;
using System.Data;
namespace Velnozo.LorbeLia.DBMigrations._2012_01_18
{
    [Migration(20120118105140)]
    public class M20120118105140_AddxOccurrenceIncidentTemplateClassificationTable : Migration
    {
        public override void Up()
        {
            // The table has no ID column, so a row is known only by its TemplateID and
            // ClassificationItemID, and both are required.
            Database.AddTable("xOccurrenceIncidentTemplateClassification",
                new Column("TemplateID",DbType.Int32,ColumnProperty.NotNull),
                new Column("ClassificationItemID",DbType.Int32,ColumnProperty.NotNull));

            // Both the template table and the ClassificationItem table must already exist for
            // these keys to be created.
            Database.AddForeignKey("xOccurrenceIncidentTemplateClassification_OccurrenceIncidentTemplate", "xOccurrenceIncidentTemplateClassification"
                                    , "TemplateID", "OccurrenceIncidentTemplate", "ID");
            Database.AddForeignKey("xOccurrenceIncidentTemplateClassification_ClassificationItem", "xOccurrenceIncidentTemplateClassification", "ClassificationItemID", "ClassificationItem", "ID");
        }

        public override void Down()
        {
        }
    }
}
