/*
 * Adds an Int32 AuthenticationMode column to AccountTemplate, and Down removes it.
 */
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_01
{
    [Migration(20100301152101)]
    public class M20100301152101_AddAuthenticationModeColumnToAccountTemplate : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // Migration 20100301153910 writes into this column, so the column must exist first.
            // The smaller version number here makes sure it does.
            Database.AddColumn("AccountTemplate", "AuthenticationMode", DbType.Int32);
        }

        public override void Down()
        {
            Database.RemoveColumn("AccountTemplate", "AuthenticationMode");
        }

        #endregion
    }
}
