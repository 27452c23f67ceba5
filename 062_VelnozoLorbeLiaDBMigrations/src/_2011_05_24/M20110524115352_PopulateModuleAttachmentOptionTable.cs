/*
 * Seeds ModuleAttachmentOption with one row per listed module key, each with ForceEmbed and
 * DeleteOriginal set to 0. ID and Version are left for the database to fill, as the identity and
 * rowversion columns of the recreated table.
 */
using System;
using Migrator.Framework;


namespace Velnozo.LorbeLia.DBMigrations._2011_05_24
{
    [Migration(20110524115352)]
    public class M20110524115352_PopulateModuleAttachmentOptionTable : Migration
    {
        private const string TableName = "ModuleAttachmentOption";

        /// <summary>
        /// Order must match each value array: module key, then ForceEmbed, then DeleteOriginal.
        /// </summary>
        string[] Columns = new string[] { 
		    "ModuleKey"
            , "ForceEmbed"
            , "DeleteOriginal"
	    };

        /// <summary>
        /// Ten inserts; keys run 1 to 6, then 10, 11, 13 and 15.
        /// </summary>
        public override void Up()
        {
            // Incidents
            Database.Insert(TableName, Columns, new[] {"1", "0", "0"});
            
            // ActionItems
            Database.Insert(TableName, Columns, new[] { "2", "0", "0" });
            
            // AuditCycles
            Database.Insert(TableName, Columns, new[] { "3", "0", "0" });
            
            // Documents
            Database.Insert(TableName, Columns, new[] { "4", "0", "0" });
            
            // Disciplines
            Database.Insert(TableName, Columns, new[] { "5", "0", "0" });
            
            // Users
            Database.Insert(TableName, Columns, new[] { "6", "0", "0" });
            
            // Incident Comments
            Database.Insert(TableName, Columns, new[] { "10", "0", "0" });
            
            // Action Item Comments
            Database.Insert(TableName, Columns, new[] { "11", "0", "0" });

            // Custom Fields
            Database.Insert(TableName, Columns, new[] { "13", "0", "0" });

            // MessageLog
            Database.Insert(TableName, Columns, new[] { "15", "0", "0" });
        }

        /// <summary>
        /// Empty, so rollback keeps the seeded rows.
        /// </summary>
        public override void Down()
        {
        }
    }
}
