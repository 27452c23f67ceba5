/*
 * Executes the IncidentSprocs script
 * AlterSelectIncidentByPKForRaisedBySupplierAndRaisingCustomerAddressFields as one non-query
 * command.
 */
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_03_02
{
    [Migration(20100302113235)]
    public class M20100302113235_AddRaisedBySupplierAndRaisingCustomerAddressFieldsToSelectIncidentByPKSproc : Migration
    {
        #region Migration Members

        public override void Up()
        {
            // Any error from the script comes out of ExecuteNonQuery as an exception and ends this
            // Up.
            Database.ExecuteNonQuery(Resources.IncidentSprocs.AlterSelectIncidentByPKForRaisedBySupplierAndRaisingCustomerAddressFields);
        }

        public override void Down()
        {
        }

        #endregion
    }
}
