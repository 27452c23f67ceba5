/*
 * Creates the Route table with an identity ID and a 200-character Title, then adds a ROWVERSION
 * column named Version with raw SQL, the same way yLocation gets its Version column.
 */
using System.Data;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_12_06
{
    [Migration(20111206101629)]
    public class M20111206101629_AddRouteTable : Migration
    {
        public override void Up()
        {
            Database.AddTable( "Route",
                new Column( "ID", DbType.Int32, ColumnProperty.PrimaryKeyWithIdentity ),
                new Column( "Title", DbType.String, 200 )
            );

            // Runs after AddTable, because the ALTER needs the Route table to exist.
            Database.ExecuteNonQuery( "ALTER TABLE Route Add Version ROWVERSION" );
        }

        public override void Down()
        {
            throw new System.NotImplementedException();
        }
    }
}
