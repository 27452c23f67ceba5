/*
 * Adds an Int32 DepartmentID column to StandardEventTemplate and a foreign key from it to
 * yDepartment.ID.
 */
using System;
using Migrator.Framework;
using System.Data;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_05
{
    [Migration(20100305100634)]
    public class M20100305100634_AddDepartmentFieldToStandardEvent : Migration
    {
        #region Migration Members

        public override void Up()
        {
            Database.AddColumn("StandardEventTemplate", new Column("DepartmentID", DbType.Int32));
            // Same order as the priority migration: the column exists before the key that
            // references it.
            Database.AddForeignKey("yDepartment_StandardEventTemplate", "StandardEventTemplate", "DepartmentID", "yDepartment", "ID");
        }

        public override void Down()
        {
        }

        #endregion
    }
}
