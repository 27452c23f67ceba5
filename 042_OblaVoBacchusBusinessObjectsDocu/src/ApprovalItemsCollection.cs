namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	using System;
	using System.Data;
	using System.Data.SqlTypes;
	using CSLA;
	using CSLA.Data;
	using OblaVo.Bacchus.BusinessObjects.Common;
	using OblaVo.Bacchus.BusinessObjects.CommonTypes; 
	using OblaVo.Filters.Conditions;
	using GotDotNet.ApplicationBlocks.Data;
	using Observer;
	using OblaVo.Bacchus.DataAccess;
	using System.Collections.Generic;
	using System.Reflection;	using OblaVo.Bacchus.Security.Common;
	using OblaVo.CSLAUtils.Session;
	
	
    [Serializable]
    public class ApprovalItemsCollection : WorkflowItemsCollection
    {    
        #region Indexers
        /// <summary>
        /// Indexer for the collection
        /// </summary>
        /// <param name="index">The index of the item to return</param>
        /// <returns>The item for the specified index</returns>
        public ApprovalItem this[int index]
        {
            get
            {
                return (List[index] as ApprovalItem);
            }
        }
        #endregion

        public void Add(ApprovalItemsCollection approvalItems)
        {
            // Each source item is rebuilt as a new ApprovalItem carrying only the person, workflow
            // order and sort order, so responses and IDs from the source are not carried over.
            foreach(ApprovalItem item in  approvalItems)
            {
                ApprovalItem newApprovalItem = ApprovalItem.NewApprovalItem(item.NotifiedPersonID,  item.NotifiedPersonName, item.NotifiedPersonIsArchived);
                newApprovalItem.WorkflowOrder = item.WorkflowOrder;
                newApprovalItem.SortOrder = item.SortOrder;
                // Goes through Add(ApprovalItem), so a person already in this collection is
                // skipped and the cycle status is re-evaluated after each item.
                Add(newApprovalItem);
            }
        }

        public void Add(ApproverTemplatesCollection approverTemplates)
        {
            // Unlike the overload above, this replaces the whole list: applying a template
            // discards any approvers already present.
            Clear();
            foreach(ApproverTemplate item in approverTemplates)
            {
                ApprovalItem newApprovalItem = ApprovalItem.NewApprovalItem( item.ApproverPersonID, item.ApproverPersonName, item.ApproverIsArchived);
                newApprovalItem.WorkflowOrder = item.WorkflowOrder;
                newApprovalItem.SortOrder = item.SortOrder;
                Add(newApprovalItem);
            }
        }

        /// <summary>
        /// Create a new approval item and attach to this collection. 
        /// </summary>
		/// <returns> The newly created item</returns>
        /// <remarks>
        /// Use this approach if the approval items in the cycle are self populating from templates.
        /// </remarks>
        public ApprovalItem AddNewApprovalItem()
        {
            ApprovalItem item = ApprovalItem.NewApprovalItem();
            Add(item);
            return item;
        }

        /// <summary>
        /// Add an approval item. 
        /// </summary>
		/// <param name="person">The person object represented by this approval item.</param>
		/// <returns> The newly created item</returns>
        /// <remarks>
        ///  Use this approach if we are manually adding approvals (ad hoc)
        /// </remarks>
        public ApprovalItem AddNewApprovalItem(ROPerson person)
        {
            return AddNewApprovalItem(person.ID, person.FullName);
        }

		/// <summary>
		/// Add an approval item. 
		/// </summary>
		/// <param name="personID">The identifier for the person that we need to add an approver for.</param>
		/// <returns> The newly created item</returns>
        /// <remarks>
        /// If person details are not available the approver's ID is added, the name is left blank
        /// Use this approach if we are manually adding approvals (ad hoc)
        /// </remarks>
        public ApprovalItem AddNewApprovalItem(int personID)
        {
            return AddNewApprovalItem(personID, "");
        }

		/// <summary>
		/// Add an approval item. 
		/// </summary>
		/// <param name="personID">The identifier for the person that we need to add an approver for.</param>
		/// <param name="personName">The name of the person to add to the collection.</param>
		/// <returns> The newly created item</returns>
        /// <remarks>
        /// Use this approach if we are manually adding approvals (ad hoc)
        /// </remarks>
        public ApprovalItem AddNewApprovalItem(int personID, string personName)
        {
            ApprovalItem item = ApprovalItem.NewApprovalItem(personID, personName);
            Add(item);
            return item;
        }
        /// <summary>
        /// Add the passed in ApprovalItem to the end of the collection,
        /// unless an item for the same person is already present.
        /// </summary>
        public void Add(ApprovalItem item)
        {
            // Duplicates are detected by NotifiedPersonID only, so adding the same person twice is
            // a silent no-op with no notification and no status change.
            if (!Exists(item))
            {
                base.Add(item);
                // The count-changed event is raised before the level is re-evaluated, so observers
                // see the new count before the cycle status moves.
                Notify();
                ValidateApprovalLevel(item);
            }
        }

        private bool Exists(ApprovalItem approvalItem)
        {
            foreach (ApprovalItem item in this.List)
            {
                if (item.NotifiedPersonID == approvalItem.NotifiedPersonID)
                {
                    return true;
                }
            }
            return false;
        }

        public void Remove(int ID)
        {
            // Matches on the item ID rather than the person; the loop breaks straight after the
            // removal, which keeps the enumerator from running over the changed list.
            foreach (ApprovalItem item in this.List)
            {
                if (item.ID.Equals(ID))
                {
                    base.Remove(item);
                    Notify();
                    // With a null item, ValidateApprovalLevel takes its cycle-wide branch instead
                    // of judging the removed item's level.
                    if (this.List.Count == 1)
                    {
                        //The removal of this item have left us a single
                        //item, so all we need is a single approver to be assigned,
                        //which we check here.
                        ValidateApprovalLevel(null);
                    }
                    else
                        ValidateApprovalLevel(item);
                    break;
                }
            }
        }

        internal Document GetParentDocument()
        {
            // Null when the collection is not yet attached to a cycle; a parent of another type
            // makes the cast yield null and the call throw.
            if (Parent != null)
                return (Parent as ApprovalCycle).GetParentDocument();
            else
                return null;
        }

        public bool Contains(ApprovalItem item)
        {
            foreach (ApprovalItem checkItem in List)
            {
                // Uses the item's Equals, unlike Add, which compares only the person ID.
                if (checkItem.Equals(item))
                    return true;
            }
            return false;
        }

        public bool ContainsDeleted(ApprovalItem item)
        {
            // Looks in the CSLA deleted list, which holds removed items until the parent is saved.
            foreach (ApprovalItem checkItem in deletedList)
            {
                if (checkItem.Equals(item))
                    return true;
            }
            return false;
        }

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="ApprovalItemsCollection"/> collection.
        /// </summary>
        /// <returns>A reference to the created <see cref="ApprovalItemsCollection"/> collection.</returns>
        internal static ApprovalItemsCollection NewApprovalItemsCollection()
        {
            return new ApprovalItemsCollection();
        }

        /// <summary>
        /// Factory method. Loads a <see cref="ApprovalItemsCollection"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="ApprovalItemsCollection"/> collection.</returns>
        internal static ApprovalItemsCollection GetApprovalItemsCollection(ApprovalCycle parent)
        {
            // The session layer returns the list; the as-cast yields null rather than throwing if
            // it is of another type.
            return Session2.Instance().GetList(new ApprovalItemsCollection.Criteria(parent.ID)) as ApprovalItemsCollection;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Hidden constructor - use the Factory methods.
        /// </summary>
        private ApprovalItemsCollection()
        { 
            AllowSort = true;
            AllowFind = true;
            // Marked as a child so it is saved through its parent cycle and not on its own.
            MarkAsChild();
        }

        #endregion

        #region Observer

        /// <summary>
        /// Called when the <see cref="ApprovalItem"/> Items collection has been updated.
        /// Checks to see if the cycle is complete. This is where the auto progression of a 
        /// workflow can be controled.
        /// </summary>
        /// <param name="evt">Reference to the event fired.</param>
        protected override void OnNotification(EventBase evt)
        {
            SimpleEvent sEvent = evt as SimpleEvent;
            // Assumes every notification is a SimpleEvent whose Value is an ApprovalItem; anything
            // else throws a NullReferenceException. Only a dirty item's EndUpdate moves the
            // workflow.
            if (sEvent.Name == "EndUpdate" && (sEvent.Value as ApprovalItem).IsDirty)
            {
                ValidateApprovalLevel(sEvent.Value as ApprovalItem);
            }
        }

        /// <summary>
        /// This method sets the status of the ApprovalCycle.
        /// At each step we determine if there is an error which should stop the workflow,
        /// If we need to move to the next level or if we need to get a manual response.
        /// 
        /// If we get a manual response before the level has finished, we proceed
        /// to the next available workflow level.
        /// </summary>
        /// <param name="approvalItem"></param>
        private void ValidateApprovalLevel(ApprovalItem approvalItem)
        {
            // Does nothing when the collection has no ApprovalCycle parent, for example before it
            // is attached.
            ApprovalCycle cycle = Parent as ApprovalCycle;
            if (cycle != null)
            {
                // Status and level changes are batched inside Begin/EndUpdate; the finally block
                // ensures EndUpdate runs even if a check throws.
                cycle.BeginUpdate();
                try
                {
                    if (approvalItem != null)
                    {
                        // The branches are ordered and only the first match applies; everyone
                        // having responded wins over every per-item rule.
                        if (AllResponded())
                        {
                            // If the APLevel we are now setting is the last level, so we have to change the approval.
                            cycle.StatusID = (int)WorkflowStatus.Stopped;
                        }
                        else if (approvalItem.ResponseID == (int)ApprovalResponse.AwaitingResponse)
                        {
                            // An item still awaiting a manual response pulls the current level to
                            // that item's order and parks the cycle in Waiting.
                            cycle.StatusID =(int)WorkflowStatus.Waiting;
                            cycle.CurrentApprovalLevel = approvalItem.WorkflowOrder;
                        }
                            //do not progress if there are more manual responses to obtain.
                        else if (approvalItem.WorkflowOrder == cycle.CurrentApprovalLevel && LastInLevelToRespond(approvalItem.WorkflowOrder)
                            && cycle.StatusID != (int)WorkflowStatus.Waiting && List.Count > 0)
                        {
                            cycle.CurrentApprovalLevel++;
                        }
                        else if (approvalItem.ResponseID != (int)ApprovalResponse.NotWaitingFor &&
                            approvalItem.WorkflowOrder == cycle.CurrentApprovalLevel && CanAutoContinueWorkflow(approvalItem.WorkflowOrder))
                        {
                            cycle.StatusID = (int)WorkflowStatus.InProgress;
                            if (approvalItem.WorkflowOrder == cycle.CurrentApprovalLevel && LastInLevelToRespond(approvalItem.WorkflowOrder))
                            {
                                cycle.CurrentApprovalLevel++;
                            }
                        }
                        //We may need to revert back from error status to in-progress or stopped status if we delete
                        //the not-waiting user or the user that was in error.
                        else if (cycle.StatusID == (int)WorkflowStatus.Stopped && List.Count > 0)
                        {
                            cycle.StatusID = (int)WorkflowStatus.InProgress;
                        }
                        else if (cycle.StatusID == (int)WorkflowStatus.InProgress && List.Count == 0)
                        {
                            cycle.StatusID = (int)WorkflowStatus.Completed;
                        }
                    }
                    else
                    {
                        // The null-item branch comes from Remove when one item is left; an empty
                        // list completes the cycle instead of stopping it.
                        if (AllResponded() && cycle.StatusID == (int)WorkflowStatus.InProgress)
                        {
                            if (List.Count > 0)
                            {
                                // Then this would only really happen if we removed an approval and we are already at the last level of approval. 
                                cycle.StatusID = (int)WorkflowStatus.Stopped;
                                // Also not the persuming logic, this might be ad hoc approval or we want to wait for someone. 
                            }
                            else
                            {
                                cycle.StatusID = (int)WorkflowStatus.Completed;                                
                            }
                        }
                        else if (cycle.StatusID > (int)WorkflowStatus.Completed &&
                            CanAutoContinueWorkflow(cycle.CurrentApprovalLevel))
                        {
                            cycle.StatusID = (int)WorkflowStatus.InProgress;
                            if (LastInLevelToRespond(cycle.CurrentApprovalLevel))
                            {
                                cycle.CurrentApprovalLevel++;
                            }
                        }
                    }
                }
                finally
                {
                    cycle.EndUpdate();
                }
            }
        }

        private bool CanAutoContinueWorkflow(int workflowOrder)
        { 
            foreach (ApprovalItem item in List)
            {
                if (item.WorkflowOrder == workflowOrder)
                    if (item.ResponseID == (int)ApprovalResponse.AwaitingResponse)
                        return false;
            }
            
            // An empty list never auto-continues, so an empty level cannot advance an empty cycle.
            return List.Count > 0;
        }

        /// <summary>
        /// True also when no item has this order, so a level with no approvers counts as finished.
        /// </summary>
        private bool LastInLevelToRespond(int workflowOrder)
        {
            foreach (ApprovalItem item in List)
            {
                if (item.WorkflowOrder == workflowOrder)
                    if (item.ResponseID == (int)ApprovalResponse.NotWaitingFor)
                        return false;
            }
            return true;
        }

        internal bool CanRespond(ApprovalItem item)
        {
            ApprovalCycle cycle = Parent as ApprovalCycle;
            if (cycle != null)
                return cycle.CanRespond(item);
            return false;
        }

        internal void InvalidateApproverStatuses()
        {
            foreach (ApprovalItem approver in List)
                approver.mStatusIsValid = false;
        }

        private bool AllResponded()
        {
            foreach (ApprovalItem item in List)
            {
                // A ResponseID of -1 means no response yet. An empty list returns false, so a
                // cycle with no approvers never counts as all responded.
                if (item.ResponseID == -1)                
                    return false;
            }
            return List.Count > 0;
        }

        private void Notify()
        {
            NotifyEvent("ApproversCountInvalid", true);
        }
        #endregion


        #region Private Class

        [Serializable()]
        private class Criteria : CSLA.CriteriaBase
        {
            /// <summary>
            /// Carries only the parent cycle ID, which is the key for the fetch stored procedure.
            /// </summary>
            public int mParentID = -1;
            
            public Criteria(int parentID): base(typeof(ApprovalItemsCollection))
            {
                mParentID = parentID;
            }

        }
        #endregion

        #region DataAccess
        /// <summary>
        /// This method fetches the approval items of the parent cycle.
        /// </summary>
        /// <param name="criteria">base call to Data Portal fetch method, which should be an Instance of Criteria</param>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria c = (criteria as Criteria);
            Fetch(c.mParentID);
        }

        /// <summary>
        /// Fetch the ApprovalItem collection using the reference of the parent cycle.
        /// </summary>
        /// <param name="parent">Reference to the cycle parent object</param>
        private void Fetch(ApprovalCycle parent)
        {
            Fetch(parent.ID);
        }

        /// <summary>
        /// Fetch the ApprovalItem collection using the id of the parent cycle.
        /// </summary>
        /// <param name="parentID">Identifier of the parent cycle.</param>
        private void Fetch(int parentID)
        {
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection,
                                            "SelectApprovalItemsByApprovalCycleIDOnApprovalCycleID",
                                            parentID)))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                // Adds straight to the inner list, skipping Add's duplicate check
                                // and status evaluation so loading does not move the workflow.
                                List.Add(ApprovalItem.GetApprovalItem(reader));
                            }
                            // The checksum taken at load is later compared with the server copy in
                            // CheckConcurrency.
                            CalculateChecksum();
                        }
                        finally
                        {
                            reader.Close();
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

        #region Concurrency
        protected override void CheckConcurrency(BacchusBusinessBase parentObject,
            BacchusBusinessCollectionBase serverCollection)
        {
            // A checksum mismatch with the server copy does not fail the save directly; it sets a
            // concurrency rule on the parent cycle.
            if (serverCollection is ApprovalItemsCollection && ((ApprovalItemsCollection)serverCollection).mChecksum != mChecksum)
            (parentObject as ApprovalCycle).SetApproversConcurrencyRule();
        }

        /// <summary>
        /// Assumes the server parent is an ApprovalCycle; another type makes the cast null and the
        /// property access throw.
        /// </summary>
        protected override BacchusBusinessCollectionBase GetServerCollection(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
                return (parentServerObject as ApprovalCycle).ApprovalItemsCollection;
            return null;
        }

        #endregion
    }
}
