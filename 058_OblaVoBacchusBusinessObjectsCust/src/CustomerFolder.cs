using System;

using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using DevExpress.Xpo;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	/// <summary>
	/// CustomerFolder business object (BaseBacchusBusinessClasses).
	/// </summary>
	[Serializable()]
	public class CustomerFolder : Folder
	{
		#region Constructors

		private CustomerFolder()
		{
			// Called before the ID and type are set, so it always runs, including for folders
			// loaded from a reader.
			RegisterToObjects();
		}

		private CustomerFolder(int ID, OblaVo.Bacchus.BusinessObjects.Common.FolderType type)
			: this()
		{
			SetID(ID);
			InitialisePublishedToItems();
			mFolderType = type;

			// Only MyInformation folders get an empty related-customers collection at creation;
			// other types leave it unset.
			if (mFolderType == OblaVo.Bacchus.BusinessObjects.Common.FolderType.MyInformation)
			{
				InitialiseRelatedObjects();
			}
		}
		#endregion

		#region Initialisation

		private void InitialiseRelatedObjects()
		{
			mRelatedObjectsCollection = CustomerFolderCustomerCollection.NewCustomerFolderCustomerCollection();
		}

		private void InitialisePublishedToItems()
		{
			mPublishedToItemsCollection = CustomerFolderPublishedToItemsCollection.NewCustomerFolderPublishedToItemsCollection();
		}
		#endregion

		public static FieldCollection GetSelectProperties()
		{
			return Folder.GetSelectProperties(typeof(CustomerFolder).Name);
		}

		#region Factory Methods

		/// <summary>
		/// Creates a new Folder object
		/// </summary>
		/// <param name="type">The folder type to create</param>
		/// <returns>A new <see cref="CustomerFolder" /> object.</returns>
		public static CustomerFolder NewCustomerFolder(OblaVo.Bacchus.BusinessObjects.Common.FolderType type)
		{
			// Session2.NewID supplies the ID for a folder not yet saved.
			CustomerFolder cf = new CustomerFolder(Session2.NewID, type);

			return cf;
		}

		/// <summary>
		/// A factory method that returns a <see cref="CustomerFolder"/> object based save information from the
		/// <see cref="Session"/> object or retrieving information from the database if it wasn't stored.
		/// </summary>
		/// <param name="ID">The id of the <see cref="CustomerFolder"/> object which is to be retrieved</param>
		/// <returns>A populated <see cref="CustomerFolder"/></returns>
		public static CustomerFolder GetCustomerFolder(int ID)
		{
			return Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(CustomerFolder))) as CustomerFolder;
		}

		/// <summary>
		/// Loads a CustomerFolder object from the given SafeDatReader. This is to be used in the CustomerFoldersList
		/// only.
		/// </summary>
		/// <param name="reader">The SafeDataReader containing the collection data from which the object should be populated</param>
		/// <returns>A populated CustomerFolder object</returns>
		internal static CustomerFolder GetCustomerFolder(CSLA.Data.SafeDataReader reader)
		{
			CustomerFolder customerFolder = new CustomerFolder();
			// The second argument is false because this path serves CustomerFoldersList rows,
			// which hold only some of the fields.
			customerFolder.Fetch(reader, false);
			return customerFolder;
		}

		#endregion

		#region Overridden Methods

		protected override FolderPublishedToItemsCollection FetchPublishedToItems()
		{
			return CustomerFolderPublishedToItemsCollection.GetCustomerFolderPublishedToItemsCollection(this);
		}

		protected override FolderRelatedObjectsCollection FetchRelatedObjects()
		{
			return CustomerFolderCustomerCollection.GetCustomerFolderCustomerCollection(this);
		}

		protected override void ApplySecurity()
		{
			// Every user may view a customer folder; no other rights are checked here.
			mCanView = true;
		}
		#endregion
	}
}
