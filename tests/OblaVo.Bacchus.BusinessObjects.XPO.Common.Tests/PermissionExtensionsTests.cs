using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Tests
{
	public class PermissionExtensionsTests
	{
		[Fact]
		public void CopyToSession_KeepsThePermissionsObjectType()
		{
			var source = new UnitOfWork(new SimpleDataLayer(new InMemoryDataStore()));
			var target = new UnitOfWork(new SimpleDataLayer(new InMemoryDataStore()));

			// Source and target are separate in-memory stores. The copy lands only after the
			// target commits, and it must carry SecurableObjectTypeID across.
			new Permission(source) { ObjectFunctionID = 303, SecurableObjectTypeID = 12 }.CopyToSession(target);
			target.CommitChanges();

			Assert.Equal(12, new Session(target.DataLayer).Query<Permission>().Single().SecurableObjectTypeID);
		}
	}
}
