#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
    /// <summary>
    /// Summary description for M20091112115804_AlterDeleteOccurrenceSproc
    /// </summary>
    [Migration(20091112115804)]
    public class M20091112115804_AlterDeleteOccurrenceSproc : Migration
    {
        #region Overrides

        /// <summary>
        /// Migrate the database.
        /// </summary>
        public override void Up()
        {
            // Replaces the procedure's definition. Down runs a separate script to put the earlier
            // definition back, so the two scripts must be kept in step.
            Database.ExecuteNonQuery(OccurrenceFolders.SAlterDeleteOccurrenceSprocDeleteFromFolder);
        }

        /// <summary>
        /// Undo the sproc alteration.
        /// </summary>
        public override void Down()
        {
            // Restores the earlier procedure body, as long as the undo script still matches what
            // Up replaced.
            Database.ExecuteNonQuery(OccurrenceFolders.SUndoAlterDeleteOccurrenceDeleteFromFolder);
        }
        #endregion
    }
}
