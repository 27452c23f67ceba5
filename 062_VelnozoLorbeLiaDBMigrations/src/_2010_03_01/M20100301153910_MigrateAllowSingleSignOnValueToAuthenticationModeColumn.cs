/*
 * Turns the single-sign-on setting returned by a scalar query into an AuthenticationMode number
 * and writes it to every AccountTemplate row, since the update has no filter.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_01
{
    [Migration(20100301153910)]
    public class M20100301153910_MigrateAllowSingleSignOnValueToAuthenticationModeColumn : Migration
    {
        public const int CQPulseUserAndPasswordMode = 1;
        public const int CWindowsUserMode = 2;
        #region Migration Members

        public override void Up()
        {
            // The result is unboxed to bool, so a null or DBNull result throws here before any
            // update runs.
            bool allowSingleSignOn = (bool)Database.ExecuteScalar(Resources.Constraints.SAllowSingleSignOnQuery);
            // True gives CWindowsUserMode (2). False gives CQPulseUserAndPasswordMode (1).
            int authenticationMode = allowSingleSignOn ? CWindowsUserMode : CQPulseUserAndPasswordMode;
            Database.Update("AccountTemplate", new string[] { "AuthenticationMode" }, new string[] { authenticationMode.ToString() });
        }

        public override void Down()
        {
        }

        #endregion
    }
}
