/*
 * Installs CalculateCanCloseOccurrenceIncidentStage from the ROIncidentBOs resource script, then
 * runs the AddSprocMigration step. Rollback comes from the base class, because no Down is defined
 * here.
 */
#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations
{
    /// <summary>
    /// Summary description for M20091215131702_CalculateCanCloseOccurrenceIncidentStage
    /// </summary>
    [Migration(20091215131702)]
    public class M20091215131702_CalculateCanCloseOccurrenceIncidentStage : AddSprocMigration
    {
        #region Overrides

        /// <summary>
        /// Migrate the database.
        /// </summary>
        public override void Up()
        {
            Database.ExecuteNonQuery(ROIncidentBOs.SCalculateCanCloseOccurrenceIncidentStage);
            // Kept after ExecuteNonQuery so the base step works on the database with the script
            // applied.
            base.Up();
        }

        /// <summary>
        /// Sproc name.
        /// </summary>
        protected override string SprocName
        {
            get { return "CalculateCanCloseOccurrenceIncidentStage"; }
        }

        #endregion
    }
}
