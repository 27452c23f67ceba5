/*
 * Inserts CustomFieldInfo row 292 for the path Occurrence.EventDate under module key 13, with
 * every flag column set to 0. Down deletes that row by ID.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_05
{
    [Migration(20100305125357)]
    public class M20100305125357_AddOccurrenceEventDateCustomField: Migration
    {
        #region Migration Members

        public override void Up()
        {
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, "CustomFieldInfo"));
            // The ID is supplied explicitly, which is why the identity-insert On statement,
            // formatted with the table name, runs just before this.
            Database.Insert(
                "CustomFieldInfo",
                new string[]
                {
                    "ID", 
                    "Path", 
                    "ModuleKey", 
                    "IsReportable", 
                    "IsDefaultReportable", 
                    "IsCustomisable", 
                    "IsCollection", 
                    "CanQuickAdd"
                }, 
                new string[] 
                {
                    "292", "Occurrence.EventDate", "13", "0", "0", "0", "0", "0"
                });

            // The Off statement is reached only when Insert succeeds.
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, "CustomFieldInfo"));
        }

        public override void Down()
        {
            // Matches the string "292" against ID, the same value Up inserted.
            Database.Delete("CustomFieldInfo", "ID", "292");
        }

        #endregion
    }
}
