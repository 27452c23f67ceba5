/*
 * Reads a settings string through the Admin CAPA query, switches each Key="0" attribute to
 * Key="1", and saves the result to DefaultSettings where ModuleKey = 1. A null query result means
 * no log entry and no update.
 */
using System.Text.RegularExpressions;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_12_08
{
    [Migration(20101208101954)]
    public class M20101208101954_UpdateCAPADefaultSettingsLastRegisterBC7393 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            object result = Database.ExecuteScalar(Admin.SSelectCAPADefaultSettings);

            if (result != null)
            {
                Database.Logger.Log("Found record");
                string settings = (string) result;
                // The \b requires a word boundary before Key, so SubKey="0" stays as it is while
                // Item Key="0" becomes Item Key="1". Every match in the string is replaced.
                settings = Regex.Replace(settings, @"\bKey=""0""", @"Key=""1""");
                Database.Update("DefaultSettings", new[] { "Settings" }, new[] { settings }, "ModuleKey = 1");
            }
        }

        public override void Down()
        {
        }
        #endregion
    }
}
