/*
 * Adds a LocationID column to Occurrence and links it to yLocation.ID, then alters four occurrence
 * procedures from resource scripts. The yLocation table must already exist, which migration
 * 20111109104510 provides.
 */
using System.Data;
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_11_10
{
    [Migration( 20111110160521 )]
    public class M20111110160521_AddOccurrenceLocation : Migration
    {
        public override void Up()
        {
            // The column is added before the foreign key and the procedure scripts, since both of
            // those name it.
            Database.AddColumn( "Occurrence", "LocationID", DbType.Int32, ColumnProperty.ForeignKey );

            Database.AddForeignKey( "FK_Occurrence_Location", "Occurrence", "LocationID",
                "yLocation", "ID" );

            // The four procedure scripts run one after another, each as its own batch.
            Database.ExecuteNonQuery( Occurrences.SAlterInsertNewOccurrenceSproc20111110 );
            Database.ExecuteNonQuery( Occurrences.SAlterSelectOccurrenceByPKSproc20111110 );
            Database.ExecuteNonQuery( Occurrences.SAlterSelectOccurrencesByIncidentIDSproc20111110 ) ;
            Database.ExecuteNonQuery( Occurrences.SAlterUpdateOccurrenceByPKSproc20111110 );
        }

        public override void Down()
        {

        }
    }
}
