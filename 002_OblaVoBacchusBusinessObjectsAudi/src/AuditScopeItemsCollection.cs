using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using Observer;
using GotDotNet.ApplicationBlocks.Data;
using System.Collections.Specialized;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    /// <summary>
    /// Child collection of an audit's scope items. At most one item is main, enforced by
    /// ValidateMain, and a checksum taken at fetch time lets the save detect concurrent edits.
    /// </summary>
    [System.Serializable()]
    public class AuditScopeItemsCollection : BacchusBusinessCollectionBase
    {
        private string mChecksum = string.Empty;

        #region Constructors

        #region Private

        /// <summary>
        /// Marked as a child so it is saved through its parent audit rather than on its own.
        /// </summary>
        private AuditScopeItemsCollection()
        {
            /* require use of factory methods */
            AllowSort =
            AllowFind =
            AllowEdit = true;
            MarkAsChild();
        }

        #endregion

        #endregion
        #region Factory Methods

        #region Internal

        internal static AuditScopeItemsCollection NewAuditScopeItemsCollection()
        {
            return new AuditScopeItemsCollection();
        }

        #endregion
        internal static AuditScopeItemsCollection GetAuditScopeItemsCollection(Audit parent)
        {            
            // Goes through the session cache, so the returned instance may be shared with other
            // callers holding the same audit ID.
            return Session2.Instance().GetList(new Criteria(parent.ID)) as AuditScopeItemsCollection;
        }

        #endregion
        #region Indexers
        /// <summary>
        /// Returns AuditScopeItem by the specified index.
        /// </summary>
        ///
        public AuditScopeItem this[
        int index]
        {
            get
            {
                return List[index] as AuditScopeItem;
            }
        }        

        /// <summary>
        /// Returns AuditScopeItem by the specified ID and type, or null if not found.
        /// </summary>
        /// <param name="ID">AuditScopeItem ID.</param>
        /// <param name="type">AuditScopeItem type.</param>
        public AuditScopeItem AuditScopeItemByID(int ID, ScopeItemType type)
        {
            // Items are identified by ID and type together, since the same ID can occur under
            // different scope item types.
            foreach (AuditScopeItem item in List)
                if (item.Type.Equals(type))
                    if (item.ID.Equals(ID))
                    {
                        return item;
                    }

            return null;
        }
        #endregion
        #region Add/Remove
        
        /// <summary>
        /// Adds New AuditScopeItem by the specified details.
        /// </summary>
        /// <param name="itemID">Item Id</param>
        /// <param name="type">Type (from enumeration)</param>
        /// <param name="isMain">Is Main (to AuditScopeItemCollection)</param>
        /// <returns></returns>
        public AuditScopeItem AddNewAuditScopeItem(int itemID, ScopeItemType type, bool isMain)
        {
            AuditScopeItem result = AuditScopeItem.NewAuditScopeItem(itemID,type);
            // IsMain is set before Add so that Add sees the flag and clears it on every other
            // item.
            result.IsMain = isMain;
            Add(result);
            return result;
        }
        
        /// <summary>
        /// Gets Main Scope ITem 
        /// </summary>       
        public AuditScopeItem GetMainScopeItem()
        {
            foreach (AuditScopeItem item in List)            
                if (item.IsMain)
                    return item;
                
            return null;

        }
        
        /// <summary>
        /// Adds New AuditScopeItem by the specified details.
        /// </summary>
        /// <param name="itemID">Item Id</param>
        /// <param name="name">Name</param>
        /// <param name="path">Path</param>
        /// <param name="type">Type (from enumeration)</param>
        /// <param name="isMain">Is Main (to AuditScopeItemCollection)</param>
        /// <returns></returns>
        public AuditScopeItem AddNewAuditScopeItem(int itemID,string name, string path,ScopeItemType type, bool isMain)
        {
            AuditScopeItem result = AuditScopeItem.NewAuditScopeItem(itemID, name, path, type);            
            result.IsMain = isMain;
            Add(result);
            return result;
        }

        /// <summary>
        /// Adds New AuditScopeItem by the specified details.
        /// </summary>
        /// <param name="itemID">Item Id</param>
        /// <param name="name">Name</param>
        /// <param name="path">Path</param>
        /// <param name="type">Type (from enumeration)</param>
        /// <param name="isMain">Is Main (to AuditScopeItemCollection)</param>
        /// <param name="statusValues">Status Values</param>
        /// <returns></returns>
        public AuditScopeItem AddNewAuditScopeItem(int itemID, string name, string path, ScopeItemType type, bool isMain, ListDictionary statusValues)
        {
            // Status values are applied after the item is already in the collection, so the add
            // notifications fire before the status values change.
            AuditScopeItem result = AddNewAuditScopeItem(itemID, name, path, type, isMain);
            result.ApplyStatusValues(statusValues);
            return result;
        }


        /// <summary>
        /// Adds RelatedAuditScopeItemsCollection  as as new AuditScopeItems 
        /// <remarks>Adding AuditScopeItems as new entities</remarks>
        /// </summary>
        /// <param name="relatedItems">RelatedAuditScopeItemsCollection</param>
        public void Add(RelatedAuditScopeItemsCollection relatedItems)
        {
            // Related items are reused as they are, not cloned, and re-marked as new so that
            // saving inserts them for this audit.
            foreach (AuditScopeItem item in relatedItems )
            {
                item.SetNew();
                this.Add(item);
            }
        }
        /// <summary>
        /// Adds AuditScopeItemsCollection  as as new AuditScopeItems 
        /// <remarks>Adding AuditScopeItems as new entities</remarks>
        /// </summary>
        /// <param name="existingScopeItems">AuditScopeItemsCollection</param>
        internal  void Add(AuditScopeItemsCollection existingScopeItems)
        {
            foreach (AuditScopeItem item in existingScopeItems )
            {
                // Cloned so the source collection keeps its own items, and then marked new so the
                // copy is inserted rather than updated.
                AuditScopeItem newItem = item.Clone() as AuditScopeItem ;
                //Set AuditScopeItem new to add tp AuditScopeItems collection as 'none existing' item
                newItem.SetNew();
                this.Add(newItem);
            }
        }
        /// <summary>
        /// Adds new AuditScopeItem to the collection.
        /// </summary>
        /// <param name="item">The new AuditScopeItem.</param>
        public void Add(AuditScopeItem item)
        {
            // Duplicates are silently ignored, so adding the same item twice raises no
            // count-change event.
            if (!Contains(item))
            {
                List.Add(item);
                // A newly added main item takes over from any earlier main item.
                if (item.IsMain)
                    ValidateMain(item);
                NotifyScopeItemCountChange();
            }
        }


        /// <summary>
        /// Removes specified AuditScopeItem from the collection.
        /// </summary>
        /// <param name="item">AuditScopeItem to remove.</param>
        public void Remove(AuditScopeItem item)
        {
            if (Contains(item))
            {
                List.Remove(item);
                // Removing the main item leaves the collection with no main item, so listeners are
                // told the main scope is invalid.
                if (item.IsMain && Parent != null) NotifyChangeMainScope();
                NotifyScopeItemCountChange();
            }
        }

        /// <summary>
        /// Removes specified AuditScopeItem from the collection.
        /// </summary>
        /// <param name="ID">AuditScopeItem ID to remove.</param>
        /// <param name="type">AuditScopeItem type to remove.</param>
        public void Remove(int ID, ScopeItemType type)
        {
            // Removes only the first match and returns at once. This also avoids enumerating List
            // after Remove has changed it.
            foreach (AuditScopeItem item in List)
                if (item.Type.Equals(type))
                    if (item.ID.Equals(ID))
                    {
                        Remove(item);
                        return;
                    }

        }

        #endregion

        #region Contains

        /// <summary>
        /// Returns True is AuditScopeItem exists in dataSet.
        /// </summary>
        /// <param name="item">AuditScopeItem that should be checked.</param>
        public bool Contains(AuditScopeItem item)
        {
            foreach (AuditScopeItem obj in List)
                if (obj.Equals(item))
                    return true;

            return false;
        }

        /// <summary>
        /// Returns True is AuditScopeItem exists in dataSet.
        /// </summary>
        /// <param name="ID">AuditScopeItem ID that should be checked.</param>
        /// <param name="type">AuditScopeItem type that should be checked.</param>
        public bool Contains(int ID, ScopeItemType type)
        {
            foreach (AuditScopeItem item in List)
                if (item.Type.Equals(type))
                    if (item.ID.Equals(ID))
                    {
                        return true;
                    }

            return false;
        }

        /// <summary>
        /// Returns True is AuditScopeItem exists in deleted items.
        /// </summary>
        /// <param name="item">AuditScopeItem that should be checked.</param>
        public bool ContainsDeleted(AuditScopeItem item)
        {
            foreach (AuditScopeItem obj in deletedList)
                if (obj.Equals(item))
                    return true;

            return false;
        }

        /// <summary>
        /// Returns True is AuditScopeItem exists in deleted items.
        /// </summary>
        /// <param name="ID">AuditScopeItem ID that should be checked.</param>
        /// <param name="type">AuditScopeItem type that should be checked.</param>
        public bool ContainsDeleted(int ID, ScopeItemType type)
        {
            foreach (AuditScopeItem item in deletedList)
                if (item.Type.Equals(type))
                    if (item.ID.Equals(ID))
                    {
                        return true;
                    }

            return false;
        }

        #endregion

        #region Data Access
        
        /// <summary>
        /// Validates Main state
        /// </summary>
        internal void ValidateMain(AuditScopeItem scopeItem)
        {
            // Every other item is cleared inside BeginUpdate/EndUpdate. Their EndUpdate
            // notifications see IsMain false, so OnNotification does not call back into this
            // method.
            foreach (AuditScopeItem item in List)
            {
                if (!item.Equals(scopeItem))
                {
                    item.BeginUpdate();
                    item.IsMain = false;
                    item.EndUpdate();
                }
            }
          
                // Raised even when no other item was main, so listeners always re-check the main
                // scope after a main item is set.
                NotifyChangeMainScope();          
        }

        private void NotifyChangeMainScope()
        {
            
           NotifyEvent("MainScopeItemInvalid",true);
        }

        private void NotifyScopeItemCountChange()
        {

            NotifyEvent("ScopeItemCountInvalid", true);
        }

        private void CalculateChecksum()
        {
            // The checksum covers only the IsMain property. Changes to other item properties do
            // not count as concurrent edits here.
            mChecksum = ConcurrencyUtils.GenerateMD5Checksum(this, "IsMain");
        }

        /// <summary>
        /// Called by the server side DataPortal prior to calling the 
        /// requested DP method.
        /// </summary>
        /// <param name="criteria">The selection criteria, or null if none was specified.</param>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria subCriteria = criteria as Criteria;
            // Throws if the criteria is not this class's Criteria, because subCriteria would be
            // null.
            Fetch(subCriteria.mParentID);
        }

        /// <summary>
        /// Loads a AuditScopeItemsCollection.
        /// </summary>
        private void Fetch(int parentID)
        {
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);

                    using (SafeDataReader dr = new SafeDataReader(helper.ExecuteReader(connection, "SelectAuditScopeItemsByAuditIDOnAuditID", parentID)))
                    {
                        try
                        {
                            // Items are added directly to List, bypassing Add, so loading raises
                            // no main or count notifications and does not re-validate IsMain.
                            while (dr.Read())
                                this.List.Add(AuditScopeItem.GetAuditScopeItem(dr, false));
                            // The checksum is taken right after loading, so it reflects the stored
                            // state that later saves compare against.
                            CalculateChecksum();                            
                        }
                        finally
                        {
                            dr.Close();
                        }
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        #endregion

        #region IListObjectHandler methods

        /// <summary>
        /// Returns the actual object that is in the collection.
        /// </summary>
        /// <param name="busObj">Business object ot check.</param>
        /// <returns>Bacchus object</returns>
        protected override BacchusBusinessBase GetListObject(BacchusBusinessBase busObj)
        {
            // Finds the local item by ID and type, not by reference, so it can be matched to a
            // server-side copy.
            return AuditScopeItemByID((busObj as AuditScopeItem).ID,(busObj as AuditScopeItem).Type);
        }

        /// <summary>
        /// Sets Collection Concurrency rule in case of concurrency
        /// </summary>
        /// <param name="parentObject">Parent Object</param>
        /// <param name="serverCollection">Server Collection</param>        
        protected override void CheckConcurrency(BacchusBusinessBase parentObject, BacchusBusinessCollectionBase serverCollection)
        {
            AuditScopeItemsCollection server = serverCollection as AuditScopeItemsCollection;
            if (server!= null)
            {
                // Any checksum difference means another user changed which item is main, so the
                // parent audit's collection concurrency rule is set.
                if (server.mChecksum!=mChecksum)
                    //Concurrency found on children collection modify parent object state according to concurrency rule
                    (parentObject as Audit).SetCollectionConcurrencyRule(false );                
            }
        }

        /// <summary>
        /// Gets the matching collection from server collection
        /// </summary>
        /// <param name="parentServerObject">Parent server Object</param>
        /// <returns>server collection</returns>
        protected override BacchusBusinessCollectionBase GetServerCollection(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
                return (parentServerObject as Audit).AuditScopeItemsCollection;

            return null;
        }

        /// <summary>
        /// Copy Checksum of a specified collection
        /// </summary>
        /// <param name="coll">Collection to copy checksum from</param>        
        protected override void CopyChecksum(BacchusBusinessCollectionBase coll)
        {
            AuditScopeItemsCollection source = coll as AuditScopeItemsCollection;
            // Used to adopt the server checksum, for example after a refetch, so the next
            // comparison starts from the new state.
            mChecksum = source.mChecksum;
        }

        protected override void OnNotification(EventBase evt)
        {
            SimpleEvent Event = evt as SimpleEvent;

            // Only EndUpdate matters here. An item edited to become main demotes all the others.
            if (Event.Name.Equals("EndUpdate"))
            {                
                if ((evt.Source as AuditScopeItem).IsMain)
                    ValidateMain(evt.Source as AuditScopeItem);
            }
        }

        #endregion

        #region [ AuditScopeItemsCollection Criteria ]

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// -1 means no parent until the constructor sets it.
            /// </summary>
            public int mParentID = -1;
            public Criteria(int parentID)
                : base(typeof(AuditScopeItemsCollection))
            {
                mParentID = parentID;
            }
        }

        #endregion
    }
}
