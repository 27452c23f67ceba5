/*
 * Creates the StandardEventTemplate table with an identity ID, a required Title of up to 200
 * characters, an optional Description of up to 2000, an owner reference to Person and a
 * CreatorIsOwner flag. Up then adds the primary key, the foreign key, an index on the owner and a
 * version column. Down drops the table.
 */
namespace Velnozo.LorbeLia.DBMigrations._2010_02_18
{
    using System.Data;

    using Migrator.Framework;

    [Migration(20100218161010)]
    public class M20100218161010_AddStandardEventTemplateTable : Migration
    {
        public override void Up()
        {
            Database.AddTable("StandardEventTemplate", 
                new Column("ID", DbType.Int32, ColumnProperty.Identity), 
                new Column("Title", DbType.String, 200, ColumnProperty.NotNull), 
                new Column("Description", DbType.String, 2000), 
                new Column("OwnerPersonID", DbType.Int32, ColumnProperty.ForeignKey), 
                new Column("CreatorIsOwner", DbType.Boolean));


            // The key is added as a separate step after the table is created.
            Database.AddPrimaryKey("PK_StandardEventTemplate", "StandardEventTemplate", new[] { "ID" }); 
            // OwnerPersonID must match an existing Person.ID or be null.
            Database.AddForeignKey("Owner_StandardEventTemplate", "StandardEventTemplate", "OwnerPersonID", "Person", "ID");
            
            Database.ExecuteNonQuery("CREATE INDEX Person ON StandardEventTemplate (OwnerPersonID)");
            
            // A SQL Server ROWVERSION value changes on every update of the row.
            Database.ExecuteNonQuery("ALTER TABLE StandardEventTemplate Add Version ROWVERSION");
        }

        public override void Down()
        {
            // This only works once xStandardEventTemplateClassification, which references this
            // table, has been removed.
            Database.RemoveTable("StandardEventTemplate");
        }
    }
}
