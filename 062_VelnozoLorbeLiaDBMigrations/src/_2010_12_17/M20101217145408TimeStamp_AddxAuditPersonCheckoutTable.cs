/*
 * Creates the xAuditPersonCheckout table, which links an audit to a person with a checkout time
 * and an identifier. All four columns are NOT NULL, and the table has no key column until
 * migration 20110110083524 adds ID.
 */
namespace Velnozo.LorbeLia.DBMigrations._2010_12_17 
{
	using System.Data;
	using Migrator.Framework;
	[Migration(20101217145408)]
    public class M20101217145408TimeStamp_AddxAuditPersonCheckoutTable : Migration
    {
		public override void Up()
		{
			Database.AddTable("xAuditPersonCheckout", 
				new Column("AuditID", DbType.Int32, ColumnProperty.NotNull), 
				new Column("PersonID", DbType.Int32, ColumnProperty.NotNull),
				new Column("CheckedOutDateTime", DbType.DateTime, ColumnProperty.NotNull),
				new Column("CheckoutIdentifier", DbType.String, ColumnProperty.NotNull));

			// The foreign keys are added only after the table exists, and they need Audit.ID and
			// Person.ID to be there already. As a result, every checkout row must point at an
			// existing audit and an existing person.
			Database.AddForeignKey("xAuditPersonCheckout_Audit", "xAuditPersonCheckout", "AuditID", "Audit", "ID");
			Database.AddForeignKey("xAuditPersonCheckout_Person", "xAuditPersonCheckout", "PersonID", "Person", "ID");
		}

		public override void Down()
		{
		}
	}
}
