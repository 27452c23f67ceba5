/*
 * Inserts CustomFieldInfo row 293 for Occurrence.Status under module key 13 with all flags 0, in
 * the same way migration 20100305125357 adds row 292.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_05
{
    [Migration(20100305134954)]
    public class M20100305134954_AddOccurrenceStatusCustomField : Migration
    {
        #region Migration Members

        public override void Up()
        {
            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOn, "CustomFieldInfo"));
            // Eight columns pair by index with eight string values, so "0" lands in each of
            // IsReportable, IsDefaultReportable, IsCustomisable, IsCollection and CanQuickAdd.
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
                    "293", "Occurrence.Status", "13", "0", "0", "0", "0", "0"
                });

            Database.ExecuteNonQuery(string.Format(Resources.Constraints.SSetIdentityInsertOff, "CustomFieldInfo"));
        }

        public override void Down()
        {
            // Removes only the row whose ID is 293 and leaves row 292 from the earlier migration
            // in place.
            Database.Delete("CustomFieldInfo", "ID", "293");
        }

        #endregion
    }
}
