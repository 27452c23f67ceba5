/*
 * Executes the resource script for the risk assessment location owner update-by-key procedure,
 * then the AddSprocMigration base Up. The base class gets the name SprocName returns, which lacks
 * the Location part carried by the class name.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_13
{
    [Migration(20120213125539)]
    public class M20120213125539_CreateUpdateOccurrenceIncidentTemplateRiskAssessmentLocationOwnerByPK : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SCreateUpdateOccurrenceIncidentTemplateRiskAssessmentLocationOwnerByPK);
            base.Up();
        }

        protected override string SprocName
        {
            get { return "UpdateOccurrenceIncidentTemplateRiskAssessmentOwnerByPK"; }
        }
    }
}
