/*
 * Holds the ordered actions of one incident template stage, loaded by stage ID through a stored
 * procedure and the session's GetList. New actions get temporary IDs from an incrementing counter.
 * MoveAction shifts SortOrder values and then re-sorts the list ascending on SortOrder inside
 * BeginUpdate and EndUpdate. An EndUpdate notification from an item makes the collection announce
 * IsDirty and an item change at that item's position.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;
using OblaVo.Bacchus.BusinessObjects.Common;
using Observer;
using OblaVo.Bacchus.BusinessObjects;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentTemplateStageActionCollection : BacchusBusinessCollectionBase
    {
        /// <summary>
        /// Last temporary ID handed out. Reading Counter increments it first, so the first value is
        /// 1.
        /// </summary>
        private int mCounter = 0;

        public IncidentTemplateStageActionCollection() 
        {
            AllowEdit = true;
        }

        #region Business Methods

        public IncidentTemplateStageAction this[int index]
        {
            // Reads InnerList directly, and returns null for a non-action entry.
            get { return InnerList[index] as IncidentTemplateStageAction; }
        }

        /// <summary>
        /// Gets the incident templateStage actions object for the specified templateStage.
        /// </summary>
        public static IncidentTemplateStageActionCollection GetIncidentTemplateStageActionCollection(IncidentTemplateStage incidentTemplateStage)
        {
            return CSLAUtils.Session.Session2.Instance().GetList(new Criteria(incidentTemplateStage.ID)) as IncidentTemplateStageActionCollection;
        }

        /// <summary>
        /// The criteria arrive from GetList as the object built in
        /// GetIncidentTemplateStageActionCollection.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria c = criteria as Criteria;
            Fetch(c.mParentID);
        }

        private void Fetch(IncidentTemplateStage incidentTemplateStage)
        {
            Fetch(incidentTemplateStage.ID);
        }

        /// <summary>
        /// The reader is closed in its own finally and the connection in the outer one, so both
        /// close even if a row load throws.
        /// </summary>
        private void Fetch(int templateStageID)
        {
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();

                try
                {
                    GotDotNet.ApplicationBlocks.Data.AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(this.Provider);

                    object[] paramValues = new object[1];
                    paramValues[0] = templateStageID;

                    using (CSLA.Data.SafeDataReader reader = new CSLA.Data.SafeDataReader(helper.ExecuteReader(connection, "SelectIncidentTemplateStageActionByIncidentTemplateStageID", paramValues)))
                    {
                        try
                        {
                            while (reader.Read())
                                List.Add(IncidentTemplateStageAction.GetIncidentTemplateStageAction(reader));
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

        /// <summary>
        /// Ignores an action that Contains already reports as present.
        /// </summary>
        public void Add(IncidentTemplateStageAction action)
        {
            if (!(Contains(action)))
            {
                List.Add(action);
            }
        }

        /// <summary>
        /// True if any action's owner was flagged deleted when loaded, and false for an empty list.
        /// </summary>
        public bool HasArchivedActionOwners()
        {
            return List.Cast<IncidentTemplateStageAction>().Any(p => p.OwnerIsArchived);
        }

        public IncidentTemplateStageAction AddNewIncidentTemplateStageAction()
        {
            IncidentTemplateStageAction action = IncidentTemplateStageAction.NewIncidentTemplateStageAction();
            // Each call to Counter advances it, so successive new actions get IDs 1, 2, 3 and so
            // on.
            action.SetTempID(Counter);
            Add(action);
            return action;
        }

        public IncidentTemplateStageAction AddActionBasedOnExisting(IncidentTemplateStageAction templateStageAction)
        {
            IncidentTemplateStageAction action = IncidentTemplateStageAction.NewIncidentTemplateStageAction(templateStageAction);
            action.SetTempID(Counter);
            Add(action);
            return action;
        }

        /// <summary>
        /// Each read has the side effect of incrementing, so reading it twice skips a number.
        /// </summary>
        private int Counter
        {
            get
            {
                mCounter++;
                return mCounter;
            }
        }

        /// <summary>
        /// The action's Unregister is called with this collection before the action is taken out of
        /// the list.
        /// </summary>
        public void Remove(IncidentTemplateStageAction item)
        {
            item.Unregister(this);
            List.Remove(item);
        }

        /// <summary>
        /// Assumes the list is sorted by SortOrder with consecutive values, and that index plus
        /// offset stays inside the list. Example with orders 1 to 4 at indices 0 to 3: MoveAction
        /// at index 1 with +2 sets it to 4, indices 2 and 3 drop to 2 and 3, and the sort gives
        /// 0,2,3,1. With -2 from index 2, it becomes 1 while indices 0 and 1 rise to 2 and 3. An
        /// offset of 0 changes nothing.
        /// </summary>
        public void MoveAction(IncidentTemplateStageAction action, int offset)
        {
            int actionIndex = List.IndexOf(action);
            int shift = offset < 0 ? 1 : -1;
            IncidentTemplateStageAction actionToMove = List[actionIndex] as IncidentTemplateStageAction;
            actionToMove.SortOrder = actionToMove.SortOrder + offset;

            // The passed actions lie after the moved action for a positive offset and before it
            // for a negative offset.
            for (int i = offset < 0 ? actionIndex + offset : actionIndex + 1; i <= (offset < 0 ? actionIndex - 1 : actionIndex + offset); i++)
            {
                IncidentTemplateStageAction passedAction = List[i] as IncidentTemplateStageAction;
                passedAction.SortOrder = passedAction.SortOrder + shift;
            }

            // The sort is bracketed by BeginUpdate and EndUpdate.
            BeginUpdate();

            ApplySortOnSortOrder();

            EndUpdate();
        }

        /// <summary>
        /// Looks up the SortOrder property descriptor by name and applies an ascending sort through
        /// the IBindingList interface.
        /// </summary>
        public void ApplySortOnSortOrder()
        {
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(typeof(IncidentTemplateStageAction));
            PropertyDescriptor pd = pdc["SortOrder"];

            ((IBindingList)this).ApplySort(pd, ListSortDirection.Ascending);
        }

        public void RemoveSortOnSortOrder()
        {
            ((IBindingList)this).RemoveSort();
        }

        /// <summary>
        /// Assumes every notification is a SimpleEvent, and reacts only to "EndUpdate". It
        /// announces IsDirty and raises ItemChanged at the position of the sending item.
        /// </summary>
        protected override void OnNotification(EventBase evt)
        {
            SimpleEvent p = evt as SimpleEvent;

            if (p.Name.Equals("EndUpdate"))
            {
                NotifyEvent("IsDirty", IsDirty);
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, List.IndexOf(p.Value)));
            }
        }

        #endregion

        #region Criteria

        [Serializable()]
        private class Criteria : CSLA.CriteriaBase
        {
            public Criteria(int parentID) :
                base(typeof(IncidentTemplateStageActionCollection))
            {
                this.mParentID = parentID;
            }

            public int mParentID = -1;
        }

        #endregion
    }
}
