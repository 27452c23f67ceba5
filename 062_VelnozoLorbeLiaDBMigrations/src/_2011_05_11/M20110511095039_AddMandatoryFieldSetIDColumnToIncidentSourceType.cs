/*
 * Adds a nullable IncidentMandatoryFieldSetID column to yIncidentSourceType and keys it to
 * IncidentMandatoryFieldSet.ID, so each source type points at one set or at none.
 */
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_11
{
    [Migration(20110511095039)]
    public class M20110511095039_AddMandatoryFieldSetIDColumnToIncidentSourceType : Migration
    {
        public override void Up()
        {
            Database.AddColumn("yIncidentSourceType", "IncidentMandatoryFieldSetID", DbType.Int32);
            // Null values pass the foreign key, so source types that already exist get no set and
            // stay valid.
            Database.AddForeignKey("IncidentSourceType_IncidentMandatoryFieldSet", "yIncidentSourceType", 
                "IncidentMandatoryFieldSetID", "IncidentMandatoryFieldSet", "ID");
        }

        public override void Down()
        {
        }
    }
}
