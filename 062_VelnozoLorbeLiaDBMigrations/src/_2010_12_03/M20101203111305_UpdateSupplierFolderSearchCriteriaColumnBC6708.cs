/*
 * Sets the SearchCriteria column of the SupplierFolder row named 'Open Supplier Non-conformances'
 * to the Suppliers resource value. The match is on the exact name, so a renamed folder is skipped.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2010_12_03
{
    [Migration(20101203111305)]
    public class M20101203111305_UpdateSupplierFolderSearchCriteriaColumnBC6708 : Migration
    {
        #region Overrides of Migration

        public override void Up()
        {
            Database.Update("SupplierFolder", new[] { "SearchCriteria" }, new[] { Suppliers.SUpdatedSupplierFolderOpenSupplierNonConformancesSearchCriteriaData }, "Name = 'Open Supplier Non-conformances'");
        }

        public override void Down()
        {
        }

        #endregion
    }
}
