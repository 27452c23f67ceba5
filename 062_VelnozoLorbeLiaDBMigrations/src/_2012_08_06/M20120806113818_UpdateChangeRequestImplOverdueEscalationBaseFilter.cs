/*
 * Migration 20120806113818 writes a new BaseFilter to each Escalation row matching the given title
 * with EscalationType 2; Down is empty, so a rollback keeps the new filter.
 */
using System.Data.SqlClient;
using Migrator.Framework;
using Velnozo.LorbeLia.Common.Constants;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_08_06
{
    [Migration(20120806113818)]
    public class M20120806113818_UpdateChangeRequestImplOverdueEscalationBaseFilter : Migration
    {
        public override void Up()
        {
            // The filter matches on the exact title text, so a row whose title differs in any way
            // is not updated.
            Database.Update("Escalation", new string[] { "BaseFilter" }, new string[] { Escalation.SUpdatedChangeRequestImplOverdueBaseFilter }, "Title = 'Change Request Implementation Overdue' AND EscalationType = 2");
        }

        public override void Down()
        {
        }
    }
}
