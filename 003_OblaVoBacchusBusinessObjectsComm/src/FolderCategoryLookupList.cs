using System;
using System.Data;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;

using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	//---------------------------------------------------
	/// <summary>
	/// ReadOnlyCollectionBase collection class
	/// </summary>
	[Serializable()]
	public class FolderCategoryLookupList : BacchusLookupCollectionBase
	{
		private FolderCategoryLookupList()
			: base()
		{}

		//--------------------------------------------
		/// <summary>
		/// Typecasting Indexer to cast for FolderCategory object
		/// </summary>
		public ROFolderCategory this[int index]
		{
			get { return List[index] as ROFolderCategory; }
		}

		#region Fetch methods

		//-----------------------------------------------------------
		/// <summary>
		/// returns a new FolderCategoryLookupList collection
		/// </summary>
		/// <returns>FolderCategoryLookupList object</returns>
		public static FolderCategoryLookupList NewFolderCategoryLookupList()
		{
			FolderCategoryLookupList folderCategoryLookupList = new FolderCategoryLookupList();
			// New lists register to the channel as well, so they receive category updates.
			folderCategoryLookupList.RegisterToChannel("FolderCategory");
			return folderCategoryLookupList;
		}

		//-----------------------------------------------------------
		/// <summary>
		/// Returns complete filled collection.
		/// </summary>
		/// <returns> FolderCategoryLookupList collection</returns>
		public static FolderCategoryLookupList GetFolderCategoryLookupList() 
		{
			FolderCategoryLookupList folderCategoryLookupList = (FolderCategoryLookupList)Session2.Instance().GetList(new DefaultCriteria(typeof(FolderCategoryLookupList)));
			folderCategoryLookupList.RegisterToChannel("FolderCategory");
			return folderCategoryLookupList;
		}

		//-----------------------------------------------------------
		/// <summary>
		/// Returns complete filled collection.
		/// </summary>
		/// <returns> FolderCategoryLookupList collection</returns>
		/// <param name="condition">The condition to be applied to the collection</param>
		public static FolderCategoryLookupList GetFolderCategoryLookupList(Condition condition) 
		{
			//Only return the Folder Categories that the user created or is a system Category
			Condition searchCondition = new Disjunction(new SimpleCondition("FolderCategory.CreatedByPersonID",
				Operator.EqualTo, IdentityUtils.GetCurrentUserID()),
				new SimpleCondition("FolderCategory.CreatedByPersonID", Operator.IsNull));

			// A Conjunction is changed in place, so the caller's condition object gains the
			// visibility filter.
			if(condition is Conjunction)
			{
				((Conjunction)condition).Add(searchCondition);
			}
			else if(condition != null)
			{
				// Any other condition is wrapped, so the caller's object is left unchanged. A null
				// condition is replaced by the visibility filter alone.
				condition = new Conjunction(condition, searchCondition);
			}
			else
				condition = searchCondition;

			// DynamicCriteria is used here, while the overload with no parameters uses
			// DefaultCriteria and applies no visibility filter.
			FolderCategoryLookupList folderCategoryLookupList = (FolderCategoryLookupList)Session2.Instance().GetList(new DynamicCriteria(condition, typeof(FolderCategoryLookupList)));
			folderCategoryLookupList.RegisterToChannel("FolderCategory");
			return folderCategoryLookupList;
		}

		//-----------------------------------------------------------
		/// <summary>
		/// Fetches data from database.
		/// </summary>
		/// <param name="conn">database connection</param>
		protected override void Fetch( System.Data.IDbConnection conn) 
		{
			AdoHelper helper = AdoHelper.CreateHelper(Provider);
			// The stored procedure receives the current user's ID, so what it returns is limited
			// to that user.
			SafeDataReader reader = new SafeDataReader(helper.ExecuteReader( conn, FetchSprocName,
				false, IdentityUtils.GetCurrentUserID()));
			try 
			{
				// true selects name-based reading, so the column aliases must match
				// ROFolderCategory.
				Fetch(reader, true);
			}
			finally 
			{
				// The reader is closed even if populating the list throws.
				reader.Close();
			}
		}
		#endregion

		#region Overrides
		// ------------------------------------------------------------------------
		/// <summary>
		/// Returns the property names to be used in the select statement
		/// </summary>
		/// <returns>property names to be used in the select statement </returns>
		protected override FieldCollection GetSelectFields()
		{
			return ROFolderCategory.GetSelectProperties();
		}

		// ------------------------------------------------------------------------
		/// <summary>
		/// Populates a new ROFolderCategory object using the data reader passed in
		/// </summary>
		/// <param name="reader">data reader containing the data</param>
		/// <returns>populated ROFolderCategory object</returns>
		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			return ROFolderCategory.GetROFolderCategory(reader, textBased);
		}

		// ------------------------------------------------------------------------
		/// <summary>
		/// Contextual information used when a read-only list is fetched
		/// </summary>
		protected override string FetchContext
		{
			get { return "FolderCategory"; }
		}

		// ------------------------------------------------------------------------
		/// <summary>
		/// Name of the stored procedure used to fetch the list
		/// </summary>
		protected override string FetchSprocName
		{
			get { return "SelectFolderCategorys"; }
		}

		// ------------------------------------------------------------------------
		/// <summary>
		/// Creates a read-only item from an updated FolderCategory object
		/// </summary>
		/// <param name="updatedObject">the updated object</param>
		/// <returns>new read-only item, or null if the object is not a FolderCategory</returns>
		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
			if(updatedObject is FolderCategory)
			{
				// Only FolderCategory updates produce read-only items. Any other object returns
				// null.
				return ROFolderCategory.NewROFolderCategory(updatedObject as FolderCategory);
			}
			return null;
		}

		// ------------------------------------------------------------------------
		/// <summary>
		/// Returns a new, empty list of this type
		/// </summary>
		protected override BacchusReadOnlyCollectionBase2 CreateNewList()
		{
			return new FolderCategoryLookupList();
		}

		#endregion

	}
}
