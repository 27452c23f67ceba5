using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._13_01_2010
{
    /// <summary>
    /// Summary description for M20100113103800_AddOccurrenceDefaultView
    /// </summary>
    [Migration(20100113103800)]
    public class M20100113103800_AddOccurrenceDefaultView : Migration
    {
        #region Overrides

        /// <summary>
        /// Migrate the database.
        /// </summary>
        public override void Up()
        {
            // Runs the default register view script. Down does nothing, so a rollback leaves this
            // view in place.
            Database.ExecuteNonQuery(UserViewResources.OccurrencesDefaultView);
        }

        /// <summary>
        /// Do nothing.
        /// </summary>
        public override void Down()
        {

        }
        #endregion
    }
}
