using Bacchus.Tests;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Common.Tests
{
	public class IncidentSummaryTests
	{
		/// <summary>A summary read from a row raised by Ann at customer Beta, against Acme's person Bob.</summary>
		private static IncidentSummary Fetched(bool raisedByCustomer = false)
		{
			return IncidentSummary.GetIncidentSummary(IncidentSummaryRow.Read(raisedByCustomer), true);
		}

		[Fact]
		public void SupplierAndCustomerPaths_ReadTwice_NameThePersonOnce()
		{
			IncidentSummary summary = Fetched();

			Assert.Equal("Acme(Bob)", summary.RaisedAgainstSupplierPath);
			Assert.Equal("Acme(Bob)", summary.RaisedAgainstSupplierPath);
			Assert.Equal("Beta(Ann)", summary.RaisingCustomerPath);
			Assert.Equal("Beta(Ann)", summary.RaisingCustomerPath);
			Assert.Equal("Acme", summary.RaisedAgainstName);
		}

		[Fact]
		public void CopyOfASummary_NamesThePersonOnce()
		{
			IncidentSummary summary = Fetched();

			IncidentSummary copy = IncidentSummary.NewIncidentSummary(summary);

			Assert.Equal("Acme(Bob)", copy.RaisedAgainstSupplierPath);
			Assert.Equal("Beta(Ann)", copy.RaisingCustomerPath);
			Assert.Equal("Acme", copy.RaisedAgainstName);
			Assert.Equal("Acme(Bob)", summary.RaisedAgainstSupplierPath);
		}

		[Fact]
		public void RaisingName_OfASummaryRaisedByACustomersContact_NamesTheContact()
		{
			Assert.Equal("Beta (Ann)", Fetched(true).RaisingName);
		}
	}
}
