using System.Runtime.Serialization;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Common.Tests
{
	public class BacchusPrincipalTests
	{
		[Fact]
		public void SignedInUser_HoldsNoRole()
		{
			var principal = (BacchusPrincipal)FormatterServices.GetUninitializedObject(typeof(BacchusPrincipal));

			Assert.False(principal.IsInRole("Administrators"));
		}
	}
}
