/*
 * Creates the SelectCatchAllRecipient procedure from a resource script. It then runs the
 * AddSprocMigration base Up, which is given the procedure name through the SprocName override.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_03_09
{
    [Migration(20120309131605)]
    public class M20120309131605_CreateSelectCatchAllRecipientProcedure : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Messaging.SSelectCatchAllRecipient);
            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectCatchAllRecipient"; }
        }
    }
}
