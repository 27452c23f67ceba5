/*
 * Adds an Int32 PriorityID column to StandardEventTemplate and links it by foreign key to
 * zOccurrenceIncidentPriority.ID.
 */
using System;
using Migrator.Framework;
using System.Data;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_05
{
    [Migration(20100305100248)]
    public class M20100305100248_AddPriorityFieldToStandardEvent : Migration
    {
        #region Migration Members

        public override void Up()
        {
            Database.AddColumn("StandardEventTemplate", new Column("PriorityID", DbType.Int32));
            // The key needs the column, so AddColumn must come first. After this, every non-null
            // PriorityID must match an existing priority ID.
            Database.AddForeignKey("zOccurrenceIncidentPriority_StandardEventTemplate", "StandardEventTemplate", "PriorityID", "zOccurrenceIncidentPriority", "ID");
        }

        public override void Down()
        {
        }

        #endregion
    }
}
