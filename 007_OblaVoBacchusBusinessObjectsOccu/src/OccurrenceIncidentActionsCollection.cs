/*
 * Keeps the actions belonging to one incident stage, loads them row by row from a reader, and
 * builds numbers for new actions. A new action gets a temporary number from the incident two
 * levels up, reached through Parent.ParentCollection.Parent. It is loaded either directly from a
 * reader or through the session's list lookup. The count and date members walk the whole list on
 * every call and store nothing. Every construction, including the factory ones, registers and
 * subscribes in the constructor.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using OblaVo.ActiveObjects;

using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable()]
    [Register("___ALL_EVENTS___")]
    public class OccurrenceIncidentActionsCollection : BacchusBusinessListBase<OccurrenceIncidentActionsCollection, OccurrenceIncidentAction>
    {

        #region Constructor

        protected OccurrenceIncidentActionsCollection()
        {
            RegisterAndSubscribe();
        }

        #endregion

        #region Collection Methods


        /// <summary>
        /// The number is assigned before Add, so the action already carries it when it joins the
        /// list.
        /// </summary>
        public OccurrenceIncidentAction AddNewOccurrenceIncidentAction()
        {
            OccurrenceIncidentAction anAction = OccurrenceIncidentAction.NewOccurrenceIncidentAction();
            AssignNumber(anAction);
            Add(anAction);
            return anAction;
        }

        internal string GetPermanentActionNumber(int number)
        {
            if (Parent != null)
            {
                // Stage number "3" and number 7 give "3-7". With no parent the result is "7".
                return string.Format("{0}-{1}", (Parent as OccurrenceIncidentStage).Number, number);
            }
            else
            {
                return number.ToString();
            }
        }

        public OccurrenceIncidentStage GetParentStage()
        {
            if (Parent != null && Parent is OccurrenceIncidentStage)
            { return (OccurrenceIncidentStage)Parent; }
            else
            { return null; }
        }

        private void AssignNumber(OccurrenceIncidentAction incidentAction)
        {
            // Only actions with a null or empty Number get one, and it goes into TempNumber. This
            // requires the parent's ParentCollection.Parent to be an OccurrenceIncident.
            if (string.IsNullOrEmpty(incidentAction.Number))
            {
                OccurrenceIncident anIncident = Parent.ParentCollection.Parent as OccurrenceIncident;
                int nextIndex = anIncident.GetNextActionNumber();
                incidentAction.TempNumber = nextIndex;
            }

        }

        public int CompletedCount
        {
            get
            {
                int count = 0;

                foreach (OccurrenceIncidentAction item in this)
                {
                    // Closed actions count as completed, so an empty list gives 0.
                    if (item.Closed)
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        internal void MarkActionsDirty()
        {
            foreach(OccurrenceIncidentAction anAction in this)
            {
                anAction.MarkActionDirty();
            }
        }
        

        internal int OverdueCount
        {
            get
            {
                int count = 0;

                foreach (OccurrenceIncidentAction item in this)
                {
                    if (item.IsOverdue)
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// Only open actions with a non-empty target date text are included, so unset targets never
        /// add DateTime.MinValue to the list.
        /// </summary>
        internal List<DateTime> GetOpenTargetDates()
        {
            List<DateTime> dates = new List<DateTime>();

            foreach (OccurrenceIncidentAction action in this)
            {
                if (!action.Closed && !string.IsNullOrEmpty(action.TargetDate))
                {
                    dates.Add(action.TargetDateTime);
                }

            }

            return dates;
        }

        #endregion

        #region Factory Methods

        internal static OccurrenceIncidentActionsCollection NewOccurrenceIncidentActionsCollection()
        {
            return new OccurrenceIncidentActionsCollection();
        }

        internal static OccurrenceIncidentActionsCollection GetOccurrenceIncidentActionsCollection(IBacchusGenericBusinessBase parent)
        {
            // The list comes from the session by parent ID and this type, not straight from a
            // reader.
            return (OccurrenceIncidentActionsCollection)Session.Instance().GetList(
                    new DefaultCriteria(parent.ID, typeof(OccurrenceIncidentActionsCollection)));
        }

        internal static OccurrenceIncidentActionsCollection
            GetOccurrenceIncidentActionsCollection(Csla.Data.SafeDataReader reader)
        {
            OccurrenceIncidentActionsCollection acollection = new OccurrenceIncidentActionsCollection();

            // Fetch builds one child per row through PopulateChildObject.
            acollection.Fetch(reader);
            return acollection;

        }

        #endregion

        #region Data Access

        protected override OccurrenceIncidentAction PopulateChildObject(Csla.Data.SafeDataReader reader)
        {
            OccurrenceIncidentAction aOccurrenceIncidentAction = OccurrenceIncidentAction.GetOccurrenceIncidentAction(reader);
            return aOccurrenceIncidentAction;
        }

        protected override string FetchSprocName
        {
            get { return "SelectOccurrenceIncidentActionsByOccurrenceStageID"; }
        }

        #endregion

        #region Interface Operations

        public void Remove(int id)
        {
            // The action is removed by its position, found with IndexOfID.
            RemoveAt(IndexOfID(id));
        }


        /// <summary>
        /// Indicates whether there are any 
        /// outstanding actions
        /// </summary>
        public bool HasOutstanding
        {
            get
            {
                // Returns true at the first open action. An empty list returns false.
                foreach (OccurrenceIncidentAction anAction in this)
                {
                    if (!anAction.Closed)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion

    }

}
