/*
 * Adds a boolean IsCategory column to BankQuestion with a default of false; Down removes nothing.
 */
using System;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_06_21
{
    [Migration(20110621114835)]
    public class M20110621114835_UpdateBankQuestionAddIsCategoryColumn : Migration
    {
        public override void Up()
        {
            Database.AddColumn("BankQuestion", "IsCategory", System.Data.DbType.Boolean, false);
        }

        public override void Down()
        {
        }
    }
}
