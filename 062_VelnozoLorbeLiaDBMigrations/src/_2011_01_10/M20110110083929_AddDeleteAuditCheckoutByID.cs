/*
 * Creates the DeleteAuditCheckoutByID procedure from an Audits resource and passes its name to the
 * AddSprocMigration base through SprocName; migration 20110111105418 grants permission on it.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Velnozo.LorbeLia.DBMigrations;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_01_10
{
    [Migration(20110110083929)]
    public class M20110110083929_AddDeleteAuditCheckoutByID : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Audits.DeleteAuditCheckoutByID);
        }

        protected override string SprocName
        {
            get { return "DeleteAuditCheckoutByID"; }
        }
    }
}
