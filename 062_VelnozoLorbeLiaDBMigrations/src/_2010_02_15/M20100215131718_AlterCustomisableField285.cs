using Migrator.Framework;
namespace Velnozo.LorbeLia.DBMigrations._2010_02_15
{
    /// <summary>
    /// Update the path of custom field 285 to Occurrence.Title
    /// </summary>
    [Migration(20100215131718)]
    public class M20100215131718_AlterCustomisableField285 : Migration
    {

        /// <summary>
        /// Nothing to run down.
        /// </summary>
        public override void Down()
        {
        }

        /// <summary>
        /// Runs up method
        /// </summary>
        public override void Up()
        {
            // Only the Path column of row 285 changes; the previous path is not kept, so Down
            // cannot restore it.
            Database.Update(
                "CustomFieldInfo",
                new string[] { "Path" },
                new string[] { "Occurrence.Title" },
                "ID = 285");
        }
    }
}
