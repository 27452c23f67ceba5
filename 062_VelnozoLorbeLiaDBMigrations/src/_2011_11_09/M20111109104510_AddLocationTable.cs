/*
 * Creates the self-referencing yLocation table, adds a ROWVERSION column and an index on
 * CreatedByPersonID, then links ParentID to ID. After that it runs three Location resource
 * scripts. Those scripts run only once the table, its columns and the foreign key all exist. Down
 * drops the table.
 */
using System;
using System.Data;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_11_09
{
    [Migration( 20111109104510 )]
    public class M20111109104510_AddLocationTable : Migration
    {
        private const string TableName = "yLocation";

        public override void Up()
        {
            Database.AddTable( TableName,
                              new Column( "ID", DbType.Int32, ColumnProperty.PrimaryKeyWithIdentity ),
                              new Column( "ParentID", DbType.Int32, ColumnProperty.ForeignKey ),
                              new Column( "Name", DbType.String, 200 ),
                              new Column( "CreatedByPersonID", DbType.Int32 ),
                              new Column( "DateCreated", DbType.DateTime ),
                              new Column( "CalculatedPath", DbType.String, 2000 ),
                              new Column( "SortOrder", DbType.Int32 ),
                              new Column( "IsVisible", DbType.Boolean )
                              );

            // Added with raw SQL rather than through AddTable; SQL Server changes a ROWVERSION
            // value automatically whenever the row is updated.
            Database.ExecuteNonQuery( String.Format( "ALTER TABLE {0} Add Version ROWVERSION", TableName ) );

            // The index is named Person and covers only CreatedByPersonID.
            Database.ExecuteNonQuery( String.Format( "CREATE INDEX Person ON {0} (CreatedByPersonID)", TableName ) );

            // Both ends of this key are yLocation, so any non-null ParentID has to match an
            // existing yLocation ID.
            Database.AddForeignKey( "Location_ParentLocation", TableName, "ParentID", TableName, "ID" );

            // The three scripts run in this order, each as its own non-query batch.
            Database.ExecuteNonQuery( Location.LocationPathInsert );
            Database.ExecuteNonQuery( Location.LocationPathUpdate );
            Database.ExecuteNonQuery( Location.yLocationChangeNotification );
        }

        public override void Down()
        {
            Database.RemoveTable( TableName );
        }
    }
}
