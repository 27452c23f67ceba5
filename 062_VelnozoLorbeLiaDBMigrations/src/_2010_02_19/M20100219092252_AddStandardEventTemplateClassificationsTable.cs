/*
 * Creates xStandardEventTemplateClassification, which links templates to classification items
 * through two required integer columns. It adds a foreign key and an index on each column, and has
 * no primary key. Down drops the table. The migration depends on StandardEventTemplate from the
 * earlier-numbered migration.
 */
namespace Velnozo.LorbeLia.DBMigrations._2010_02_19
{
    using System.Data;

    using Migrator.Framework;

    [Migration(20100219092252)]
    public class M20100219092252_AddStandardEventTemplateClassificationsTable : Migration
    {
        public override void Up()
        {
            Database.AddTable("xStandardEventTemplateClassification", 
                new Column("StandardEventTemplateID", DbType.Int32, ColumnProperty.NotNull), 
                new Column("ClassificationItemID", DbType.Int32, ColumnProperty.NotNull));

            // Each StandardEventTemplateID must match an existing StandardEventTemplate.ID.
            Database.AddForeignKey("Parent_StandardEventTemplateClassification", 
                "xStandardEventTemplateClassification", 
                "StandardEventTemplateID", 
                "StandardEventTemplate", 
                "ID");

            // Each ClassificationItemID must match an existing ClassificationItem.ID.
            Database.AddForeignKey(
                "ClassificationItem_StandardEventTemplateClassification", 
                "xStandardEventTemplateClassification", 
                "ClassificationItemID", 
                "ClassificationItem", 
                "ID"
        );

            // One index per foreign-key column, so lookups from either side can use an index.
            Database.ExecuteNonQuery("CREATE INDEX ClassificationItem ON xStandardEventTemplateClassification (ClassificationItemID)");
            
            Database.ExecuteNonQuery("CREATE INDEX StandardEventTemplate ON xStandardEventTemplateClassification (StandardEventTemplateID)");
        }

        public override void Down()
        {
            Database.RemoveTable("xStandardEventTemplateClassification");
        }
    }
}
