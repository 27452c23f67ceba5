/*
 * Drops each foreign key that the resource query returns: Up first reads every row's constraint
 * name and table name into a list, then runs the drop format for each one; Down makes no change.
 */
namespace Velnozo.LorbeLia.DBMigrations._12_01_2010
{
    using System.Collections.Generic;
    using System.Data;

    using Migrator.Framework;

    using Resources;

    /// <summary>
    /// Holds one query row, with column 0 as the constraint name and column 1 as its table.
    /// </summary>
    public class FKInfo
    {
        public string FKName { get; set; }
        public string TableName { get; set; }
    }

    [Migration(20100112153048)]
    public class M20100112153048_DropConstraintsFromManagedListItemCreatedByPersonID : Migration
    {
        public override void Up()
        {
            List<FKInfo> constraintInfo = new List<FKInfo>();

            using (IDataReader dataReader = Database.ExecuteQuery(Constraints.SSelectManagedListCreatedByFKConstraints))
            {
                while (dataReader.Read())
                {
                    constraintInfo.Add(new FKInfo { FKName = dataReader.GetString(0), TableName = dataReader.GetString(1) });
                }
            }

            // The drops run after the reader is disposed, so no command runs while the result set
            // is still open.
            constraintInfo.ForEach(
                fk =>
                {
                    Database.ExecuteNonQuery(string.Format(Constraints.SDropConstraintFormat, fk.TableName, fk.FKName));
                });
        }

        public override void Down()
        {
        }
    }
}
