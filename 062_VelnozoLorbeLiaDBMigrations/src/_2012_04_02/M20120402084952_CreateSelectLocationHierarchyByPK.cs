/*
 * Creates the SelectLocationHierarchyByPK procedure from a resource script. It then runs the
 * AddSprocMigration base Up, to which SprocName supplies the name.
 */
using Velnozo.LorbeLia.DBMigrations.Resources;
using Migrator.Framework;

namespace Velnozo.LorbeLia.DBMigrations._2012_04_02
{
	[Migration(20120402084952)]
	public class M20120402084952_CreateSelectLocationHierarchyByPK : AddSprocMigration
	{
		public override void Up()
		{
			Database.ExecuteNonQuery( Location.SSelectLocationHierarchyByPK );
			base.Up();
		}

		protected override string SprocName
		{
			get { return "SelectLocationHierarchyByPK"; }
		}
	}
}
