/*
 * Creates IncidentMandatoryFieldSet, an identity-keyed table with a required Title of up to 200
 * characters. It also creates IncidentMandatoryField, whose rows tie a field set to an incident
 * property.
 */
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_09
{
    [Migration(20110509130158)]
    public class M20110509130158_AddIncidentFieldSetTables : Migration
    {
        public override void Up()
        {
            Database.AddTable("IncidentMandatoryFieldSet",
                  new Column("ID", DbType.Int32, ColumnProperty.PrimaryKeyWithIdentity),
                  new Column("Title", DbType.String, 200, ColumnProperty.NotNull)
             );

            // Field rows have no key of their own, and IncidentPropertyID is nullable.
            Database.AddTable("IncidentMandatoryField",
                new Column("IncidentMandatoryFieldSetID", DbType.Int32, ColumnProperty.NotNull),
                new Column("IncidentPropertyID", DbType.Int32));

            // The foreign key is added only after both tables exist, and it makes each field row
            // point at an existing set.
            Database.AddForeignKey("IncidentMandatoryField_IncidentMandatoryFieldSet",
                "IncidentMandatoryField", "IncidentMandatoryFieldSetID", 
                "IncidentMandatoryFieldSet", "ID");
        }

        public override void Down()
        {
        }
    }
}
