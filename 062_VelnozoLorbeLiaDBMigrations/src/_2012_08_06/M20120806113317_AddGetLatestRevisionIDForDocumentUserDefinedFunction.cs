/*
 * Migration 20120806113317 runs the SQL text in Documents.SCreateGetLatestRevisionIDUDF; Down is
 * empty, so a rollback leaves the created function in the database.
 */
using System.Data.SqlClient;
using Migrator.Framework;
using Velnozo.LorbeLia.Common.Constants;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_08_06
{
    [Migration(20120806113317)]
    public class M20120806113317_AddGetLatestRevisionIDForDocumentUserDefinedFunction : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Documents.SCreateGetLatestRevisionIDUDF);
        }

        public override void Down()
        {
        }
    }
}
