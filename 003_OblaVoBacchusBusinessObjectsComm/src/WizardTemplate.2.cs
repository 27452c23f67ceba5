using System;
using System.ComponentModel;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using Observer;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
    public class WizardTemplatesList : BacchusRootCollectionBase
    {
        //------------------------------------------------------------
        #region Business Methods
        //------------------------------------------------------------
        [NonSerialized]
        private FieldCollection mSelectProperties;

        public WizardTemplate this[int index]
        {
            get { return List[index] as WizardTemplate; }
        }

        /// <summary>
        /// Adds the object to the collection.
        /// </summary>
        /// <param name="item">The WizardTemplate item.</param>
        public void Add(WizardTemplate item)
        {
            // Duplicates are ignored, compared through Equals, so a channel "Added" event for an
            // item already present has no effect.
            if (!Contains(item))
            {
                List.Add(item);
            }
        }

        /// <summary>
        /// Removes the object from the collection.
        /// </summary>
        /// <param name="item">The WizardTemplate item.</param>
        public void Remove(WizardTemplate item)
        {
            if (Contains(item))
            {
                List.Remove(item);
            }
        }
        /// <summary>
        /// Gets a WizardTemplate item from the collection.
        /// </summary>
        /// <param name="ID">The requested id.</param>
		public WizardTemplate WizardTemplateByID(int ID)
		{
			foreach (WizardTemplate item in List)
			{
				if(item.ID == ID)
				{
					return item;
				}
			}
			return null;
        }
        public FieldCollection SelectProperties
        {
            get 
            {
                // Built on first use and not serialized, so a deserialized list rebuilds it.
                if (mSelectProperties == null)
                {
                    mSelectProperties = GetSelectProperties();
                }
                return mSelectProperties;
            }
        }

        private FieldCollection GetSelectProperties()
        {
            FieldCollection newFields = new FieldCollection();

            newFields.Add(new Field("WizardTemplate.ID"));
            Field field = new Field("WizardTemplate.Name");
            // Rows come back sorted by name ascending.
            field.Order = Order.Asc;
            newFields.Add(field);
            newFields.Add(new Field("WizardTemplate.Description"));
            newFields.Add(new Field("WizardTemplate.ModuleKey"));
            newFields.Add(new Field("WizardTemplate.WizardDefs"));
            newFields.Add(new Field("WizardTemplate.WizardModule"));
            newFields.Add(new Field("WizardTemplate.Version"));
            newFields.Add(new Field("WizardTemplate.IntroText"));
            newFields.Add(new Field("WizardTemplate.FinishText"));
            return newFields;
        }

        //------------------------------------------------------------
        #endregion
        #region Validation
        //------------------------------------------------------------

		/// <summary>
		/// Determines whether a WizardTemplate item is in the collection.
		/// </summary>
		/// <param name="item">The WizardTemplate item to search for.</param>
		/// <returns><c>true</c> if the WizardTemplate is a collection item; otherwise, <c>false</c>.</returns>
		public bool Contains(WizardTemplate item)
		{
			foreach (WizardTemplate WizardTemplate in List)
			{
				if (WizardTemplate.Equals(item))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Determines whether a WizardTemplate item by ID is in the collection.
		/// </summary>
		/// <param name="id">The WizardTemplate id item to search for.</param>
		/// <returns><c>true</c> if the WizardTemplate is a collection item; otherwise, <c>false</c>.</returns>
		public bool Contains(int id)
		{
			foreach (WizardTemplate WizardTemplate in List)
			{
				if (WizardTemplate.ID.Equals(id))
				{
					return true;
				}
			}
			return false;
		}

		public override void ApplyList(RootCollectionBase collection)
		{

			// Only another WizardTemplatesList is merged; any other collection is left alone and
			// not disposed.
			if (!(collection is WizardTemplatesList))
				return;

			WizardTemplatesList templateList = collection as WizardTemplatesList;

			try
			{
				// Items are added inside one update bracket; the source list is always disposed
				// afterwards, even if adding fails.
				BeginUpdate();

				foreach (WizardTemplate item in templateList)
				{
					Add(item);
				}

				EndUpdate();
			}
			finally
			{
				// Disposing the source empties it, so it cannot be reused after this call.
				templateList.Dispose();
			}
		}

        //------------------------------------------------------------
        #endregion
        //------------------------------------------------------------
        #region Factory Methods
        //------------------------------------------------------------

        private WizardTemplatesList()
		{
			/* force use of factory methods */
		}

		/// <summary>
		/// Factory method. Creates a new <see cref="WizardTemplatesList"/> collection.
		/// </summary>
		/// <returns>A reference to the created <see cref="WizardTemplatesList"/> collection.</returns>
		public static WizardTemplatesList NewWizardTemplatesList()
		{
			WizardTemplatesList returnObject = new WizardTemplatesList();

            // register the collection to increase channel count and cache channel registration
            returnObject.RegisterToChannel("WizardTemplate");

			return returnObject;
		}

		/// <summary>
		/// Factory method. Loads a <see cref="WizardTemplatesList"/> collection.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="WizardTemplatesList"/> collection.</returns>
		public static WizardTemplatesList GetWizardTemplatesList()
		{
			// An empty conjunction fetches every template.
			return GetWizardTemplatesList(new Conjunction());
		}

		/// <summary>
		/// Factory method. Loads a <see cref="WizardTemplatesList"/> collection.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="WizardTemplatesList"/> collection.</returns>
		public static WizardTemplatesList GetWizardTemplatesList(Condition condition)
		{
            OblaVo.CSLAUtils.Session.Session2 si = OblaVo.CSLAUtils.Session.Session2.Instance();

            // The session returns null when no list is fetched; registration to the channel only
            // happens for a real list.
            WizardTemplatesList returnObject = si.GetList(new Criteria(condition)) as WizardTemplatesList;

            // register the collection to increase channel count and cache channel registration
            if (returnObject != null)
                returnObject.RegisterToChannel("WizardTemplate");

            return returnObject;
		}
		
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public Condition mCondition;

			public Criteria(Condition condition)
				: base(typeof(WizardTemplatesList))
			{
				mCondition = condition;
			}
		}

        // Dispose
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            while (List.Count > 0)
            {
                // Removes items one by one from the front until empty, after the base dispose has
                // run.
                Remove(this[0]);
            }
        }

        // Channel events listener
        protected override void OnChannelNotification(EventBase evt)
        {
            // Assumes every notification is a ChannelEvent; any other event type gives a null and
            // throws.
            ChannelEvent channelEvent = evt as ChannelEvent;

            if (channelEvent.Name.Equals("Added"))
            {
                Add(channelEvent.Value as WizardTemplate);
            }

            if (channelEvent.Name.Equals("Deleted"))
            {
                Remove(channelEvent.Value as WizardTemplate);
            }
        }

		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = (Criteria)criteria;

			using (IDbConnection conn = CreateConnection())
			{
				conn.Open();

				try
				{
					Fetch(conn, crit);
				}
				finally
				{
					conn.Close();
				}
			}
		}

		private void Fetch(IDbConnection conn, Criteria crit)
		{
            string command = SQLBuilder.BuildSql("WizardTemplate", crit.mCondition, SelectProperties);

			AdoHelper helper = AdoHelper.CreateHelper(Provider);
			using (SafeDataReader dr = new SafeDataReader(helper.ExecuteReader(conn, 
				CommandType.Text, command)))
			{
				try
				{
					while(dr.Read())
					{
						// Adds straight to List, skipping the duplicate check in Add, so a row
						// returned twice gives two entries.
						List.Add(WizardTemplate.GetWizardTemplate(dr));
					}
				}
				finally
				{
					dr.Close();
				}
			}
		}
        #endregion
    }

    public class WorkerProcessIdentity : BacchusIdentity
    {
        public WorkerProcessIdentity(string connectionName) 
            : base()
        {
            mConnectionName = connectionName;
        }
    }

    public class WorkerProcessPrincipal : BacchusPrincipal
    {
         public WorkerProcessPrincipal(string connectionID)
             : base()
        {
            /* Of course we'll have an identity object... */

            System.AppDomain domain = System.Threading.Thread.GetDomain();
            // Makes threads in this domain default to an unauthenticated principal.
            domain.SetPrincipalPolicy(
              System.Security.Principal.PrincipalPolicy.UnauthenticatedPrincipal);

            mIdentity = new WorkerProcessIdentity(connectionID);
        }

         public static void LoginAsProcess(string username, string connectionID)
         {
             UserPasswordHashLoader passwordHash = (UserPasswordHashLoader)
                 OblaVo.CSLAUtils.Session.Session2.Instance().TryGetObject
                    (new UserPasswordHashLoader.Criteria(username, connectionID));
             // If no row matches the user name, PasswordHash stays an empty string and that is
             // what is passed to the login.
             LoginWithHash(username, passwordHash.PasswordHash, connectionID, Bacchus.Security.Common.ClientType.WorkerProcess);
         }

         // This was created because the Connection existed at  the ApplicationContextManager BEFORE the Security 
         // BusinessObject which breaks the naming convention GetConnection()

         // See comment above - service does not know 'connection name'
        [Serializable()]
        public class UserPasswordHashLoader
        {
            public string PasswordHash = string.Empty;

            protected void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args)
            { }

            protected void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs args)
            { }

            protected void DataPortal_Fetch(object criteria)
            {
                Criteria crit = criteria as Criteria;
                Bacchus.Security.Common.ServicedConnectionInfo sci
                    = Bacchus.ServiceClient.ApplicationServerClientProxy.DefaultInstance().GetConnection(crit.mConnectionID);
                using (IDbConnection conn = DataAccess.ConnectionFactory.GetConnection(sci.ConnectionString, sci.DBType))
                {
                    conn.Open();
                    try
                    {
                        IDbCommand cmd = conn.CreateCommand();
                        cmd.CommandText = "SELECT [PasswordHash] FROM Person WHERE [UserName] = @UserName";
                        // CommandTimeout is in seconds, so 6000 allows 100 minutes.
                        cmd.CommandTimeout = 6000;
                        cmd.CommandType = CommandType.Text;
                        cmd.Connection = conn;
                        cmd.Parameters.Add(DataAccess.ConnectionFactory.GetParameter("@UserName", crit.mUserName, string.Empty, "Sql"));
                        using (IDataReader dr = cmd.ExecuteReader())
                        {
                            // Only the first matching row is read.
                            if (dr.Read())
                            {
                                PasswordHash = dr.GetString(0);
                            }
                        }
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }

            [Serializable()]
            internal class Criteria : CriteriaBase
            {
                public string mUserName;
                public string mConnectionID;

                public Criteria(string username, string connectionID)
                    : base(typeof(UserPasswordHashLoader))
                {
                    mUserName = username;
                    mConnectionID = connectionID;
                }
            }
        }
     }

    [Serializable()]
    public abstract class WorkflowItem : BacchusBusinessBase, IWorkflow
    {
        #region Properties Methods


        public abstract string DisplayName
        {
            get;
        }

        public abstract int WorkflowOrder
        {
            get;
            set;
        }

        public abstract int SortOrder
        {
            get;
            set;
        }

        public int WorkflowSortOrder
        {
            get
            {
                // Packs the group number into the high 16 bits and the position within the group
                // into the low 16 bits, so one ascending sort orders by group, then position.
                // Example: WorkflowOrder 2, SortOrder 3 gives 2*65536+3 = 131075. SortOrder must
                // stay below 65536 or it spills into the group bits.
                return WorkflowOrder << 16 | SortOrder;
            }
        }

        public bool CanMoveUp
        {
            get
            {
                WorkflowItemsCollection coll = Parent as WorkflowItemsCollection;

                if (coll != null)
                    return coll.CanMoveUp(this);

                return false;
            }
        }

        public bool CanMoveDown
        {
            get
            {
                WorkflowItemsCollection coll = Parent as WorkflowItemsCollection;

                if (coll != null)
                    return coll.CanMoveDown(this);

                return false;
            }
        }

        public bool CanMoveLeft
        {
            get
            {
                WorkflowItemsCollection coll = Parent as WorkflowItemsCollection;

                if (coll != null)
                    return coll.CanMoveLeft(this);

                return false;
            }
        }

        public bool CanMoveRight
        {
            get
            {
                WorkflowItemsCollection coll = Parent as WorkflowItemsCollection;

                if (coll != null)
                    return coll.CanMoveRight(this);

                return false;
            }
        }

        public void MoveUp()
        {
            WorkflowItemsCollection coll = Parent as WorkflowItemsCollection;

            if (coll != null)
                coll.MoveUp(this);
        }

        public void MoveDown()
        {
            WorkflowItemsCollection coll = Parent as WorkflowItemsCollection;

            if (coll != null)
                coll.MoveDown(this);
        }

        public void MoveLeft()
        {
            WorkflowItemsCollection coll = Parent as WorkflowItemsCollection;

            if (coll != null)
                coll.MoveLeft(this);
        }

        public void MoveRight()
        {
            WorkflowItemsCollection coll = Parent as WorkflowItemsCollection;

            if (coll != null)
                coll.MoveRight(this);
        }

        /// <summary>
        /// Orders items by group then position through WorkflowSortOrder; a null on either side
        /// counts as equal.
        /// </summary>
        public static int Compare(WorkflowItem workflow1, WorkflowItem workflow2)
        {
            int ret = 0;

            if (workflow1 != null && workflow2 != null)
            {
                if (workflow1.WorkflowSortOrder < workflow2.WorkflowSortOrder)
                    ret = -1;
                else if (workflow1.WorkflowSortOrder > workflow2.WorkflowSortOrder)
                    ret = 1;
            }
            
            return ret;
        }
        #endregion

    }

    [Serializable()]
    public class WorkflowItemsCollection : BacchusBusinessCollectionBase
    {
        protected int mChecksum;
        private const int IDWeighting = 3;
        private const int WorkflowOrderWeighting = 5;
        private const int SortOrderWeighting = 7;
        private const string SortProperty = "WorkflowSortOrder";

        #region IWrorkflow methods
        public void Add(IWorkflow item)
        {
            if (!Contains(item as BacchusBusinessBase))
            {
                // A WorkflowOrder of 0 means the item has no position yet; it is placed after the
                // highest sort order of the highest group, starting at group 1, SortOrder 1 on an
                // empty list.
                if (item.WorkflowOrder == 0)
                {
                    int workflowOrder = 1;
                    int sortOrder = 0;

                    if (Count > 0)
                    {
                        foreach (IWorkflow workflow in List)
                        {
                            if (workflow.WorkflowOrder > workflowOrder)
                            {
                                workflowOrder = workflow.WorkflowOrder;
                                sortOrder = workflow.SortOrder;
                            }
                            else if (workflow.WorkflowOrder == workflowOrder)
                            {
                                // Only the highest sort order within the current highest group
                                // counts; lower groups are ignored once a higher group is found.
                                sortOrder = (workflow.SortOrder > sortOrder) ? workflow.SortOrder : sortOrder;
                            }
                        }
                    }

                    item.WorkflowOrder = workflowOrder;
                    item.SortOrder = sortOrder + 1;
                }
                List.Add(item);
            }
        }

        public void Remove(IWorkflow workflow)
        {
            if (Contains(workflow as BacchusBusinessBase))
            {
                BeginUpdate();
                // Removal works on positions, so the list is first put in group-then-position
                // order; the sort is removed again before EndUpdate.
                ApplyWorkflowSort();

                int index = List.IndexOf(workflow);

                int lastGroupIndex = GetLastGroupIndex(workflow);
                // The item closes the gap in its own group by decrementing the sort order of the
                // items after it. When it is the only member of its group, first and last index
                // both equal its own index, and all later groups also shift down one group number
                // so group numbers stay without gaps.
                bool lastGroup = (lastGroupIndex == index);

                if (lastGroup)
                {
                    int firstGroupIndex = GetFirstGroupIndex(workflow);
                    lastGroup = (firstGroupIndex == index);
                }
                for (int i = index + 1; i <= lastGroupIndex; i++)
                {
                    IWorkflow workflowItem = List[i] as IWorkflow;
                    workflowItem.SortOrder--;
                }


                if (lastGroup)
                {
                    for (int i = index + 1; i < List.Count; i++)
                    {
                        IWorkflow workflowItem = List[i] as IWorkflow;
                        workflowItem.WorkflowOrder--;
                    }
                }
                
                List.Remove(workflow);
                RemoveWorkflowSort();
                EndUpdate();
            }
        }

        internal bool CanMoveUp(IWorkflow workflow)
        {
            // Positions inside a group start at 1, so only an item past the first one can move up
            // within its group.
            return (workflow.SortOrder > 1);
        }

        internal bool CanMoveDown(IWorkflow workflow)
        {
            // Moving down needs a next item in the same group; this relies on the list being in
            // WorkflowSortOrder order.
            int i = List.IndexOf(workflow);
            if (i > -1 && i < List.Count - 1)
            {
                IWorkflow nextWorkflow = List[i + 1] as IWorkflow;
                if (nextWorkflow.WorkflowOrder == workflow.WorkflowOrder)
                    return true;
            }

            return false;
        }

        internal bool CanMoveLeft(IWorkflow workflow)
        {
            // Group numbers start at 1, so the first group cannot move left.
            return (workflow.WorkflowOrder > 1);
        }

        internal bool CanMoveRight(IWorkflow workflow)
        {
            // Moving right splits the group at this item, so it needs an earlier item in the same
            // group; the first item of a group returns false.
            int i = List.IndexOf(workflow);
            if (i > 0)
            {
                IWorkflow previousItem = List[i - 1] as IWorkflow;
                if (previousItem.WorkflowOrder == workflow.WorkflowOrder)
                    return true;
            }

            return false;
        }

        public void ApplyWorkflowSort()
        {
            PropertyDescriptorCollection coll = TypeDescriptor.GetProperties(typeof(IWorkflow));
            PropertyDescriptor prop = coll[SortProperty];
            ((IBindingList)this).ApplySort(prop, ListSortDirection.Ascending);
        }

        public void RemoveWorkflowSort()
        {
            ((IBindingList)this).RemoveSort();
        }

        internal void MoveUp(IWorkflow workflow)
        {
            BeginUpdate();

            int i = List.IndexOf(workflow);
            // Swaps sort order with the preceding item; callers must check CanMoveUp first, or
            // index i - 1 can be out of range or belong to another group.
            IWorkflow swapWorkflow = List[i - 1] as IWorkflow;
            workflow.SortOrder--;
            swapWorkflow.SortOrder++;

            // Re-sorting puts the two swapped items back into list order so index-based neighbour
            // checks stay correct.
            ApplyWorkflowSort();

            EndUpdate();
        }

        internal void MoveDown(IWorkflow workflow)
        {
            BeginUpdate();

            int i = List.IndexOf(workflow);
            // Callers must check CanMoveDown first so that the next item exists and is in the same
            // group.
            IWorkflow swapWorkflow = List[i + 1] as IWorkflow;
            workflow.SortOrder++;
            swapWorkflow.SortOrder--;

            ApplyWorkflowSort();

            EndUpdate();
        }

        internal void MoveLeft(IWorkflow workflow)
        {
            BeginUpdate();

            int groupNr = workflow.WorkflowOrder;               // Gets the original group number
            int firstGroupIndex = GetFirstGroupIndex(workflow);    // Gets the first item index of the original group
            // Reads the item just before the first one of this group, which is the last item of
            // the previous group, so the list must already be sorted. CanMoveLeft only allows this
            // for group numbers above 1, so that index is at least 0 as long as groups are
            // numbered without gaps.
            int lastGroupNr = (List[firstGroupIndex - 1] as IWorkflow).SortOrder; // Gets the sort order of the last item of the previous group

            // Modify the entries of the new group
            for (int i = firstGroupIndex; i < List.Count; i++)
            {
                IWorkflow workflowItem = List[i] as IWorkflow;

                if (workflowItem.WorkflowOrder == groupNr)
                    workflowItem.SortOrder += lastGroupNr; // Add the last sort order of the previous group to the item sort order

                workflowItem.WorkflowOrder--;
            }
            ApplyWorkflowSort();

            EndUpdate();
        }

        internal void MoveRight(IWorkflow workflow)
        {
            BeginUpdate();

            int groupNr = workflow.WorkflowOrder;                   // Gets the original group number
            int index = List.IndexOf(workflow);                   // Gets the start index of the modified collection entries
            // Items from this one onward in the same group are renumbered to start again at 1 in
            // the new group. Example: moving the item at SortOrder 3 subtracts 2, so 3,4 become
            // 1,2. Items before it keep their group, and every later item, including later groups,
            // moves up one group number.
            int sortOrder = workflow.SortOrder - 1; // Gets the sort order number for the workflow

            // Modifies the entries
            for (int i = index; i < List.Count; i++)
            {
                IWorkflow workflowItem = List[i] as IWorkflow;
                if (workflowItem.WorkflowOrder == groupNr)
                    workflowItem.SortOrder -= sortOrder; // Remove the workflow sort order to the items

                workflowItem.WorkflowOrder++;
            }

            ApplyWorkflowSort();

            EndUpdate();
        }

        private int GetFirstGroupIndex(IWorkflow workflow)
        {
            int index = List.IndexOf(workflow);
            // Walks backwards while the group number matches; assumes the list is sorted so one
            // group is contiguous.
            for (int i = index - 1; i > -1; i--)
            {
                IWorkflow workflowItem = List[i] as IWorkflow;
                if (workflowItem.WorkflowOrder != workflow.WorkflowOrder)
                    break;

                index = i;
            }

            return index;
        }

        private int GetLastGroupIndex(IWorkflow workflow)
        {
            int index = List.IndexOf(workflow);
            // Walks forwards while the group number matches; returns the item's own index when it
            // is the last in its group.
            for (int i = index + 1; i < List.Count; i++)
            {
                IWorkflow workflowItem = List[i] as IWorkflow;
                if (workflowItem.WorkflowOrder != workflow.WorkflowOrder)
                    break;

                index = i;
            }

            return index;
        }
        #endregion

        #region Checksum methods

        //------------------------------------------------------------
        protected void CalculateChecksum()
        //------------------------------------------------------------
        {
            mChecksum = 0;

            foreach (WorkflowItem workflow in List)
            {
                // Weighted sum of ID, group and position over all items; for int, GetHashCode
                // returns the value, so this is a plain sum that can overflow and wrap without
                // error. Different orderings can give the same total.
                mChecksum += (workflow.ID * IDWeighting).GetHashCode()
                            + (workflow.WorkflowOrder * WorkflowOrderWeighting).GetHashCode()
                            + (workflow.SortOrder * SortOrderWeighting).GetHashCode();
            }
        }

        protected override void CopyChecksum(BacchusBusinessCollectionBase coll)
        {
            WorkflowItemsCollection workflowColl = coll as WorkflowItemsCollection;

            // Assumes the passed collection is a WorkflowItemsCollection; any other type gives a
            // null and throws here.
            mChecksum = workflowColl.mChecksum;
        }
        #endregion

        #region Validation
        //------------------------------------------------------------
        public bool Contains(WorkflowItem item)
        //------------------------------------------------------------
        {
            foreach (WorkflowItem workflowItem in List)
            {
                if (workflowItem.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        //------------------------------------------------------------
        public bool Contains(int ID)
        //------------------------------------------------------------
        {
            foreach (BacchusBusinessBase workflowItem in List)
            {
                if (workflowItem.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }
        //------------------------------------------------------------
        public bool ContainsDeleted(int ID)
        //------------------------------------------------------------
        {
            foreach (BacchusBusinessBase workflowItem in deletedList)
            {
                if (workflowItem.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
