using System.Reflection;
using Bacchus.Tests;
using Xunit;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers.Tests
{
	public class IncidentSummaryTests
	{
		/// <summary>A summary read from a row raised by Ann, contact 9 of customer 7 (Beta), against Acme's person Bob.</summary>
		private static SupplierIncidentSummary Fetched()
		{
			return (SupplierIncidentSummary)typeof(SupplierIncidentSummary)
				.GetMethod("GetSupplierIncidentSummary", BindingFlags.NonPublic | BindingFlags.Static)
				.Invoke(null, new object[] { IncidentSummaryRow.Read(true), true });
		}

		[Fact]
		public void FetchedSummary_RaisedByACustomersContact_NamesTheContact()
		{
			Assert.Equal("Beta (Ann)", Fetched().RaisingName);
		}

		[Fact]
		public void SummaryUpdatedFromAnother_NamesThePersonsOnce()
		{
			SupplierIncidentSummary summary = Fetched();

			// Supplier.UpdateFromSupplier copies each summary of the updated supplier into the shown one.
			typeof(SupplierIncidentSummary).GetMethod("CopyValues", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(summary, new object[] { Fetched() });

			Assert.Equal("Acme(Bob)", summary.RaisedAgainstSupplierPath);
			Assert.Equal("Beta(Ann)", summary.RaisingCustomerPath);
		}
	}
}
