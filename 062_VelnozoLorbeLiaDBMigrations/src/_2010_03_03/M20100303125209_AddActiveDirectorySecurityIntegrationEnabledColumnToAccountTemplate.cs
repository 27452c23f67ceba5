/*
 * Adds a non-null Boolean ActiveDirectorySecurityIntegrationEnabled column to AccountTemplate, and
 * Down removes it.
 */
using System;
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_03
{
    [Migration(20100303125209)]
    public class M20100303125209_AddActiveDirectorySecurityIntegrationEnabledColumnToAccountTemplate : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // The false default gives the rows already in AccountTemplate a value, which the
            // NotNull property would otherwise not accept.
            Database.AddColumn("AccountTemplate", "ActiveDirectorySecurityIntegrationEnabled", DbType.Boolean, 0, ColumnProperty.NotNull, false);
        }

        public override void Down()
        {
            Database.RemoveColumn("AccountTemplate", "ActiveDirectorySecurityIntegrationEnabled");
        }

        #endregion
    }
}
