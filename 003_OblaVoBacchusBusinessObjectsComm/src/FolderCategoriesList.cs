using System;

using OblaVo.Filters.Conditions;
using CSLA;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.QueryBuilder;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Security;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	#region FolderCategoriesList TreeItemCollection object
	/// <summary>
	/// Represents a collection of Folder object collections
	/// </summary>
	[Serializable()]
	public class FolderCategoriesList : ManagedListBase
	{
		/// <summary>
		/// This constructor is private. Instances come from NewFolderCategoriesList or
		/// GetFolderCategoriesList, which also register the channel.
		/// </summary>
		private FolderCategoriesList()
			: base()
		{}

		#region Properties
		//Implement a strongly typed indexer
		public FolderCategory this[int index]
		{
			get { return base.List[index] as FolderCategory; }
		}

		//Implement a strongly typed Add method
		public void Add(FolderCategory folderCategory)
		{
			base.Add(folderCategory);
		}

		//Implement a strongly typed Remove method
		public void Remove(FolderCategory folderCategory)
		{
			base.Remove(folderCategory);
		}

		//Implement a strongly typed Contains method
		public bool Contains(FolderCategory item)
		{
			return base.Contains(item);
		}
		#endregion

		#region FolderCategory Fetch / Insert / Update / Delete / Refresh methods
		/// <summary>
		/// Creates a new empty collection of FolderCategory objects
		/// </summary>
		/// <returns>a new FolderCategory collection</returns>
		public static FolderCategoriesList NewFolderCategoriesList()
		{
			FolderCategoriesList folderCategoriesList = new FolderCategoriesList();
			// Registering to the "FolderCategory" channel keeps the list in step with changes to
			// categories.
			folderCategoriesList.RegisterToChannel("FolderCategory");
			return folderCategoriesList;
		}

		/// <summary>
		/// Fetches all the FolderCategory objects
		/// </summary>
		/// <returns>collection of FolderCategory objects</returns>
		public static FolderCategoriesList GetFolderCategoriesList()
		{
			// A null condition means no filter, so every category is returned.
			return GetFolderCategoriesList(null);
		}

		/// <summary>
		/// Fetches the list of FolderCategory objects based on the condition passed in
		/// </summary>
		/// <param name="searchCondition">criteria to filter the FolderCategory objects by</param>
		/// <returns>collection of FolderCategory objects meeting the search criteria</returns>
		public static FolderCategoriesList GetFolderCategoriesList(Condition searchCondition)
		{
			// The list comes through the session, then is registered to the same channel as a new
			// list.
			FolderCategoriesList folderCategoriesList = (FolderCategoriesList)Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(FolderCategoriesList)));
			folderCategoriesList.RegisterToChannel("FolderCategory");
			return folderCategoriesList;
		}
		#endregion

		#region Overrides
		// ------------------------------------------------------------------------
		/// <summary>
		/// Creates a new FolderCategory object
		/// </summary>
		/// <returns>new FolderCategory object</returns>
		public override ManagedListItemBase AddNew()
		{
			return FolderCategory.NewFolderCategory();
		}
		// ------------------------------------------------------------------------
		/// <summary>
		/// Returns the property names to be used in the select statement
		/// </summary>
		/// <returns>property names to be used in the select statement </returns>
		protected override FieldCollection GetSelectFields()
		{
			return FolderCategory.GetSelectProperties();
		}

		// ------------------------------------------------------------------------
		/// <summary>
		/// Populates a new FolderCategory object using the data reader passed in
		/// </summary>
		/// <param name="reader">data reader containing the data</param>
		/// <returns>populated FolderCategory object</returns>
		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			return FolderCategory.GetFolderCategory(reader);
		}

		// ------------------------------------------------------------------------
		/// <summary>
		/// Returns a new, empty object of the collection type
		/// </summary>
		/// <returns>new, empty collection object</returns>
		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return FolderCategoriesList.NewFolderCategoriesList();
		}
		// ------------------------------------------------------------------------
		/// <summary>
		/// To provide context to when the timing of raising events will be
		/// </summary>
		protected override string GetFetchContext()
		{
			return "FolderCategory";
		}
                
		// ------------------------------------------------------------------------
		/// <summary>
		/// Called by the tree infrastructure to populate child objects
		/// </summary>
		/// <param name="parentItem">The parent of the child objects being fetched</param>
		/// <returns>A list of child objects to be added under the parent object</returns>
		protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
		{
			// This selects the categories whose parent path equals the parent item's ID, which
			// gives one tree level.
			return FolderCategoriesList.GetFolderCategoriesList(new SimpleCondition(GetParentIDPath(), 
				"=", parentItem.ID));
		}

		// ------------------------------------------------------------------------
		/// <summary>
		/// Called by the tree infrastructure to populate child objects
		/// </summary>
		/// <param name="parentID">The ID of the parent of the child objects being fetched</param>
		/// <returns>A list of child objects to be added under the parent object</returns>
		protected override ManagedListBase DoFetchChildren(int parentID)
		{
			// If no parent specified
			if(parentID == -1)
			{
					// A parent ID of -1 means root level, so it matches categories that have no
					// parent set.
					return GetFolderCategoriesList(new SimpleCondition(GetParentIDPath(), Operator.IsEmpty));
			}
			else
			// If parent specifies
			{
				return FolderCategoriesList.GetFolderCategoriesList(new SimpleCondition(GetParentIDPath(), 
					"=", parentID));
			}
		}
		#endregion
	}
	#endregion
}
