/*
 * Creates the StandardEventTemplateRiskAssessment table, whose rows belong to a standard event
 * template and may name an owning person and a default action. The table is built first, then its
 * primary key on ID, then two foreign keys and two indexes, because each of those needs the table
 * and its columns to exist. Down drops the whole table, which removes its keys and indexes along
 * with it.
 */
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_02_19
{
    [Migration(20100219095754)]
    public class M20100219095754_AddStandardEventRiskAssessmentsTable : Migration
    {
        public override void Up()
        {
            // ID is the identity column. The matrix, risk and axis-title text columns are each
            // capped at 200 characters.
            Database.AddTable("StandardEventTemplateRiskAssessment",
                              new Column("ID", DbType.Int32, ColumnProperty.Identity),
                              new Column("StandardEventTemplateID", DbType.Int32),
                              new Column("Title", DbType.String, 200),
                              new Column("MatrixUsed", DbType.String, 200),
                              new Column("MatrixXValue", DbType.String, 200),
                              new Column("MatrixYValue", DbType.String, 200),
                              new Column("RiskValue", DbType.String, 200),
                              new Column("OwnerPersonID", DbType.Int32),
                              new Column("CreatorIsOwner", DbType.Boolean),
                              new Column("DefaultActionID", DbType.Int32),
                              new Column("MatrixXAxisTitle", DbType.String, 200),
                              new Column("MatrixYAxisTitle", DbType.String, 200));

            Database.AddPrimaryKey("PK_StandardEventRiskAssessment", "StandardEventTemplateRiskAssessment", new[] {"ID"});

            // Links each row to its template: once this key exists, a StandardEventTemplateID must
            // match an existing StandardEventTemplate ID.
            Database.AddForeignKey("StandardEventTemplate_StandardEventTemplateRiskAssessment",
                                    "StandardEventTemplateRiskAssessment",
                                    "StandardEventTemplateID",
                                    "StandardEventTemplate",
                                    "ID");

            // OwnerPersonID must match an existing Person ID.
            Database.AddForeignKey("Owner_StandardEventRiskAssessment",
                                    "StandardEventTemplateRiskAssessment",
                                    "OwnerPersonID",
                                    "Person",
                                    "ID");

            // Raw SQL index on OwnerPersonID, the column the Person foreign key above uses.
            Database.ExecuteNonQuery("CREATE INDEX Person ON StandardEventTemplateRiskAssessment (OwnerPersonID)");
            Database.ExecuteNonQuery("CREATE INDEX DefaultAction ON StandardEventTemplateRiskAssessment (DefaultActionID)");
        }

        public override void Down()
        {
            Database.RemoveTable("StandardEventTemplateRiskAssessment");
        }
    }
}
