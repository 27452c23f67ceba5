using System;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	/// <summary>
	/// CustomerFolderCustomerCollection business object (BaseBacchusBusinessClasses).
	/// </summary>
	[Serializable()]
	public class CustomerFolderCustomerCollection : FolderRelatedObjectsCollection
	{
		#region Constructors

		/// <summary>
		/// A child collection, saved along with its parent CustomerFolder.
		/// </summary>
		private CustomerFolderCustomerCollection()
		{
			// Prevent direct creation
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();
        }
		#endregion

		#region Factory Methods

		/// <summary>
		/// A static factory method that returns a new collection that contains no objects.
		/// </summary>
		internal static CustomerFolderCustomerCollection NewCustomerFolderCustomerCollection()
		{            
			return new CustomerFolderCustomerCollection();
		}

		/// <summary>
		/// Loads a CustomerFolderCustomerCollection based on the parent CustomerFolder. This method
		/// DOES NOT use Session2 ! This is to be used when retrieving information from a CustomerFolder object.
		/// </summary>
		/// <param name="parent">The <see cref="CustomerFolder"/> object</param>
		/// <returns>A <see cref="CustomerFolderCustomerCollection"/></returns>
		internal static CustomerFolderCustomerCollection GetCustomerFolderCustomerCollection(CustomerFolder parent)
		{
			// Built directly instead of through Session2, so each call reads the database again
			// rather than reusing a cached list.
			CustomerFolderCustomerCollection collection = new CustomerFolderCustomerCollection();
			collection.Fetch(parent);
			return collection;
		}
		#endregion

		#region Abstract Overridden Methods
		protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
		{
			return CustomerFolderCustomer.GetCustomerFolderCustomer(reader);
		}
		protected override FolderRelatedObject CreateNewRelatedObject(int ID)
		{
			// The ID passed in is a customer ID; it becomes the member's ID.
			return CustomerFolderCustomer.NewCustomerFolderCustomer(ID);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the stored procedure name for fetching from CustomerFolderCustomer table based on CustomerFolderID from CustomerFolder parent
		/// </summary>
		protected override string FetchSprocName
		{
			// The base class uses this procedure name to load the members for the parent folder.
			get { return "SelectCustomerFolderCustomersByCustomerFolderIDOnCustomerFolderID"; }
		}
		#endregion
	}
}
