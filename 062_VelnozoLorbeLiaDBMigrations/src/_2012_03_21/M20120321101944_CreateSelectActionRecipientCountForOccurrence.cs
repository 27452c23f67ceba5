/*
 * Creates the SelectActionRecipientCountForOccurrence procedure from a resource script. It then
 * runs the AddSprocMigration base Up, which gets the name from SprocName.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_21
{
	[Migration(20120321101944)]
	public class M20120321101944_CreateSelectActionRecipientCountForOccurrence : AddSprocMigration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery( Occurrences.SCreateSelectActionRecipientCountForOccurrence );
			base.Up();
		}

		protected override string SprocName
		{
			get { return "SelectActionRecipientCountForOccurrence"; }
		}
	}
}
