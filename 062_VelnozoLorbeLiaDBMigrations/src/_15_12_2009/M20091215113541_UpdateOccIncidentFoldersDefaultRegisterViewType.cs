using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._15_12_2009
{
    /// <summary>
    /// Summary description for M20091215113541_UpdateOccIncidentFoldersDefaultRegisterViewType
    /// </summary>
    [Migration(20091215113541)]
    public class M20091215113541_UpdateOccIncidentFoldersDefaultRegisterViewType : Migration
    {
        #region Overrides

        /// <summary>
        /// Migrate the database.
        /// </summary>
        public override void Up()
        {
            // Fills only the rows whose RegisterViewType is NULL with 1, so values already set are
            // kept. Running it again changes nothing, and Down cannot tell which rows it filled.
            Database.Update("OccurrenceIncidentFolder", new[] { "RegisterViewType" }, new[] { "1" }, "RegisterViewType IS NULL");
        }

        /// <summary>
        /// No down action needed.
        /// </summary>
        public override void Down()
        {
        }
        #endregion
    }
}
