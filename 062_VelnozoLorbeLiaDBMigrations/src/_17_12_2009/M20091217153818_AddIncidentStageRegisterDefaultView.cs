#region Using Directives

using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

#endregion

namespace Velnozo.LorbeLia.DBMigrations._17_12_2009
{
    /// <summary>
    /// Summary description for M20091217153818_AddIncidentStageRegisterDefaultView
    /// </summary>
    [Migration(20091217153818)]
    public class M20091217153818_AddIncidentStageRegisterDefaultView : Migration
    {
        #region Overrides

        /// <summary>
        /// Migrate the database.
        /// </summary>
        public override void Up()
        {
            // Adds the default register view. Down is empty, so a rollback leaves the view in
            // place.
            Database.ExecuteNonQuery(UserViewResources.IncidentStageRegisterDefaultView);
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
