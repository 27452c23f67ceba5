/*
 * Creates the risk assessment owner insert procedure from the ownership resource script, then runs
 * the AddSprocMigration base Up. The string SprocName returns is the name that base class
 * receives.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_13
{
    [Migration(20120213125140)]
    public class M20120213125140_CreateInsertNewOccurrenceIncidentTemplateRiskAssessmentOwner : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SCreateInsertNewOccurrenceIncidentTemplateRiskAssessmentOwner);
            base.Up();
        }

        protected override string SprocName
        {
            get { return "InsertNewOccurrenceIncidentTemplateRiskAssessmentOwner"; }
        }
    }
}
