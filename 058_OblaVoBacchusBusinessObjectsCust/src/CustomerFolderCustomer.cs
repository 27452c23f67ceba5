using System;

using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	/// <summary>
	/// CustomerFolderCustomer business object (BaseBacchusBusinessClasses).
	/// </summary>
	[Serializable()]
	public class CustomerFolderCustomer : Common.FolderRelatedObject
	{
		#region Constructors
		private CustomerFolderCustomer()
		{
			// Prevent direct creation
			MarkAsChild();
		}

		private CustomerFolderCustomer(int customerID)
			: this()
		{
			// The ID set here is the customer's ID, not a new key, so a member is identified by
			// the customer it stands for.
			SetID(customerID);
		}
		#endregion

		#region Factory Methods

		/// <summary>
		/// A static factory method that returns a new <see cref="CustomerFolderCustomer"/>.
		/// As we don't have a GUI editing control for these objects, none really use this
		/// factory method.
		/// </summary>
		/// <returns>A <see cref="CustomerFolderCustomer"/> object.</returns>
		internal static CustomerFolderCustomer NewCustomerFolderCustomer()
		{
			return new CustomerFolderCustomer();
		}

		/// <summary>
		/// A static factory method that returns a new <see cref="CustomerFolderCustomer"/>
		/// populated with the given Customer.
		/// </summary>
		/// <returns>A <see cref="CustomerFolderCustomer"/> object.</returns>
		internal static CustomerFolderCustomer NewCustomerFolderCustomer(int customerID)
		{
			return new CustomerFolderCustomer(customerID);
		}

		/// <summary>
		/// A factory method that returns a populated <see cref="CustomerFolderCustomer"/>
		/// </summary>
		/// <param name="reader">DataReader containing the information to populate the object</param>
		/// <returns>A <see cref="CustomerFolderCustomer"/> populated with the given data</returns>
		internal static CustomerFolderCustomer GetCustomerFolderCustomer(SafeDataReader reader)
		{
			CustomerFolderCustomer customerFolderCustomer = new CustomerFolderCustomer();
			customerFolderCustomer.Fetch(reader);

			return customerFolderCustomer;
		}
		#endregion
	}
}
