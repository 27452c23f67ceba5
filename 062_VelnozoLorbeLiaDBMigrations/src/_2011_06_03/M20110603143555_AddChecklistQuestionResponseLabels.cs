/*
 * Adds three CustomFieldInfo rows, IDs 304 to 306, with paths Response_Yes, Response_No and
 * Response_Partial under module key 2 and every flag set to 0. Identity insert is switched on
 * around the inserts so the explicit IDs are kept. Down deletes the same three IDs.
 */
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_03
{
    [Migration(20110603143555)]
    public class M20110603143555_AddChecklistQuestionResponseLabels : Migration
    {
        public override void Up()
        {
            // Needed because each insert supplies its own ID; without it SQL Server rejects an
            // explicit value for an identity column.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOn, "CustomFieldInfo"));
            Database.Insert("CustomFieldInfo"
                , new[]
              {
                  "ID"
                  , "Path"
                  , "ModuleKey"
                  , "IsReportable"
                  , "IsDefaultReportable"
                  , "IsCustomisable"
                  , "IsCollection"
                  , "CanQuickAdd"
              }, new[]
                 {
                     "304"
                     , "Response_Yes"
                     , "2"
                     , "0"
                     , "0"
                     , "0"
                     , "0"
                     , "0"
                 });

            // Same columns as above; only ID and Path change.
            Database.Insert("CustomFieldInfo"
                , new[]
              {
                  "ID"
                  , "Path"
                  , "ModuleKey"
                  , "IsReportable"
                  , "IsDefaultReportable"
                  , "IsCustomisable"
                  , "IsCollection"
                  , "CanQuickAdd"
              }, new[]
                 {
                     "305"
                     , "Response_No"
                     , "2"
                     , "0"
                     , "0"
                     , "0"
                     , "0"
                     , "0"
                 });

            Database.Insert("CustomFieldInfo"
                , new[]
              {
                  "ID"
                  , "Path"
                  , "ModuleKey"
                  , "IsReportable"
                  , "IsDefaultReportable"
                  , "IsCustomisable"
                  , "IsCollection"
                  , "CanQuickAdd"
              }, new[]
                 {
                     "306"
                     , "Response_Partial"
                     , "2"
                     , "0"
                     , "0"
                     , "0"
                     , "0"
                     , "0"
                 });

            // Runs only if all three inserts succeed; a failure above skips it, leaving identity
            // insert on for the session.
            Database.ExecuteNonQuery(string.Format(Constraints.SSetIdentityInsertOff, "CustomFieldInfo"));
        }

        public override void Down()
        {
            // Deletes in reverse order of insertion, one row per ID.
            Database.Delete("CustomFieldInfo", "ID", "306");
            Database.Delete("CustomFieldInfo", "ID", "305");
            Database.Delete("CustomFieldInfo", "ID", "304");
        }
    }
}
