using System;
using System.Collections;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Filters.Conditions;
using Observer;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Base class for managed lists in the business layer
    /// </summary>
    [Serializable]
    public abstract class ManagedListBase : BacchusRootCollectionBase2
    {
        protected ManagedListBase() { }

        /// <summary>
        /// Specific list implementations must implement this in order to populate the list with child data
        /// </summary>
        protected abstract IList DoFetchChildren(IReferenceItem parentItem);

        /// <summary>
        /// Specific list implementations must implement this in order to populate the list with child data
        /// </summary>
        protected abstract ManagedListBase DoFetchChildren(int parentID);

        #region abstract methods

        public abstract ManagedListItemBase AddNew();

        #endregion

        #region Public methods
        public ManagedListBase FetchChildren(int parentID)
        {
            // Children are appended to this list as well as returned; a null result adds nothing.
            ManagedListBase children = DoFetchChildren(parentID);

            if (children != null)
            {
                foreach (ManagedListItemBase item in children)
                {
                    this.List.Add(item);
                }
            }

            return children;
        }

        /// <summary>
        /// For after delection from a child list.
        /// </summary>
        /// <returns>A list of grandchildren.</returns>
        public IList FetchChildren(IReferenceItem parentItem)
        {
            IList children = DoFetchChildren(parentItem);

            if (children != null)
            {
                // Every child must be a ManagedListItemBase, or the cast in this loop throws.
                foreach (ManagedListItemBase item in children)
                {
                    this.List.Add(item);
                }
            }

            return children;
        }
        #endregion

        #region Public Properties

        public virtual bool CanReorder
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsHierarchical
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region Protected Methods

        protected string GetParentIDPath()
        {
            // The path takes the form "<context>.ParentID", e.g. "Person.ParentID".
            return string.Format("{0}.ParentID", this.GetFetchContext());
        }

        #endregion

        /// <summary>
        /// Receives notifications from the server-side people managed list, and applies changes to the clients list (thereby notifying the UI)
        /// </summary>
        protected override void OnChannelNotification(EventBase evt)
        {
            //Receive 'Added' event - this is when a new person object is 
            //   automatically created on the server so that the Name property is set
            //   for the grid to display it.
            ChannelEvent chEvent = evt as ChannelEvent;
            // Assumes every notification is a ChannelEvent; any other event makes chEvent null
            // here.
            if (chEvent.Name.Equals("Added"))
                this.Add(chEvent.Value as BacchusBusinessBase);

            // The base handler still runs for every event, including Added.
            base.OnChannelNotification(evt);
        }


        protected bool ContainsVisibleCondition(Condition condition, string objectType)
        {
            if (condition is SimpleCondition)
            {
                // Matches only a condition on "<objectType>.IsVisible" that uses the IsTrue
                // operator.
                return ((((SimpleCondition)condition).FieldName == string.Format("{0}.IsVisible", objectType)) &&
                    (((SimpleCondition)condition).Code == Operator.IsTrue));
            }
            else
            {
                // Anything that is not a SimpleCondition is treated as a CompoundCondition and
                // searched recursively; the first match wins.
                foreach (Condition subCondition in ((CompoundCondition)condition).Conditions)
                {
                    bool containsVisible = ContainsVisibleCondition(subCondition, objectType);
                    if (containsVisible)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

    }
}
