/*
 * Creates a risk assessment location owners selection procedure through its resource script, then
 * runs the AddSprocMigration base Up. SprocName, not the class name, decides the name the base
 * class receives, and it returns the ByTemplateID form.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._2012_02_13
{
    [Migration(20120213125302)]
    public class M20120213125302_CreateSelectOccurrenceIncidentTemplateRiskAssessmentLocationOwnersByParentID : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(OccurrenceIncidentTemplateOwnershipSprocs.SCreateSelectOccurrenceIncidentTemplateRiskAssessmentLocationOwnersByParentID);
            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectOccurrenceIncidentTemplateRiskAssessmentLocationOwnersByTemplateID";}
        }
    }
}
