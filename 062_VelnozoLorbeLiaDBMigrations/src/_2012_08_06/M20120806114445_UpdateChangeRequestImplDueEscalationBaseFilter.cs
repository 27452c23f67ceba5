/*
 * Migration 20120806114445 writes a new BaseFilter to each Escalation row matching the given title
 * with EscalationType 1; Down is empty, so a rollback keeps the new filter.
 */
using System.Data.SqlClient;
using Migrator.Framework;
using Velnozo.LorbeLia.Common.Constants;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_08_06
{
    [Migration(20120806114445)]
    public class M20120806114445_UpdateChangeRequestImplDueEscalationBaseFilter : Migration
    {
        public override void Up()
        {
            // The title must match exactly, and the type differs from the overdue migration's
            // value of 2, so each update touches its own set of rows.
            Database.Update("Escalation", new string[] { "BaseFilter" }, new string[] { Escalation.SUpdatedChangeRequestImplDueBaseFilter }, "Title = 'Change Request Implementation Due' AND EscalationType =1");
        }

        public override void Down()
        {
        }
    }
}
