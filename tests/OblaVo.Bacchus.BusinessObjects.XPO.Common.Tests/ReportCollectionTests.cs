using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Tests
{
	public class ReportCollectionTests
	{
		[Fact]
		public void GetFieldDisplayName_OfAFieldThatIsNoMemberOfTheClass_IsEmpty()
		{
			using (var session = new Session(new SimpleDataLayer(new InMemoryDataStore())))
			{
				var people = new ReportCollection(session, typeof(Person));
				// TotalCost is no member of Person, so the result is an empty string rather than
				// an exception.
				Assert.Equal(string.Empty, people.GetFieldDisplayName(new[] { "TotalCost" }));
			}
		}
	}
}
