/*
 * Installs the InsertNewOccurrenceFolderOccurrence stored procedure from SQL text held in the
 * OccurrenceFolders resource, then runs the shared AddSprocMigration step. Down is not overridden,
 * so rollback is whatever AddSprocMigration defines.
 */
#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
    /// <summary>
    /// Summary description for M20091112112535_AddInsertOccurrenceFolderOccurrenceSproc
    /// </summary>
    [Migration(20091112112535)]
    public class M20091112112535_AddInsertOccurrenceFolderOccurrenceSproc : AddSprocMigration
    {
        #region Overrides

        /// <summary>
        /// Migrate the database.
        /// </summary>
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceFolders.SAddInsertOccurrenceFolderOccurrenceSproc);
            // Runs after the script, so the base step sees the database with the procedure already
            // created.
            base.Up();
        }

        /// <summary>
        /// Sproc name.
        /// </summary>
        protected override string SprocName
        {
            // The name handed to AddSprocMigration through the SprocName override.
            get { return "InsertNewOccurrenceFolderOccurrence"; }
        }

        #endregion
    }
}
