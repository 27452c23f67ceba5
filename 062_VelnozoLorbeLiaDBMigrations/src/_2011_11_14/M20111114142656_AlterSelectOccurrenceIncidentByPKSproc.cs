/*
 * Runs the Occurrences resource script that alters the procedure selecting an occurrence's
 * incident by key, after LocationID was added to Occurrence.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2011_11_14
{
    [Migration( 20111114142656 )]
    public class M20111114142656_AlterSelectOccurrenceIncidentByPKSproc : Migration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery( Occurrences.SAlterSelectOccurrenceIncidentByPKSproc20111114 );
        }

        public override void Down()
        {

        }
    }
}
