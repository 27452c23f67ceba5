/*
 * Executes the SAuthenticateSignatureADLogin script, then calls the AddSprocMigration base Up.
 * SprocName gives the base class the name AuthenticateSignatureADLogin.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_02
{
    [Migration(20100302125050)]
    public class M20100302125050_AddAuthenticateSignatureADLoginSproc : AddSprocMigration
    {
        #region Migration Members

        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.ServiceSprocs.SAuthenticateSignatureADLogin);
            // base.Up runs only after the script succeeds, because an exception from
            // ExecuteNonQuery skips it.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "AuthenticateSignatureADLogin"; }
        }

        #endregion
    }
}
