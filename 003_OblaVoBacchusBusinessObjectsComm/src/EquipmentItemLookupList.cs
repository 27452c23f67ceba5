using System;
using System.Data;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using CSLA;
using CSLA.Data;
using ReadOnlyCollectionBase = CSLA.ReadOnlyCollectionBase;

using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

using OblaVo.Bacchus.Core;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// A simple collection of Equipment Items
	/// </summary>
	[Serializable]
	public class EquipmentItemLookupList : BacchusLookupCollectionBase
	{

        #region Poor Performance / Maintainability

        /// <summary>
        /// Shared by every instance and filled once at type initialisation; it holds archived and
        /// unarchived items alike.
        /// </summary>
        private static EquipmentItemLookupList mAllEquipmentItems;

        #endregion

        #region Cache Equipment Item Lookup list

        /// <summary>
        /// Set after the first ReplaceList or MergeList so later loads no longer feed the
        /// first-load list.
        /// </summary>
        private bool mFirstListLoaded;
        private EquipmentItemLookupList mFirstLoadEquipmentItemList;

        #endregion

        #region Constructors

        /// <summary>
        /// Runs the query for all items when the type is first touched, so any failure there
        /// surfaces as a type initialisation error.
        /// </summary>
        static EquipmentItemLookupList() {
            //pre-fetch all records at type initialisation, used to compensate for default caching functionality
            GetAllEquipmentItemsInternal(false);        
        }

        private EquipmentItemLookupList() {
        }
		#endregion

		#region Presentation Layer

        // The item of collection, used to make the collection a typed collection
        public ROEquipmentItem this[int index]
        {
            get
            {
                return List[index] as ROEquipmentItem;
            }
        }

		public ROEquipmentItem EquipmentItemByID(int ID)
		{
			foreach(ROEquipmentItem item in List)
			{
				if (item.ID == ID) return item;
			}
			return null;
		}


        /// <summary>
        /// The list is locked outside this method, so it is unlocked just for the add and locked
        /// again.
        /// </summary>
        private void InternalAdd(IEquipmentItemSummary equipmentItem)
        {
            Locked = false;

            List.Add(equipmentItem);

            Locked = true;
        }


        /// <summary>
        /// NOTE: This function should always be used to get the EquipmentItemList so that it can cache the first result
        /// </summary>
        /// <returns>The new list</returns>
        private EquipmentItemLookupList CreateLookupList()
        {
            // The first list created by this instance is remembered so later loads can add newly
            // returned items to it.
            EquipmentItemLookupList ret = null;

            // Check if we have added a list before
            if (mFirstLoadEquipmentItemList == null)
                ret = mFirstLoadEquipmentItemList = new EquipmentItemLookupList();
            else
                ret = new EquipmentItemLookupList();

            return ret;
        }

        /// <summary>
        /// Appends an archived equipment item to the list if it is not already present
        /// </summary>
        /// <param name="equipmentItemId">Archived equipment item to append to the list</param>
        /// <returns>Archived lookup list</returns>
        public EquipmentItemLookupList CloneAndAppendEquipmentItemIfArchivedById(int equipmentItemId)
        {
            EquipmentItemLookupList aList = CreateLookupList();
            
            // Copies the current items into a new list so the original is not changed.
            foreach (ROEquipmentItem li in List.OfType<ROEquipmentItem>())
            {
                aList.Add(li);
            }

            var AlreadyContainsEquipmentItem = aList.Cast<ROEquipmentItem>().Any(p => p.ID == equipmentItemId);

            // An ID of -1 or one already present needs no extra fetch.
            if (equipmentItemId == -1 || AlreadyContainsEquipmentItem)
            {
                return aList;
            }

            // Fetches the item only when it has this ID and is archived; an unarchived item not in
            // the list is not added.
            var equipmentItemCriteria = new OblaVo.Filters.Conditions.Conjunction(
                new Condition[] {
                        new SimpleCondition("EquipmentItem.ID", Operator.Equal, new object[] { equipmentItemId}),
                        new SimpleCondition("EquipmentItem.IsArchived", Operator.Equal, new object[] { true}) });

            //Get all archived items
            foreach (ROEquipmentItem li in GetEquipmentItemLookupList(equipmentItemCriteria).OfType<ROEquipmentItem>())
            {
                aList.Add(li);
            }
            return aList;
        }


        /// <summary>
        /// Appends all archived equipment items only - note it could be more efficient to call the overriden method
        /// that takes an archived equipment item Id because all the data for that item would be fetched again
        /// </summary>
        /// <returns>Combined equipment item lookup list</returns>
        public EquipmentItemLookupList CloneAndAppendAllArchivedEquipmentItems(bool forceReload = false)
        {
            return GetAllEquipmentItemsInternal(forceReload);
        }

        /// <summary>
        /// Performance/Maintainability hack - if the data is going to be reloaded
        /// the list will be updated with all archived and unarchivedd items
        /// </summary>
        /// <returns>All active and archived items</returns>
        private static EquipmentItemLookupList GetAllEquipmentItemsInternal(bool forceReload)
        {

            // The cached list is reused unless a reload is forced; a reload replaces it for all
            // callers.
            if (mAllEquipmentItems != null && !forceReload)
            {            
                return mAllEquipmentItems;            
            }
            else
            {
                mAllEquipmentItems = null;

                mAllEquipmentItems = new EquipmentItemLookupList();

                // Matching archived true or false selects every equipment item.
                var archivedAndUnarchivedCriteria = new Disjunction(
                    new Condition[] {
                        new SimpleCondition("EquipmentItem.IsArchived", Operator.Equal, new object[] { true}),
                        new SimpleCondition("EquipmentItem.IsArchived", Operator.Equal, new object[] { false}) });

                mAllEquipmentItems.MergeList(GetEquipmentItemLookupList(archivedAndUnarchivedCriteria));

                return mAllEquipmentItems;                   
            }      
        }

        /// <summary>
        /// Need to cache the first returned list because it could have been loaded with equipment items that are currently selected
        /// </summary>
        /// <param name="list">List of RO Equipment Items</param>
        public override void ReplaceList(ReadOnlyCollectionBase list)
        {            
            base.ReplaceList(list);
            CheckExistingEquipmentItemsPresentOnFirstLoad(list);            
        }


        /// <summary>
        /// Need to cache the first returned list because it could have been loaded with equipment items that are currently selected
        /// </summary>
        /// <param name="list">List of RO Equipment Items</param>
        public override void MergeList(ReadOnlyCollectionBase list)
        {
            base.MergeList(list);
            CheckExistingEquipmentItemsPresentOnFirstLoad(list);
        }

        /// <summary>
        /// Runs only once, after the first load, and only if a first-load list was created; items
        /// already in that list are not added again.
        /// </summary>
        private void CheckExistingEquipmentItemsPresentOnFirstLoad(ReadOnlyCollectionBase list)
        {
            if ((!mFirstListLoaded) && (mFirstLoadEquipmentItemList != null))
            {
                List<ROEquipmentItem> firstList = mFirstLoadEquipmentItemList.OfType<ROEquipmentItem>().ToList();

                // add new results to the original list
                list.OfType<ROEquipmentItem>().ToList().ForEach(p =>
                {
                    if (!firstList.Contains(p))
                    {
                        mFirstLoadEquipmentItemList.Add(p);
                    }
                });

                mFirstListLoaded = true;
            }
        }

		#endregion

		#region Factory Methods

        public static EquipmentItemLookupList NewEquipmentItemLookupList()
        {
            return new EquipmentItemLookupList();
        }

        public static EquipmentItemLookupList GetEquipmentItemLookupList()
        {
            return (EquipmentItemLookupList)Session2.Instance().GetList(new DefaultCriteria(typeof(EquipmentItemLookupList)));
        }

        public static EquipmentItemLookupList GetEquipmentItemLookupList(Condition condition)
        {
            return Session2.Instance().GetList(
                new DynamicCriteria(condition, typeof(EquipmentItemLookupList)))
                as
                EquipmentItemLookupList;
        }

        public static EquipmentItemLookupList GetEquipmentItemLookupList(int id)
        {
            return Session2.Instance().GetList(
                new DynamicCriteria(new SimpleCondition("EquipmentItem.ID", Operator.Equal, new object[] { id }), typeof(EquipmentItemLookupList)))
                as
                EquipmentItemLookupList;
        }

        public static IAsyncResult BeginPageEquipmentItemLookupList(Condition condition, ListPagedCallback listPaged, AsyncCallback callback, Object state)
        {
            PageableCriteriaBase criteria = new DynamicCriteria(condition, typeof(EquipmentItemLookupList));
            return Session2.Instance().BeginPageList(criteria, listPaged, callback, state);
        }

        public static void EndPageEquipmentItemLookupList(IAsyncResult ar)
        {
            Session2.Instance().EndPageList(ar);
        }

        public static void PageEquipmentItemLookupList(Condition condition, ListPagedCallback listPaged, object state)
        {
            PageableCriteriaBase criteria = new DynamicCriteria(condition, typeof(EquipmentItemLookupList));
            Session2.Instance().PageList(criteria, listPaged, state);
        }		

		#region Overrides


        /// <summary>
        /// Only Number and Description are shown when the list is displayed.
        /// </summary>
        public override System.Collections.ArrayList DisplayableColumns
        {
            get
            {
                System.Collections.ArrayList ret = new ArrayList();
                ret.Add("Number");
                ret.Add("Description");
                return ret;
            }
        }

		public override bool IsHierarchical
		{
			get
			{
				return false;
			}
		}
		#endregion
        #endregion

		#region Implementation Specific

		protected override string FetchContext { get { return "EquipmentItem"; } }

		protected override FieldCollection GetSelectFields()
		{
			
			return ROEquipmentItem.GetSelectProperties( );
			
		}
		protected override string FetchSprocName { get { return "SelectEquipmentItems"; } }

		
		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			// Using base class factory just passes reader to reference item's factory
			return ROEquipmentItem.GetROEquipmentItem(reader, textBased);
		}

	    protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
	    {
	        throw new NotImplementedException("Method is not implemented in this class");
	    }

        

        /// <summary>
        /// Lists produced by the base class are of this type so the overrides above apply to them.
        /// </summary>
        protected override BacchusReadOnlyCollectionBase2 CreateNewList()
        {
            return new EquipmentItemLookupList();
        }

	
		#endregion
	}
}
