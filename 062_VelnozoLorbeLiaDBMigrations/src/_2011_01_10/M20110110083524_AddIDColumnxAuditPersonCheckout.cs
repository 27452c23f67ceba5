/*
 * Adds ID to xAuditPersonCheckout as an identity primary key, giving each row a single key column
 * ahead of the move to an ID-based delete procedure.
 */
using Migrator.Framework;
using System.Data;

namespace Velnozo.LorbeLia.DBMigrations._2011_01_10
{
    [Migration(20110110083524)]
    public class M20110110083524_AddIDColumnxAuditPersonCheckout : Migration
    {
        public override void Up()
        {
            Database.AddColumn("xAuditPersonCheckout", "ID", DbType.Int32, 
                ColumnProperty.PrimaryKeyWithIdentity);
        }

        public override void Down()
        {
        }
    }
}
