/*
 * Keeps workflow items in numbered groups (WorkflowOrder) with a 1-based position inside each
 * group (SortOrder), so steps can be reordered within a group or moved between groups. Each item
 * sends its move requests and move checks to the WorkflowItemsCollection that is its parent, and
 * does nothing when it has no such parent. The collection renumbers the affected items, then
 * re-sorts itself by the combined WorkflowSortOrder key. Most of its index arithmetic assumes the
 * list is already in that key order, so a move should be checked with the matching CanMove
 * property first.
 */
using System;
using System.ComponentModel;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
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

        /// <summary>
        /// Packs the group into the high 16 bits and the position into the low 16 bits, so sorting
        /// by one number orders items by group first, then by position. For example, WorkflowOrder
        /// 2 and SortOrder 3 give 131072 | 3 = 131075. The order only holds while SortOrder stays
        /// within 0..65535.
        /// </summary>
        public int WorkflowSortOrder
        {
            get
            {
                return WorkflowOrder << 16 | SortOrder;
            }
        }

        /// <summary>
        /// Each CanMove property returns false when the item's parent is not a
        /// WorkflowItemsCollection; otherwise the collection decides.
        /// </summary>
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

        /// <summary>
        /// Each Move method silently does nothing when the parent is not a WorkflowItemsCollection.
        /// </summary>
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
        /// Orders two items by the packed WorkflowSortOrder key. It returns 0 when either argument
        /// is null, so a null ranks equal to everything.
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

    /// <summary>
    /// Holds the workflow items and keeps their group numbers and positions consistent. Groups run
    /// from 1 up, and positions inside a group run from 1 up.
    /// </summary>
    [Serializable()]
    public class WorkflowItemsCollection : BacchusBusinessCollectionBase
    {
        /// <summary>
        /// Sum of weighted item values built by CalculateChecksum; CopyChecksum copies it from
        /// another collection.
        /// </summary>
        protected int mChecksum;
        private const int IDWeighting = 3;
        private const int WorkflowOrderWeighting = 5;
        private const int SortOrderWeighting = 7;
        private const string SortProperty = "WorkflowSortOrder";

        #region IWrorkflow methods
        /// <summary>
        /// Items that are already contained are skipped. An item with WorkflowOrder 0 is appended
        /// to the end of the highest group. For example, with (1,1), (1,2) and (2,1) it becomes
        /// (2,2); with an empty list it becomes (1,1).
        /// </summary>
        public void Add(IWorkflow item)
        {
            if (!Contains(item as BacchusBusinessBase))
            {
                if (item.WorkflowOrder == 0)
                {
                    int workflowOrder = 1;
                    int sortOrder = 0;

                    if (Count > 0)
                    {
                        foreach (IWorkflow workflow in List)
                        {
                            // When a higher group appears, the position restarts from that item.
                            // Later items in the same group then raise it to the group's maximum.
                            if (workflow.WorkflowOrder > workflowOrder)
                            {
                                workflowOrder = workflow.WorkflowOrder;
                                sortOrder = workflow.SortOrder;
                            }
                            else if (workflow.WorkflowOrder == workflowOrder)
                            {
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

        /// <summary>
        /// Closes the gap left by the removed item. Later items in its group move up one position.
        /// If the item was alone in its group, every later group number also drops by one.
        /// </summary>
        public void Remove(IWorkflow workflow)
        {
            if (Contains(workflow as BacchusBusinessBase))
            {
                BeginUpdate();
                // Sorting first makes list indexes follow group and position order, which the
                // neighbour scans below depend on.
                ApplyWorkflowSort();

                int index = List.IndexOf(workflow);

                int lastGroupIndex = GetLastGroupIndex(workflow);
                // The item can only be alone in its group if it is both the last and the first of
                // that group.
                bool lastGroup = (lastGroupIndex == index);

                if (lastGroup)
                {
                    int firstGroupIndex = GetFirstGroupIndex(workflow);
                    lastGroup = (firstGroupIndex == index);
                }
                // With (3,1), (3,2), (3,3), removing (3,1) turns the other two into (3,1) and
                // (3,2).
                for (int i = index + 1; i <= lastGroupIndex; i++)
                {
                    IWorkflow workflowItem = List[i] as IWorkflow;
                    workflowItem.SortOrder--;
                }


                // With (1,1), (2,1), (3,1), removing (2,1) renumbers (3,1) to (2,1).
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

        /// <summary>
        /// Uses only the item's own position, not its neighbours, so it is true for any item below
        /// the top of its group.
        /// </summary>
        internal bool CanMoveUp(IWorkflow workflow)
        {
            return (workflow.SortOrder > 1);
        }

        /// <summary>
        /// True only when the next list entry belongs to the same group, meaning the item is not
        /// last in its group.
        /// </summary>
        internal bool CanMoveDown(IWorkflow workflow)
        {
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
            return (workflow.WorkflowOrder > 1);
        }

        /// <summary>
        /// True only when the previous entry is in the same group. The first item of a group cannot
        /// split off, because it would leave an empty group behind.
        /// </summary>
        internal bool CanMoveRight(IWorkflow workflow)
        {
            int i = List.IndexOf(workflow);
            if (i > 0)
            {
                IWorkflow previousItem = List[i - 1] as IWorkflow;
                if (previousItem.WorkflowOrder == workflow.WorkflowOrder)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Sorts ascending through the IBindingList interface, using the WorkflowSortOrder property
        /// descriptor of IWorkflow.
        /// </summary>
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

        /// <summary>
        /// Swaps positions with the previous list entry, then re-sorts. This expects a sorted list,
        /// and CanMoveUp to be true for the item, so that the previous entry is in the same group.
        /// </summary>
        internal void MoveUp(IWorkflow workflow)
        {
            BeginUpdate();

            int i = List.IndexOf(workflow);
            IWorkflow swapWorkflow = List[i - 1] as IWorkflow;
            workflow.SortOrder--;
            swapWorkflow.SortOrder++;

            ApplyWorkflowSort();

            EndUpdate();
        }

        /// <summary>
        /// Mirror of MoveUp. It swaps positions with the next entry, so CanMoveDown must hold for
        /// the item.
        /// </summary>
        internal void MoveDown(IWorkflow workflow)
        {
            BeginUpdate();

            int i = List.IndexOf(workflow);
            IWorkflow swapWorkflow = List[i + 1] as IWorkflow;
            workflow.SortOrder++;
            swapWorkflow.SortOrder--;

            ApplyWorkflowSort();

            EndUpdate();
        }

        /// <summary>
        /// Merges the item's whole group into the end of the previous group, and every later group
        /// shifts down by one. For example, (1,1), (1,2), (2,1), (2,2), (3,1) become (1,1), (1,2),
        /// (1,3), (1,4), (2,1). The group must not be the first one, since an entry before
        /// firstGroupIndex is read.
        /// </summary>
        internal void MoveLeft(IWorkflow workflow)
        {
            BeginUpdate();

            int groupNr = workflow.WorkflowOrder;               // Gets the original group number
            int firstGroupIndex = GetFirstGroupIndex(workflow);    // Gets the first item index of the original group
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

        /// <summary>
        /// Splits the item and everything after it in its group into a new group right after it,
        /// renumbered from 1, and later groups shift up. For example, MoveRight on (1,2) in (1,1),
        /// (1,2), (1,3), (2,1) gives (1,1), (2,1), (2,2), (3,1).
        /// </summary>
        internal void MoveRight(IWorkflow workflow)
        {
            BeginUpdate();

            int groupNr = workflow.WorkflowOrder;                   // Gets the original group number
            int index = List.IndexOf(workflow);                   // Gets the start index of the modified collection entries
            // Subtracting this offset turns the item's position into 1 and shifts the positions
            // after it by the same amount.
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

        /// <summary>
        /// Walks backwards while the group number matches and returns the lowest index found. It
        /// returns -1 if the item is not in the list.
        /// </summary>
        private int GetFirstGroupIndex(IWorkflow workflow)
        {
            int index = List.IndexOf(workflow);
            for (int i = index - 1; i > -1; i--)
            {
                IWorkflow workflowItem = List[i] as IWorkflow;
                if (workflowItem.WorkflowOrder != workflow.WorkflowOrder)
                    break;

                index = i;
            }

            return index;
        }

        /// <summary>
        /// Walks forwards while the group number matches and returns the highest index in the
        /// item's group.
        /// </summary>
        private int GetLastGroupIndex(IWorkflow workflow)
        {
            int index = List.IndexOf(workflow);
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
            // Each item adds its ID times 3, its group times 5 and its position times 7;
            // Int32.GetHashCode returns the value itself. For example, ID 10, group 2 and position
            // 3 add 30 + 10 + 21 = 61. Every entry must be a WorkflowItem for the foreach cast.
            mChecksum = 0;

            foreach (WorkflowItem workflow in List)
            {
                mChecksum += (workflow.ID * IDWeighting).GetHashCode()
                            + (workflow.WorkflowOrder * WorkflowOrderWeighting).GetHashCode()
                            + (workflow.SortOrder * SortOrderWeighting).GetHashCode();
            }
        }

        /// <summary>
        /// Expects coll to be a WorkflowItemsCollection, because the as-cast result is used without
        /// a null check.
        /// </summary>
        protected override void CopyChecksum(BacchusBusinessCollectionBase coll)
        {
            WorkflowItemsCollection workflowColl = coll as WorkflowItemsCollection;

            mChecksum = workflowColl.mChecksum;
        }
        #endregion

        #region Validation
        //------------------------------------------------------------
        public bool Contains(WorkflowItem item)
        //------------------------------------------------------------
        {
            // Linear scan that compares each entry to the item with Equals.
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
            // Matches on the ID only, so two different objects with the same ID count as
            // contained.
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
            // Same ID match, but over deletedList rather than the live entries.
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
