/*
 * Adds UIX_UniqueAttendee on PersonTrainingEvent so that each PersonID and TrainingEventID pair
 * appears at most once; Down drops the constraint by name, which must match Up.
 */
namespace Velnozo.LorbeLia.DBMigrations._05_02_2010
{
    using Migrator.Framework;

    [Migration(20100205160214)]
    public class M20100205160214_AddUniqueConstraintToPersonTrainingEvent : Migration
    {
        public override void Up()
        {
            Database.AddUniqueConstraint("UIX_UniqueAttendee", "PersonTrainingEvent", new string[] { "PersonID", "TrainingEventID" });
        }

        public override void Down()
        {
            Database.RemoveConstraint("PersonTrainingEvent", "UIX_UniqueAttendee");    
        }
    }
}
