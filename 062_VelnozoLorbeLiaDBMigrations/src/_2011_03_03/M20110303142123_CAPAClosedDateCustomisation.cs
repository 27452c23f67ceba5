/*
 * Holds version 20110303142123 in the migration sequence; neither Up nor Down changes the
 * database.
 */
namespace Velnozo.LorbeLia.DBMigrations._2011_03_03 
{
	using System.Data.SqlClient;
	using Migrator.Framework;
	using Resources;

    [Migration(20110303142123)]
	public class M20110303142123_CAPAClosedDateCustomisation : Migration
	{
		public override void Up()
		{
		}

		public override void Down()
		{
		}
	}

}
