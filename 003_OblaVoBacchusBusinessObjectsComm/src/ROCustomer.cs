/*
 * Read-only reference item for a customer, built either from a reader row or from an
 * ICustomerSummary; CalculatedPath returns the stored full name.
 */
using System;
using CSLA;
using CSLA.Data;
using QueryBuilder = OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class ROCustomer : ReferenceItem
	{
		#region Constructors

		private ROCustomer() : base(true)
		{
		}
		#endregion

		public string CalculatedPath
		{
			get
			{
				return this.mFullName;
			}
		}

		public new static QueryBuilder.FieldCollection GetSelectProperties()
		{
			return GetSelectProperties("Customer", true);
		}

		#region Data Access

		protected override string DBAlias
		{
			get
			{
				return "Customer";
			}
		}

		internal static ROCustomer GetROCustomer(SafeDataReader reader, bool textBased)
		{
			ROCustomer customer = new ROCustomer();
			customer.Fetch(reader, textBased);
			return customer;
		}

		internal static ROCustomer NewROCustomer(ICustomerSummary customer)
		{
			// Fields are set directly rather than through a copy constructor: the summary's
			// CalculatedPath becomes the full name, and the ID, name and parent ID are copied as
			// they are.
			ROCustomer newCustomer = new ROCustomer();
			newCustomer.SetID(customer.ID);
			newCustomer.mName = customer.Name;
			newCustomer.mParentID = customer.ParentID;
			newCustomer.mFullName = customer.CalculatedPath;
			
			return newCustomer;
		}
		#endregion

	}
}
