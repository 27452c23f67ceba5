/*
 * Runs the Audits resource script that adds the mixed available score usage procedure, then calls
 * the AddSprocMigration base with the name from SprocName.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_07_18
{
    [Migration(20110718152944)]
    public class M20110718152944_AddSelectAuditChecklistTemplateMixedAvailableScoreUsageSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.Audits.SAddSelectAuditChecklistTemplateMixedAvailableScoreUsageSproc);
            // The base Up follows the script, so it runs only after the script has executed
            // without throwing.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectAuditChecklistTemplateMixedAvailableScoreUsage"; }
        }
    }
}
