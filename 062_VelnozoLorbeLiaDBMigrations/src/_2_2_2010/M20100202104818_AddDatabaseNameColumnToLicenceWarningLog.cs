/*
 * Adds a DatabaseName string column to the LicenceWarningLog table and removes it again on
 * rollback.
 */
using System;
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2_2_2010
{
  [Migration(20100202104818)]
  public class M20100202104818_AddDatabaseNameColumnToLicenceWarningLog : Migration
  {

    public override void Up()
    {
      // The fourth argument gives the column size, 1073741823.
      Database.AddColumn("LicenceWarningLog", "DatabaseName", DbType.String, 1073741823);
    }

    public override void Down()
    {
      Database.RemoveColumn("LicenceWarningLog", "DatabaseName");
    }
  }
}
