/*
 * Adds UIX_UniqueTrainingEventTemplateTrainer to xTrainingEventTemplateTrainer over
 * EventTemplateID, TrainerPersonID and TrainerSupplierID, so each combination of the three can
 * appear only once; Down removes the constraint by that same name.
 */
namespace Velnozo.LorbeLia.DBMigrations._05_02_2010
{
    using Migrator.Framework;

    [Migration(20100205160518)]
    public class M20100205160518_AddUniqueConstraintToTrainingEventTemplateTrainerTable : Migration
    {
        public override void Up()
        {
            Database.AddUniqueConstraint("UIX_UniqueTrainingEventTemplateTrainer", "xTrainingEventTemplateTrainer", new string[] { "EventTemplateID", "TrainerPersonID", "TrainerSupplierID" });
        }

        public override void Down()
        {
            Database.RemoveConstraint("xTrainingEventTemplateTrainer", "UIX_UniqueTrainingEventTemplateTrainer");
        }
    }
}
