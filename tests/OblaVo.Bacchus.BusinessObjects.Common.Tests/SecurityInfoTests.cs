using System.Collections;
using System.Linq;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Common.Tests
{
	public class SecurityInfoTests
	{
		[Fact]
		public void ItemsOfEqualPriority_CompareAsEqual()
		{
			var first = new SecurityInfo(1, 5, true);
			var second = new SecurityInfo(2, 5, false);

			Assert.Equal(0, first.CompareTo(first));
			Assert.Equal(0, first.CompareTo(second));
		}

		[Fact]
		public void Sorting_PutsTheHighestPriorityFirst()
		{
			var list = new ArrayList { new SecurityInfo(1, 2, true), new SecurityInfo(2, 9, true), new SecurityInfo(3, 5, true), new SecurityInfo(4, 5, false) };

			list.Sort();

			Assert.Equal(new[] { 9, 5, 5, 2 }, list.Cast<SecurityInfo>().Select(info => info.Priority));
		}
	}
}
