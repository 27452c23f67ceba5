/*
 * Keeps the actions of one incident stage as a CSLA child collection.
 * GetIncidentStageActionsCollection loads the actions for a stage from the database and only then
 * sets the stage as Parent. Add skips duplicates and takes action numbers from the parent stage,
 * and ApplyTemplate rebuilds the list from a template stage through Add. The warning, date and
 * late-count members read the stage through ParentStage, so they need Parent to be an
 * IncidentStage before they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSLA;
using CSLA.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.TypeFactory;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.Security;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable]
    public class IncidentStageActionsCollection : BacchusBusinessCollectionBase
    {
		#region Collection Indexer
		/// <summary>
		/// The cast uses "as", so an entry that is not an IncidentStageAction comes back as null.
		/// There is no setter, so entries change only through Add, Remove, Clear or ApplyTemplate.
		/// </summary>
		public IncidentStageAction this[int index]
        {
            get{return List[index] as IncidentStageAction;}
        }

		/// <summary>
		/// This is null when no parent is set or when the parent is not an IncidentStage. It is the
		/// single way the members below reach the stage.
		/// </summary>
		private IncidentStage ParentStage
		{
			get
			{
				return Parent as IncidentStage;
			}
		} 
        #endregion
        
        #region Collection Methods

        /// <summary>
        /// A linear scan that returns the first action with a matching ID, or null when no action
        /// matches. The list has no key, so the cost grows with the number of actions.
        /// </summary>
        public IncidentStageAction IncidentStageActionByID(int ID)
        {
            foreach (IncidentStageAction incidentStageActions in this.List)
            {
                if (incidentStageActions.ID == ID)
                    return incidentStageActions;
            }
            return null;
        }

        /// <summary>
        /// An item that Equals an existing entry is ignored, so adding the same action twice keeps
        /// one entry and uses up no action number. Without a parent, Number keeps whatever value
        /// the item already had.
        /// </summary>
        public void Add(IncidentStageAction item)
        {
            if (!(Contains(item)))
            {
                if (Parent != null)
                {
                    item.Number = ParentStage.GetActionNumber();
                }
                this.AddAction(item);
            }
        }

        /// <summary>
        /// The new action goes through Add, so it gets a stage number when the collection has a
        /// parent. It is returned so the caller can fill in its fields.
        /// </summary>
        public IncidentStageAction AddNewIncidentStageAction()
        {
            IncidentStageAction newInstance = IncidentStageAction.NewIncidentStageAction();
            Add(newInstance);
            return newInstance;
        }

        private void AddAction(IncidentStageAction item)
        {
            List.Add(item);
        }

        public void Remove(IncidentStageAction item)
        {
            if (this.Contains(item))
            {
                List.Remove(item);
            }
        }

        /// <summary>
        /// Only the first action with this ID is removed. The break is required because Remove
        /// changes the list that the foreach is still enumerating.
        /// </summary>
        public void Remove(int id)
        {
            foreach (IncidentStageAction o in List)
            {
                if (o.ID.Equals(id))
                {
                    Remove(o);
                    break;
                }
            }
        }

        #region Additional Collection properties

        

        /// <summary>
        /// Returns true only when the stage has a non-empty target date and the given date is later
        /// than it. When the stage date is blank, no date counts as later. A parent stage is
        /// required.
        /// </summary>
        internal bool IsTargetDateGreaterThanStage(SmartDate targetDate)
        {
            return (ParentStage.TargetDate.Length>0) && targetDate.CompareTo(ParentStage.TargetDate) > 0;
        }

        /// <summary>
        /// Returns the highest Number among the actions, or -1 when the collection is empty. For
        /// example, numbers 1, 3 and 2 give 3.
        /// </summary>
        internal int GetLargestActionNumber()
        {
            int result = -1;
            foreach (IncidentStageAction currentAction in this.List)
            {
                int currentActionNumber = currentAction.Number;
                if (currentActionNumber > result)
                    result = currentActionNumber;
            }

            return result;
        }

        internal int OverdueActionsCount
        {
            get
            {
                int count = 0;
                foreach (IncidentStageAction action in this.List)
                {
                    if (action.IsOverdue)
                        count++;
                }
                return count;
            }
        }

        /// <summary>
        /// Counts incomplete actions whose target date falls after the stage's target date. It
        /// returns 0 when there is no parent stage or the stage date is blank. Completed actions
        /// and actions with a blank target date are skipped.
        /// </summary>
        internal int LateTargetDatesCount
        {
            get
            {
                int count = 0;
                IncidentStage stage = ParentStage;
                if (stage != null && stage.TargetDate.Trim().Length > 0)
                {
                    foreach (IncidentStageAction action in this.List)
                    {
                        if (!action.Completed && action.TargetDate.Trim().Length>0 && stage.TargetDate.Trim().Length>0)
                        {
                            // A stage date with a time part is exact, so an action counts when it
                            // is strictly later. A stage date at midnight stands for the whole
                            // day, so an action counts only from the start of the next day.
                            // Example: stage at 00:00 on day D and action at 17:00 on day D, then
                            // D+1 00:00 compared with the action is positive and it is not
                            // counted; an action at 00:00 on D+1 compares as 0, which is below 1,
                            // so it is counted.
                            if (stage.TargetDateTime.TimeOfDay.Ticks>0 && stage.TargetDateTime.CompareTo(action.TargetDateTime) < 0)
                                count++;
                            else if (stage.TargetDateTime.TimeOfDay.Ticks == 0 && stage.TargetDateTime.AddDays(1).CompareTo(action.TargetDateTime) < 1)
                                count++;
                        }
                    }
                }
                return count;
            }
        }

        internal void MarkActionsDirty()
        {
            foreach (IncidentStageAction action in this.List)
                action.MarkActionDirty();
        }

        public int CompletedActionsCount
        {
            get
            {
                int count = 0;
                foreach (IncidentStageAction action in this.List)
                {
                    if (action.Completed)
                        count++;
                }
                return count;
            }
        }
        #endregion

        #endregion

        #region Warnings
        // Check warnings
        public void CheckWarnings(Warnings warnings)
        {
            // Each key joins the stage ID with a fixed suffix, so stages that share one Warnings
            // object keep separate entries. Each warning is asserted with "count > 0" as its
            // condition, and the count goes into the text, e.g. "2 Action(s) for <stage type name>
            // Overdue". A parent stage is required.
            int overdue = this.OverdueActionsCount;
            warnings.Assert(ParentStage.ID + "ActionsTargetDateOverdue", overdue + " Action(s) for " + ParentStage.IncidentStageTypeName + " Overdue", "TargetDate", overdue > 0);
            int lateActions = this.LateTargetDatesCount;
            warnings.Assert(ParentStage.ID + "ActionsTargetDatesAfterIncidentStage", lateActions + " Action Target Date(s) for " + ParentStage.IncidentStageTypeName + " later than the Stage Target Date", "IncidentStageActionsCollection", lateActions > 0);
        }
        #endregion

        #region Utility methods
        /// <summary>
        /// Returns ParentStage, which is null when the collection has no IncidentStage parent.
        /// </summary>
        internal IncidentStage GetParentStage()
	    {
		    if (ParentStage != null)            
			    return ParentStage;
            return null;
        }

        /// <summary>
        /// Set by CalculateChecksum at the end of Fetch, from the actions that were kept.
        /// </summary>
        private int mChecksum;

        /// <summary>
        /// Resets to 0 first so that a second run does not add onto the old total.
        /// Int32.GetHashCode returns the value itself, so IDs 4 and 7 give 11, and the result does
        /// not depend on order.
        /// </summary>
        private void CalculateChecksum()
        {
            mChecksum = 0;
            foreach (IncidentStageAction i in List)
            {
                mChecksum += i.ID.GetHashCode();
            }
        }

        /// <summary>
        /// A null template leaves the collection unchanged. Otherwise the current actions are
        /// cleared and one new action is built per template action, in template order. Each goes
        /// through Add, so it is numbered by the parent stage when one is set.
        /// </summary>
        public void ApplyTemplate(IncidentTemplateStage templateStage)
        {
            if (templateStage != null)
            {
                this.Clear();
                foreach (IncidentTemplateStageAction action in templateStage.Actions)
                {
                    Add(IncidentStageAction.NewIncidentStageAction(action));
                }
            }
        }
        #endregion

        #region Object overrides


		/// <summary>
		/// Matches by each action's Equals, so what counts as a duplicate for Add is whatever
		/// IncidentStageAction.Equals defines.
		/// </summary>
		public bool Contains(IncidentStageAction item)
		{
            foreach (IncidentStageAction i in List)
            {
                if (i.Equals(item))
                    return true;
            }
            return false;
		}

        /// <summary>
        /// Matches by ID only; Add uses the Equals overload, not this one.
        /// </summary>
        public bool Contains(int id)
        {
            foreach (IncidentStageAction i in List)
            {
                if (i.ID.Equals(id))
                    return true;
            }
            return false;
        }

		/// <summary>
		/// The same checks as Contains, but run against deletedList from the base class instead of
		/// the live List.
		/// </summary>
		public bool ContainsDeleted(IncidentStageAction item)
		{
            foreach (IncidentStageAction i in deletedList)
            {
                if (i.Equals(item))
                    return true;
            }
            return false;
		}

        public bool ContainsDeleted(int id)
        {
            foreach (IncidentStageAction i in deletedList)
            {
                if (i.ID.Equals(id))
                    return true;
            }
            return false;
        }

        #endregion

        #region Object Factory Methods
        /// <summary>
        /// The constructor is private so instances come only from the factories. MarkAsChild makes
        /// this a CSLA child that is saved through its parent rather than on its own.
        /// </summary>
        private IncidentStageActionsCollection()
        {
            //< doc:Constructor/Private Constructor(s)/IncidentStageActionsCollection

            // prevent direct creation
            AllowSort = true;
            AllowFind = true;

            MarkAsChild();
            //>
        }   

        //< doc:IncidentStageActionsCollection/Factory Methods
		/// <summary>
		/// Creates an empty collection.
		/// </summary>
        internal static IncidentStageActionsCollection NewIncidentStageActionsCollection()
        {
            // making this internal forces clients to go through the parent
            // to get to the IncidentStageActionsCollection and preserves
            // the IncidentStageActionsCollection/IncidentStageAction
            // containment relationship.
            return new IncidentStageActionsCollection();
        }        
        //>

		/// <summary>
		/// Loads a collection of <see cref="IncidentStageAction" /> objects items from the given IncidentStage
		/// </summary>
        internal static IncidentStageActionsCollection GetIncidentStageActionsCollection(IncidentStage stage)
        {
            //< doc:IncidentStageActionsCollection/Fetch (by parent)
            IncidentStageActionsCollection result = new IncidentStageActionsCollection();
            // Fetch runs before Parent is assigned and adds rows with List.Add, not Add, so loaded
            // actions keep their stored numbers.
            result.Fetch(stage);
            // This is forcing (expediated) relationship, marks the collection as child
            // eliminating type checking via reflection.
            result.Parent = stage;
            return result;
            //>
        }

        #endregion

        #region Data Access
        //< doc:IncidentStageActionsCollection/Fetch from DB
        /// <summary>
        /// Fetch data for IncidentStageActionsCollection
        /// </summary>
        /// <param name="stage">IncidentStage instance to be fetched in collection</param>
        //
        private void Fetch(IncidentStage stage)
        {
            // Opens its own connection and runs the stored procedure for the stage ID. Each row
            // becomes an action that is kept only when CanView is true, so hidden actions never
            // enter the counts or the checksum. The finally blocks close the reader and the
            // connection even if reading throws.
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(
                        helper.ExecuteReader(cn, "SelectIncidentStageActionsByIncidentStageIDOnIncidentStageID", stage.ID)))
                    {
                        try
                        {
                            //< doc:complete rowset fetch
                            while (reader.Read())
                            {
                                IncidentStageAction incidentStageAction = IncidentStageAction.GetIncidentStageAction(reader);
                                if (incidentStageAction.CanView)
                                {
                                    this.List.Add(incidentStageAction);
                                }
                            }
                            //>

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
                    cn.Close();
                }
            }
        }

        //>

        #endregion
    }
}
