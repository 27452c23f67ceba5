/*
 * Adds an integer column ActualScore to AuditChecklistQuestion with a declared default of 0. Down
 * does not remove it.
 */
using System;
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_07_14
{
    [Migration(20110714111010)]
    public class M20110714111010_AddActualScoreFieldToAuditChecklistQuestionTable : Migration
    {
        public override void Up()
        {
            Database.AddColumn("AuditChecklistQuestion", "ActualScore", DbType.Int32,0);
        }

        public override void Down()
        {
            
        }
    }
}
