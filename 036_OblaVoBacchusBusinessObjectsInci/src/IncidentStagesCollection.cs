using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using CSLA.Data;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    /// <summary>
    /// Holds the stages of one parent Incident and runs their workflow. Stages sit on numbered
    /// workflow levels (WorkflowOrder) with a SortOrder inside each level; when a stage closes and
    /// every stage on its level is closed, the stages on the next level are told they can start.
    /// Adding, removing or changing a stage raises a "CanCloseInvalid" notification. The collection
    /// is loaded from a stored procedure keyed by the parent incident ID, keeps only stages the
    /// user can view, and stores a checksum that CheckConcurrency compares with the server copy.
    /// Stages call the internal helpers to check levels, owners, duplicate types and target dates
    /// against the parent incident.
    /// </summary>
    [Serializable()]
    public class IncidentStagesCollection : WorkflowItemsCollection 
    {

        #region Public Properties

        /// <summary>
        /// Gets a IncidentStage item from the collection.
        /// </summary>
        public IncidentStage this[int index]
        {
            get { return List[index] as IncidentStage; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets a child IncidentStage
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public IncidentStage IncidentStageByID(int ID)
        {
            foreach (IncidentStage IncidentStage in List)
            {
                if (IncidentStage.ID == ID)
                {
                    return IncidentStage;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a strongly typed version of parent reference
        /// </summary>
        /// <returns></returns>
        public Incident ParentIncident
        {
            get { return Parent as Incident; }
        }

        /// <summary>
        /// Will Create a New stage based on the data from the passed stage and add it to the collection
        /// </summary>
        /// <param name="stage"></param>
        public void AddStageBasedOnExisting(IncidentStage stage)
        {
            // Copies type, name, owner and workflow level into a fresh stage; SortOrder is not
            // copied, and the copy is added through Add so Notify fires.
            IncidentStage newStage = IncidentStage.NewIncidentStage();
            newStage.IncidentStageTypeID = stage.IncidentStageTypeID;
            newStage.IncidentStageTypeName = stage.IncidentStageTypeName;
            newStage.OwnerPersonID = stage.OwnerPersonID;
            newStage.WorkflowOrder = stage.WorkflowOrder;
            Add(newStage);
        }

        /// <summary>
        /// The new Stage passed in will assume the place of the existing stage passed in.  And ShortOrder and olderPosition are updated
        /// </summary>
        /// <param name="stage"></param>
        /// <param name="stageIdToInsertAtIndexOf"></param>
        public bool InsertStage(IncidentStage stage, int stageIdToInsertAtIndexOf)
        {
            // int.MinValue means no stage to insert at.
            if (stageIdToInsertAtIndexOf != int.MinValue)
            {
                IEnumerable<IncidentStage> workflows = this.Cast<IncidentStage>();
                // ItemByID can return null when no stage has that ID; the new stage then keeps its
                // own WorkflowOrder and SortOrder and is still added.
                IncidentStage existingStage = ItemByID(stageIdToInsertAtIndexOf) as IncidentStage;
                if (existingStage != null)
                {
                    stage.WorkflowOrder = existingStage.WorkflowOrder;
                    stage.SortOrder = existingStage.SortOrder;
                    // Example: existing stage on level 2 at SortOrder 3; the new stage takes 2/3,
                    // and level-2 stages at 3 and 4 move to 4 and 5. The new stage is not yet in
                    // the collection, so it is not shifted itself.
                    IEnumerable<IncidentStage> query = workflows.Where(workflowItem => workflowItem.WorkflowOrder == existingStage.WorkflowOrder && workflowItem.SortOrder >= existingStage.SortOrder);
                    // ToList fixes the set of matched stages before any SortOrder changes and
                    // supplies ForEach.
                    query.ToList().ForEach((item) => item.SortOrder++);
                }
            }
            else
            {
                // With no target the stage goes to level 1, position 1, and no other stage is
                // shifted.
                stage.WorkflowOrder = stage.SortOrder = 1;
            }
            Add(stage);
            // Every path returns true.
            return true;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Adds a new IncidentStage to the collection.
        /// </summary>
        public IncidentStage AddNewIncidentStage()
        {
            IncidentStage item = IncidentStage.NewIncidentStage();
            Add(item);
            return item;
        }

        /// <summary>
        /// Adds a new IncidentStage to the collection.
        /// with a type
        /// </summary>
        public IncidentStage AddNewIncidentStage(int stageTypeID)
        {
            // The stage type ID goes to IncidentStage.NewIncidentStage; the stage is added through
            // Add so Notify fires.
            IncidentStage item = IncidentStage.NewIncidentStage(stageTypeID);
            Add(item);
            return item;
        }

        /// <summary>
        /// Adds a new IncidentStage to the collection.
        /// </summary>
        public IncidentStage AddNewIncidentStage(int stageTypeID, string stageName)
        {
            IncidentStage item = IncidentStage.NewIncidentStage(stageTypeID);
            item.IncidentStageTypeName = stageName;
            Add(item);
            return item;
        }

        /// <summary>
        /// Adds an IncidentStage to the collection.
        /// </summary>
        /// <param name="stage"></param>
        public new void Add(IncidentStage stage)
        {
            // Add hides the base Add with new, so Notify runs only for calls made through this
            // type; a call through a base reference skips it.
            Notify();
            base.Add(stage);
        }

        /// <summary>
        /// Removes an IncidentStage from the collection.
        /// </summary>
        /// <param name="stage"></param>
        public void Remove(IncidentStage stage)
        {
            Notify();
            base.Remove(stage);
        }

        /// <summary>
        /// Removes an IncidentStage from the collection.
        /// </summary>
        /// <param name="id"></param>
        public void Remove(int id)
        {
            // Removes only the first stage with this ID, through Remove(IncidentStage) so Notify
            // fires; returning right away leaves the foreach before the list changes.
            foreach (IncidentStage IncidentStage in List)
            {
                if (IncidentStage.ID.Equals(id))
                {
                    Remove(IncidentStage);
                    return;
                }
            }
        }

        /// <summary>
        /// True only when every stage on a lower level is closed: level 3 needs all stages on
        /// levels 1 and 2 closed. An empty collection or level 1 gives true.
        /// </summary>
        internal bool CanStartIncidentStageAtLevel(int level)
        {
            foreach (IncidentStage stage in this)
            {
                if (stage.WorkflowOrder < level)
                {
                    if (!stage.Closed)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns -1 when the collection has no parent incident.
        /// </summary>
        internal int GetIncidentOwnerID()
        {
            if (ParentIncident != null)
            {
                return ParentIncident.OwnerPersonID;
            }
            return -1;
        }

        /// <summary>
        /// Passing the asking stage's own ID excludes that stage, so only another stage with the
        /// same type counts as a duplicate.
        /// </summary>
        internal bool IsIncidentStageTypeDuplicate(int stageTypeID, int stageID)
        {
            foreach (IncidentStage stage in this)
            {
                if ((stage.IncidentStageTypeID == stageTypeID) && (stage.ID != stageID))
                    return true;
            }
            return false;

        }

        /// <summary>
        /// ParentIncident must be set, as it is dereferenced. False when the incident has no target
        /// date or the given date is empty.
        /// </summary>
        internal bool IsTargetDateGreaterThanIncident(SmartDate targetDate)
        {
            if (ParentIncident.TargetDate.Length > 0 && !targetDate.IsEmpty)
            {
                // An incident target with a time of day is compared exactly: the stage date must
                // be strictly later than it.
                if (ParentIncident.TargetDateTime.TimeOfDay.Ticks > 0)
                {
                    return (targetDate.Date.CompareTo(ParentIncident.TargetDateTime) > 0);
                }
                else
                {
                    // A target at midnight stands for the whole day, so the stage date counts as
                    // later only from midnight of the next day: with an incident target of day D,
                    // 23:00 on day D gives false and 00:00 on day D+1 gives true.
                    return targetDate.Date.CompareTo(ParentIncident.TargetDateTime.AddDays(1)) > -1;
                }
            }
            return false;
        }

        internal bool IncidentNotClosed()
        {
            if (ParentIncident.Closed)
                return false;
            return true;
        }

        internal void AddIncidentNote(string subject, string noteText)
        {
            ParentIncident.AddIncidentNote(subject, noteText);
        }

        /// <summary>
        /// Returns -1 when there is no parent.
        /// </summary>
        internal int GetActionNumber()
        {
            if (Parent != null)
            {
                return ParentIncident.GetActionNumber();
            }
            return -1;
        }

        /// <summary>
        /// Highest action number over all stages, or -1 when the collection is empty or no stage
        /// reports a higher value.
        /// </summary>
        internal int GetLargestActionNumber()
        {
            int currentLargest = -1;
            foreach (IncidentStage stage in this)
            {
                int thisStageLargest = stage.GetLargestActionNumber();
                if (thisStageLargest > currentLargest)
                    currentLargest = thisStageLargest;

            }
            return currentLargest;
        }

        public Incident GetParentIncident()
        {
            if (ParentIncident != null)
            {
                return ParentIncident;
            }
            return null;
        }

        #endregion

        #region Event Handling

        void Notify()
        {
            // Every add, remove and relevant stage change raises this event with the value true.
            this.NotifyEvent("CanCloseInvalid", true);
        }
        #endregion

        #region Constructor

        private IncidentStagesCollection()
        {
            AllowSort = true;
            AllowFind = true;
            AllowEdit = true;
            // Marks the collection as a child, since it is owned by an Incident and loaded through
            // it.
            MarkAsChild();
            RegisterToObjects();
        }

        #endregion

        #region Contains

        /// <summary>
        /// Reacts to changes of the stages and starts the next workflow level once a level is closed
        /// </summary>
        protected override void OnNotification(EventBase evt)
        {
            // Events reaching this handler are expected to be SimpleEvent raised by an
            // IncidentStage, since both casts are dereferenced without checks.
            base.OnNotification(evt);

            SimpleEvent se = evt as SimpleEvent;
            if (se.Name.Equals("EndUpdate") || se.Name.Equals("ClosedByPersonID") || se.Name.Equals("ClosedDate"))
            {
                Notify();
                IncidentStage currentIncidentSTAGE = se.Source as IncidentStage;
                // Example: level 1 holds stages A and B; closing A leaves B open and nothing
                // starts; closing B then calls CanStart on every level-2 stage. A closed last
                // level has no next-level stages, so nothing happens.
                if (currentIncidentSTAGE.Closed && AllStagesClosedOnLevel(currentIncidentSTAGE.WorkflowOrder))
                {
                    StartStagesOnLevel(currentIncidentSTAGE.WorkflowOrder + 1);
                }
            }
        }

        /// <summary>
        /// True when no stage on the level is open, including when the level has no stages at all.
        /// </summary>
        private bool AllStagesClosedOnLevel(int workflowOrder)
        {
            foreach (IncidentStage currentIncidentSTAGE in this)
            {
                if (currentIncidentSTAGE.WorkflowOrder == workflowOrder)
                {
                    if (!currentIncidentSTAGE.Closed)
                        return false;
                }
            }
            return true;
        }

        private void StartStagesOnLevel(int workflowLevel)
        {
            foreach (IncidentStage currentIncidentSTAGE in this)
            {
                if (currentIncidentSTAGE.WorkflowOrder == workflowLevel)
                {
                    currentIncidentSTAGE.CanStart();
                }
            }
        }

        /// <summary>
        /// Linear search with Equals over the live stages.
        /// </summary>
        public bool Contains(IncidentStage item)
        {
            foreach (IncidentStage IncidentStage in this)
            {
                if (IncidentStage.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(int id)
        {
            foreach (IncidentStage IncidentStage in this)
            {
                if (IncidentStage.ID.Equals(id))
                {
                    return true;
                }
            }
            return false;
        }
        public bool ContainsDeleted(IncidentStage item)
        {
            // Same checks as Contains, but over deletedList instead of the live stages.
            foreach (IncidentStage IncidentStage in deletedList)
            {
                if (IncidentStage.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int id)
        {
            foreach (IncidentStage IncidentStage in deletedList)
            {
                if (IncidentStage.ID.Equals(id))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null template leaves the stages unchanged; any other template, even an empty one,
        /// clears the collection first. Each template stage becomes a new stage added through Add,
        /// so Notify fires once per stage.
        /// </summary>
        public void ApplyTemplate(IncidentTemplateStageCollection stages)
        {
            if (stages != null)
            {
                this.Clear();
                foreach (IncidentTemplateStage stage in stages)
                {
                    this.Add(IncidentStage.NewIncidentStage(stage));
                }
            }
        }

        #endregion

        #region Factory Methods

        internal static IncidentStagesCollection NewIncidentStagesCollection()
        {
            return new IncidentStagesCollection();
        }

        internal static IncidentStagesCollection GetIncidentStagesCollection(Incident parent)
        {
            // The private Criteria carries the parent incident ID to DataPortal_Fetch.
            return (IncidentStagesCollection)Session2.Instance().GetList(new Criteria(parent.ID));
        }

        #endregion

        #region Data Access

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Starts at -1 and is always overwritten by the constructor.
            /// </summary>
            public int mParentID = -1;

            public Criteria(int parentID) : base(typeof(IncidentStagesCollection))
            { 
                mParentID = parentID;
            }
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = criteria as Criteria;
            // The criteria are expected to be this class's Criteria; crit is dereferenced without
            // a check.
            Fetch(crit.mParentID);
        }

        private void Fetch(int parentID)
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    // The helper is created for the configured Provider, so the same code runs the
                    // stored procedure on that provider.
                    var helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(Provider);

                    using (SafeDataReader dr = new SafeDataReader(helper.ExecuteReader(cn, "SelectIncidentStagesByIncidentIDOnIncidentID", parentID)))
                    {
                        while (dr.Read())
                        {
                            IncidentStage stage = IncidentStage.GetIncidentStage(dr);
                            // Stages the user cannot view are left out; List.Add is used directly,
                            // so loading raises no Notify.
                            if (stage.CanView)
                                List.Add(stage);
                        }
                        // The checksum is taken after all visible stages are loaded;
                        // CheckConcurrency and CopyChecksum use it.
                        CalculateChecksum();
                    }
                }
                finally
                {
                    // The finally block closes the connection even when reading a row throws.
                    cn.Close();
                }
            }
        }

        protected override BacchusBusinessCollectionBase GetServerCollection(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                // Returns the server copy of this collection from the parent incident; a null
                // parent gives null.
                return ((Incident)parentServerObject).IncidentStagesCollection;
            }
            return null;
        }

        protected override void CheckConcurrency(BacchusBusinessBase parentObject, BacchusBusinessCollectionBase serverCollection)
        {
            IncidentStagesCollection serverList = serverCollection as IncidentStagesCollection;

            // A different checksum means the stages changed on the server since loading, so the
            // parent incident gets its stages concurrency rule; a null server list adds no rule.
            if (serverList != null && serverList.mChecksum != mChecksum)
                ((Incident)parentObject).SetStagesCollectionConcurrencyRule();

        }

        protected override void CopyChecksum(BacchusBusinessCollectionBase coll)
        {
            IncidentStagesCollection list = coll as IncidentStagesCollection;
            // coll is expected to be an IncidentStagesCollection; list is dereferenced without a
            // check.
            this.mChecksum = list.mChecksum;
        }

        #endregion

    }
}
