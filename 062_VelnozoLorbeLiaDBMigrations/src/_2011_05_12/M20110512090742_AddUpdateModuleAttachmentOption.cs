/*
 * Runs the resource script for UpdateModuleAttachmentOption and gives that procedure name to the
 * AddSprocMigration base through SprocName.
 */
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_12
{
    /// <summary>
    /// Add UpdateModuleAttachmentOption Sproc
    /// </summary>
    [Migration(20110512090742)]
    public class M20110512090742_AddUpdateModuleAttachmentOption : AddSprocMigration
    {
        /// <summary>
        /// Does not call base.Up, so only the script runs here.
        /// </summary>
        public override void Up()
        {
            Database.ExecuteNonQuery(Attachments.SAddUpdateModuleAttachmentOption);
        }


        protected override string SprocName
        {
            get { return "UpdateModuleAttachmentOption"; }
        }
    }
}
