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
	/// CustomerFolderPublishedToItem business object (BaseBacchusBusinessClasses).
	/// </summary>
	[Serializable()]
	public class CustomerFolderPublishedToItem : FolderPublishedToItem
	{
		#region Constructors
		private CustomerFolderPublishedToItem()
		{
			// Prevent direct creation
			MarkAsChild();
		}

		private CustomerFolderPublishedToItem(int ID)
			: this()
		{
			SetID(ID);
		}
		#endregion

		#region Factory Methods

		/// <summary>
		/// A static factory method that returns a new <see cref="CustomerFolderPublishedToItem"/>.
		/// As we don't have a GUI editing control for these objects, none really use this
		/// factory method.
		/// </summary>
		/// <returns>A <see cref="CustomerFolderPublishedToItem"/> object.</returns>
		internal static CustomerFolderPublishedToItem NewCustomerFolderPublishedToItem()
		{
			// Unlike the related customers, each published-to entry gets its own new ID from
			// Session2.
			return new CustomerFolderPublishedToItem(Session2.NewID);
		}

		/// <summary>
		/// A factory method that returns a populated <see cref="CustomerFolderPublishedToItem"/>
		/// </summary>
		/// <param name="reader">DataReader containing the information to populate the object</param>
		/// <returns>A <see cref="CustomerFolderPublishedToItem"/> populated with the given data</returns>
		internal static CustomerFolderPublishedToItem GetCustomerFolderPublishedToItem(SafeDataReader reader)
		{
			CustomerFolderPublishedToItem customerFolderPublishedToItem = new CustomerFolderPublishedToItem();
			customerFolderPublishedToItem.Fetch(reader);

			return customerFolderPublishedToItem;
		}
		#endregion

		#region Abstract Overridden Properties
		protected override string FolderIDString
		{
			// The base class uses this column name to read the folder ID for this folder kind.
			get { return "CustomerFolderID"; }
		}
		#endregion
	}
}
