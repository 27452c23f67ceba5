/*
 * Creates the SelectIncidentMandatoryFieldSetBySourceTypeID procedure from a resource script, then
 * defers to the AddSprocMigration base, which gets that procedure name through SprocName.
 */
using Migrator.Framework;

using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2011_05_11
{
    /// <summary>
    /// Adds the SelectIncidentMandatoryFieldSetBySourceType Sproc
    /// </summary>
    [Migration(20110512114849)]
    public class M20110512114849_AddSelectIncidentMandatoryFieldSetBySourceTypeSproc : AddSprocMigration
    {
        /// <summary>
        /// Ups this instance.
        /// </summary>
        public override void Up()
        {
            Database.ExecuteNonQuery(IncidentSprocs.SSelectIncidentMandatoryFieldSetBySourceTypeID);
            // Called after the create script, so the base step always runs second.
            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectIncidentMandatoryFieldSetBySourceTypeID"; }
        }
    }
}
