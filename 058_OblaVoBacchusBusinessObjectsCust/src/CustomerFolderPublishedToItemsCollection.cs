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
	/// CustomerFolderPublishedToItemsCollection business object (BaseBacchusBusinessClasses).
	/// </summary>
	[Serializable()]
	public class CustomerFolderPublishedToItemsCollection : FolderPublishedToItemsCollection
	{
		#region Constructors

		private CustomerFolderPublishedToItemsCollection()
		{
			// Prevent direct creation
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();
			// Registered when it is built, so both empty and fetched collections get registered.
			RegisterToObjects();
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// A static factory method that returns a new collection that contains no objects.
		/// </summary>
		internal static CustomerFolderPublishedToItemsCollection NewCustomerFolderPublishedToItemsCollection()
		{            
			return new CustomerFolderPublishedToItemsCollection();
		}
		
		/// <summary>
		/// A static factory method that returns a populated collection object.
		/// </summary>
		/// <param name="parent">The parent CustomerFolder object</param>
		/// <returns>A CustomerFolderPublishedToItemsCollection object or null if error</returns>
		internal static CustomerFolderPublishedToItemsCollection GetCustomerFolderPublishedToItemsCollection(CustomerFolder parent)
		{
			CustomerFolderPublishedToItemsCollection collection = new CustomerFolderPublishedToItemsCollection();
			// Built directly instead of through Session2, so it always reads from the database.
			collection.Fetch(parent);
			return collection;
		}
		#endregion

		#region Abstract Overridden Method
		protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
		{
			return CustomerFolderPublishedToItem.GetCustomerFolderPublishedToItem(reader);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the stored procedure name for fetching from CustomerFolderPublishedToItem table based on CustomerFolderID from CustomerFolder parent
		/// </summary>
		protected override string FetchSprocName
		{
			get { return "SelectCustomerFolderPublishedToItemsByCustomerFolderIDOnCustomerFolderID"; }
		}
		#endregion

		protected override FolderPublishedToItem CreateNewPublishedToItem(int id, string name, bool isGroup)
		{
			CustomerFolderPublishedToItem cFPIT = CustomerFolderPublishedToItem.NewCustomerFolderPublishedToItem();

			// Determine whether the object is published to a group or a person then populate it accordingly
			if (!isGroup)
			{
				cFPIT.PersonID = id;
				cFPIT.PersonName = name;
			}
			else
			{
				cFPIT.GroupID = id;
				cFPIT.GroupName = name;
			}
			return cFPIT;
		}
	}
}
