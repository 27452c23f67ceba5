using System;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	/// <summary>
	/// Provides access to a read-only list of CustomerFolder objects.
	/// </summary>
	/// <remarks>
	/// Use NewCustomerFoldersList() to retrieve a collection populated from the database
	/// containing summary information about all CustomerFolders to which the user
	/// has access.
	/// </remarks>
	[Serializable()]
	public class CustomerFoldersList : Common.FolderObjectsList
	{
		#region Constructors

		private CustomerFoldersList()
			: base()
		{
		}
		#endregion

		#region Indexer
		/// <summary>
		/// Gets a read-only CustomerFolder at a given index
		/// </summary>
		/// <param name="index">index of</param>
		/// <value>A read-only <see cref="CustomerFolder" /> object.</value>
		public CustomerFolder this[int index]
		{
			get { return base.List[index] as CustomerFolder; }
		}
		#endregion

		#region Factory Methods

		/// <summary>
		/// Returns an empty <see cref="CustomerFoldersList" /> object
		/// which can be used to fetch a filled object using the <see cref="GetCustomerFoldersList" /> static
		/// method.
		/// </summary>
		/// <returns>A new but empty <see cref="CustomerFoldersList" />.</returns>
		public static CustomerFoldersList NewCustomerFoldersList(OblaVo.Bacchus.BusinessObjects.Common.FolderType type)
		{
			CustomerFoldersList list = new CustomerFoldersList();
			// Set the Folder type to the one provided
			list.mFolderType = type;
			// Subscribes to the "CustomerFolder" channel so the list can follow changes to
			// customer folders.
			list.RegisterToChannel("CustomerFolder");
			return list;
		}

		/// <summary>
		/// A static factory method that returns a list of all
		/// <see cref="CustomerFolder" /> objects.
		/// </summary>
		/// <returns>A populated <see cref="CustomerFoldersList" /></returns>
		public static CustomerFoldersList GetCustomerFoldersList(FolderType type)
		{
			// The condition is widened with the folder type and the CustomerFolder context before
			// the query; the "as" cast gives null if Session2 returns another type, which would
			// make the next line throw.
			CustomerFoldersList cf = Session2.Instance().GetList(new DefaultCriteria(UpdateCriteria(new SimpleCondition(), type, typeof(CustomerFolder).Name), typeof(CustomerFoldersList))) as CustomerFoldersList;
			// Set after the fetch because the list returned by Session2 does not carry the
			// requested type.
			cf.mFolderType = type;
			cf.RegisterToChannel("CustomerFolder");
			return cf;
		}

		/// <summary>
		/// A static factory method that returns a list of all
		/// <see cref="CustomerFolder" /> objects, but filters the list of returned records based on
		/// a condition.
		/// </summary>
		/// <param name="condition">The filter to use when getting the list</param>
		/// <returns>A populated <see cref="CustomerFoldersList" /></returns>
		public static CustomerFoldersList GetCustomerFoldersList(OblaVo.Filters.Conditions.Condition condition, FolderType type)
		{
			CustomerFoldersList cf = Session2.Instance().GetList(new DefaultCriteria(UpdateCriteria(condition, type, typeof(CustomerFolder).Name), typeof(CustomerFoldersList))) as CustomerFoldersList;
			cf.mFolderType = type;
			cf.RegisterToChannel("CustomerFolder");
			return cf;
		}

		public static IAsyncResult BeginGetList(FolderType type, OblaVo.Filters.Conditions.Condition searchCondition, AsyncCallback callback, object state)
		{
			// Update the criteria to always include the type and personID and the ConditionalType
			searchCondition = UpdateCriteria(searchCondition, type, typeof(CustomerFolder).Name);

			// The state passed in is handed through unchanged, so EndGetList can only restore the
			// folder type when the caller passed a FolderType as state.
			return Session2.Instance().BeginGetList(new FolderCriteria(type, searchCondition, typeof(CustomerFoldersList)), callback, state);
		}

		public static CustomerFoldersList EndGetList(IAsyncResult ar)
		{
			CustomerFoldersList objectList = (CustomerFoldersList)Session2.Instance().EndGetList(ar);
			// With any other state, the list keeps whatever folder type it was built with.
			if (ar.AsyncState is OblaVo.Bacchus.BusinessObjects.Common.FolderType)
			{
				objectList.mFolderType = (OblaVo.Bacchus.BusinessObjects.Common.FolderType)ar.AsyncState;
			}
			objectList.RegisterToChannel("CustomerFolder");
			return objectList;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Gets the fields included in the select step when fetching a list or when retrieving best matches.
		/// </summary>
		/// <returns>FieldCollection</returns>
		protected override FieldCollection GetSelectFields()
		{
			return CustomerFolder.GetSelectProperties();
		}
		/// <summary>
		/// Creates a new <see cref="CustomerFolder" /> and populates it from the <see cref="SafeDataReader" />
		/// passed to the method.
		/// </summary>
		/// <param name="reader">
		/// <see cref="SafeDataReader" /> containing the list of data for the object. Select
		/// Proc does not include all fields so not all fields on the object will be populated.
		/// </param>
		/// <returns>Populated <see cref="CustomerFolder" /> object instance.</returns>
		protected override BacchusBusinessBase2 PopulateObject(CSLA.Data.SafeDataReader reader)
		{
			return CustomerFolder.GetCustomerFolder(reader);
		}

		protected override BacchusRootCollectionBase2 GetNewList()
		{
			// Always creates a MyInformation list, whatever type the list being refreshed has.
			return NewCustomerFoldersList(FolderType.MyInformation);
		}
		protected override string GetFetchContext()
		{
			return typeof(CustomerFolder).Name;
		}
		#endregion
	}
}
