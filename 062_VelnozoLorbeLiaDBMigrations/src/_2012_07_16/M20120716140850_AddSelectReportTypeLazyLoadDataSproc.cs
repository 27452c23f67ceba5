/*
 * Runs the Occurrences script for SelectReportTypeLazyLoadData, then calls the base Up, which
 * reads that name through SprocName. Migration 20120731130001 later runs another script for this
 * procedure.
 */
namespace Velnozo.LorbeLia.DBMigrations._2012_07_16
{
    using Resources = Velnozo.LorbeLia.DBMigrations.Resources.Occurrences;
    [Migrator.Framework.Migration(20120716140850)]
    public class M20120716140850_AddSelectReportTypeLazyLoadDataSproc : AddSprocMigration
    {
        public override void Up()
        {
            Database.ExecuteNonQuery(Resources.SAddSelectReportTypeLazyLoadData);

            base.Up();
        }

        protected override string SprocName
        {
            get { return "SelectReportTypeLazyLoadData"; }
        }
    }
}
