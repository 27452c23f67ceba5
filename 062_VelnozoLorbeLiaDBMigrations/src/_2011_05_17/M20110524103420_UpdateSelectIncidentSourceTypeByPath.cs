using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;


namespace Velnozo.LorbeLia.DBMigrations._2011_05_17
{
    /// <summary>
    /// Updates the SelectIncidentSourceTypeByPath Sproc
    /// </summary>
    [Migration(20110524103420)]
    public class M20110524103420_UpdateSelectIncidentSourceTypeByPath : Migration
    {
        /// <summary>
        /// Ups this instance.
        /// </summary>
        public override void Up()
        {
            // Redefines the procedure from a resource script; the script must replace the existing
            // definition.
            Database.ExecuteNonQuery(IncidentSprocs.SUpdateSelectIncidentSourceTypeByPath);
        }

        /// <summary>
        /// Downs this instance.
        /// </summary>
        public override void Down()
        {
        }
    }
}
