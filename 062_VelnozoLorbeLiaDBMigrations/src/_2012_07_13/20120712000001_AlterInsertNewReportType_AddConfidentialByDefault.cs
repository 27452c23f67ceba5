/*
 * Holds four migrations, 20120713100001 to 20120713100004, each sending one
 * OccurrenceIncidentSprocs script for a report type procedure unchanged to ExecuteNonQuery. Their
 * versions sort after 20120713100000, which adds ConfidentialByDefault to zReportType, so the
 * migrator applies them only once that column exists.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_07_13
{
    [Migration(20120713100001)]
    public class M20120713100001_AlterInsertNewReportType_AddConfidentialByDefault : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterInsertNewReportType_AddConfidentialByDefault);
        }

        public override void Down()
        {
        }
    }

    /// <summary>
    /// Version 20120713100002 places the select-by-key script right after the insert script above.
    /// </summary>
    [Migration(20120713100002)]
    public class M20120713100002_AlterSelectReportTypeByPK_AddConfidentialByDefault : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterSelectReportTypeByPK_AddConfidentialByDefault);
        }

        public override void Down()
        {
        }
    }

    /// <summary>
    /// Version 20120713100003 runs the select-all script after both earlier scripts here.
    /// </summary>
    [Migration(20120713100003)]
    public class M20120713100003_AlterSelectReportTypes_AddConfidentialByDefault : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterSelectReportTypes_AddConfidentialByDefault);
        }

        public override void Down()
        {
        }
    }

    /// <summary>
    /// Version 20120713100004, the last of the four, runs the update-by-key script.
    /// </summary>
    [Migration(20120713100004)]
    public class M20120713100004_AlterUpdateReportTypeByPK_AddConfidentialByDefault : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentSprocs.SAlterUpdateReportTypeByPK_AddConfidentialByDefault);
        }

        public override void Down()
        {
        }
    }
}
