/*
 * Keeps workflow items arranged in numbered steps (WorkflowOrder, counted from 1) and in 1-based
 * positions within each step (SortOrder), and renumbers them when items are moved, inserted or
 * removed. The interface move methods pair with CanMove checks that say when each move is allowed.
 * InsertWorkflowItem and AssignWorkflow place new items, and Reorder closes the gap a removed item
 * leaves. A weighted checksum over IDs and positions is stored in mChecksum, and CopyChecksum
 * copies it from another collection.
 */
namespace OblaVo.Bacchus.BusinessObjects.Core.Workflow
{
    using System;
    using System.Collections.ObjectModel;
    using OblaVo.Bacchus.Core.Components;
    using Csla.Validation;
    using Csla;
    using Csla.Data;


    /// <summary>
    /// Inherits Collection. Used for list of WorkflowItems
    /// </summary>
    [Serializable]
    public abstract class WorkflowItemsListBase<T, C> : BacchusBusinessListBase<T, C>, IWorkflowItemsList
        where T : WorkflowItemsListBase<T, C>
        where C : WorkflowItemBase<C>
    {
        #region Member Variables

            /// <summary>
            /// Holds the result of CalculateChecksum; CopyChecksum overwrites it with another
            /// collection's value.
            /// </summary>
            protected int mChecksum;

        #endregion

        #region Workflow Methods

            /// <summary>
            /// Distinct multipliers for ID, step and position, so that swapping two of these values
            /// on an item usually changes the checksum.
            /// </summary>
            private const int IDWeighting = 3;
            private const int WorkflowOrderWeighting = 5;
            private const int SortOrderWeighting = 7;


            /// <summary>
            /// Swaps the item with the one just above it in the same step: the neighbour at
            /// SortOrder - 1 moves down and the item moves up. The caller should first check
            /// CanMoveUp.
            /// </summary>
            void IWorkflowItemsList.MoveUp(IWorkflowItem workflow)
            {
                foreach (C item in this)
                {
                    if (item.WorkflowOrder == workflow.WorkflowOrder && item.SortOrder == workflow.SortOrder - 1)
                    {
                        item.SortOrder++;
                        break;
                    }
                }
                workflow.SortOrder -= 1;
            }

            /// <summary>
            /// Moves the item down within its workflow step.
            /// </summary>
            /// <param name="workflow">The item.</param>
            void IWorkflowItemsList.MoveDown(IWorkflowItem workflow)
            {
                // Same swap as MoveUp, in the other direction.
                foreach (C item in this)
                {
                    if (item.WorkflowOrder == workflow.WorkflowOrder && item.SortOrder == workflow.SortOrder + 1)
                    {
                        item.SortOrder--;
                        break;
                    }
                }
                workflow.SortOrder += 1;
            }

            /// <summary>
            /// Moves the item to the previous workflow step.
            /// </summary>
            /// <param name="workflow">The item.</param>
            void IWorkflowItemsList.MoveLeft(IWorkflowItem workflow)
            {
                // Largest SortOrder in the previous step, or 0 if that step has no items.
                int sortOrder = 0;

                foreach (C item in this)
                {
                    if (item.WorkflowOrder == (workflow.WorkflowOrder - 1) && item.SortOrder > sortOrder)
                        sortOrder = item.SortOrder;
                }

                int workflowOrder = workflow.WorkflowOrder;

                // Moves the whole current step, not just the given item, onto the end of the
                // previous step, and shifts every later step left by one. Example: steps 1 [1,2],
                // 2 [1,2], 3 [1]; moving from step 2 gives step 1 [1,2,3,4] and step 2 [1].
                foreach (C item in this)
                {
                    if (item.WorkflowOrder > (workflowOrder - 1))
                    {
                        if (item.WorkflowOrder == workflowOrder)
                            item.SortOrder += sortOrder;

                        item.WorkflowOrder--;
                    }
                }
            }

            void IWorkflowItemsList.MoveRight(IWorkflowItem workflow)
            {
                // Splits the step at the given item: it and the items after it become a new step,
                // and later steps shift right. Example: step 2 [1,2,3] with the item at 2 gives
                // step 2 [1] and step 3 [1,2]; subtracting sortOrder (1) renumbers the moved items
                // from 1.
                int sortOrder = workflow.SortOrder - 1;
                int workflowOrder = workflow.WorkflowOrder;
                int itemSortOrder = workflow.SortOrder;

                foreach (C item in this)
                {
                    if(item.WorkflowOrder > workflowOrder || (item.WorkflowOrder == workflowOrder && item.SortOrder >= itemSortOrder))
                    {
                        if (item.WorkflowOrder == workflowOrder)
                            item.SortOrder -= sortOrder;
                        
                        item.WorkflowOrder++;
                    }
                }
            }

            /// <summary>
            /// Walks back from the item's index while neighbours share its step, returning the
            /// lowest index in that contiguous run.
            /// </summary>
            private int GetFirstGroupIndex(IWorkflowItem workflow)
            {
                int firstGroupIndex = IndexOf((C)workflow);
                
                for (int index = firstGroupIndex - 1; index > -1; index--)
                {
                    C item = this[index];

                    if (item.WorkflowOrder != workflow.WorkflowOrder)
                        break;

                    firstGroupIndex = index;
                }

                return firstGroupIndex;
            }

            /// <summary>
            /// An item can move up unless it is first in its step; no neighbour lookup is needed.
            /// </summary>
            bool IWorkflowItemsList.CanMoveUp(IWorkflowItem workflow)
            {
               return workflow.SortOrder > 1;                    
            }

            bool IWorkflowItemsList.CanMoveDown(IWorkflowItem workflow)
            {
                foreach (C item in this)
                {
                    if (item.WorkflowOrder == workflow.WorkflowOrder && item.SortOrder > workflow.SortOrder)
                        return true;
                }

                return false;
            }

            bool IWorkflowItemsList.CanMoveLeft(IWorkflowItem workflow)
            {
                return workflow.WorkflowOrder > 1;
            }

            /// <summary>
            /// Moving right needs an earlier item in the same step, so the step it splits from is
            /// never left empty.
            /// </summary>
            bool IWorkflowItemsList.CanMoveRight(IWorkflowItem workflow)
            {
                foreach (C item in this)
                {
                    if (item.WorkflowOrder == workflow.WorkflowOrder && item.SortOrder < workflow.SortOrder)
                        return true;
                }

                return false;
            }

            /// <summary>
            /// Returns the first match, or null when no item has that related ID.
            /// </summary>
            public C GetWorkflowItemByRelatedItemID(int relatedItemID)
            {
                foreach (C item in this)
                {
                    if (item.RelatedItemID == relatedItemID)
                        return item;
                }

                return default(C);
            }

            /// <summary>
            /// Inserts the related object.
            /// </summary>
            /// <param name="relatedItemID">The related item ID.</param>
            protected void InsertWorkflowItem(C item, int relatedItemID)
            {
                // Default position for an empty list, or when the list holds no matching related
                // item.
                item.WorkflowOrder = 1;
                item.SortOrder = 1;

                if (this.Count > 0)
                {
                    for (int i = 0; i < this.Count; i++)
                    {
                        C existing = this[i];

                        if (existing.RelatedItemID == relatedItemID)
                        {
                            item.WorkflowOrder = existing.WorkflowOrder;
                            item.SortOrder = existing.SortOrder;
                            // Opens a gap in the step by shifting the existing item and every
                            // later item in that step down by one, so the new item takes its
                            // position.
                            foreach (C other in this)
                            {
                                if (other.WorkflowOrder == item.WorkflowOrder && other.SortOrder >= item.SortOrder)
                                    other.SortOrder++;
                            }

                            // Inserts at the existing item's index, so the new item sits just
                            // before it in list order as well.
                            this.Insert(i, item);
                            break;
                        }
                    }

                    // No item had this related ID; WorkflowOrder 0 makes AssignWorkflow place the
                    // item at the end of the last step.
                    if (!this.Contains(item))
                    {
                        item.WorkflowOrder = 0;
                        AssignWorkflow(item);
                        this.Add(item);
                    }
                }
                else
                    this.Add(item);

            }

            /// <summary>
            /// Acts only on items with WorkflowOrder 0, meaning unplaced; items that already have a
            /// step are left as they are.
            /// </summary>
            protected void AssignWorkflow(C item)
            {
                if (item.WorkflowOrder == 0)
                {
                    int workflowOrder = 1;
                    int sortOrder = 0;

                    if (Count > 0)
                    {
                        // Finds the highest step and the largest SortOrder within it. Example:
                        // (1,1), (2,1), (2,2) gives step 2, so the new item becomes (2,3).
                        foreach (C other in this)
                        {
                            if (other.WorkflowOrder > workflowOrder)
                            {
                                workflowOrder = other.WorkflowOrder;
                                sortOrder = other.SortOrder;
                            }
                            else if (other.WorkflowOrder == workflowOrder)
                                sortOrder = (other.SortOrder > sortOrder) ? other.SortOrder : sortOrder;
                        }
                    }

                    item.WorkflowOrder = workflowOrder;
                    item.SortOrder = sortOrder + 1;
                }
            }

            /// <summary>
            /// Must be called while the item is still in the list and before it is removed, because
            /// it renumbers the remaining items around the item's current position.
            /// </summary>
            protected void Reorder(C itemRemoving)
            {
                int removeWorkflowOrder = itemRemoving.WorkflowOrder;
                int removeSortOrder = itemRemoving.SortOrder;

                // A position above 1 means another item shares the step; otherwise the loop below
                // searches for another item in the step, matched by a different ID.
                bool workflowHasItems = removeSortOrder > 1;

                if (!workflowHasItems)
                {
                    foreach (C item in this)
                        if (item.WorkflowOrder == removeWorkflowOrder && item.ID != itemRemoving.ID)
                        {
                            workflowHasItems = true;
                            break;
                        }
                }

                // When the step would become empty, later steps shift left; otherwise items below
                // the removed one in its step move up one place.
                foreach (C item in this)
                {
                    if (item.WorkflowOrder > removeWorkflowOrder && !workflowHasItems)
                        item.WorkflowOrder--;
                    else if (item.WorkflowOrder == removeWorkflowOrder && item.SortOrder > removeSortOrder)
                        item.SortOrder--;
                }
            }

            /// <summary>
            /// Does nothing when no item has the related ID.
            /// </summary>
            public void RemoveByRelatedItemID(int relatedItemID)
            {
                C item = GetWorkflowItemByRelatedItemID(relatedItemID);

                if (item != null)
                {
                    Reorder(item);
                    Remove(item);
                }
            }

            #endregion

        /// <summary>
        /// See base documentation
        /// </summary>
        public void CalculateChecksum()
        {
            // Summed fresh on each call, so a collection with no items gives 0.
            mChecksum = 0;

            foreach (C item in this)
            {
                // Int32.GetHashCode returns the value itself, so each item adds ID*3 +
                // WorkflowOrder*5 + SortOrder*7. Example: ID 4, step 2, position 3 adds 12 + 10 +
                // 21 = 43.
                mChecksum +=
                    (item.ID * IDWeighting).GetHashCode() 
                    + (item.WorkflowOrder * WorkflowOrderWeighting).GetHashCode() 
                    + (item.SortOrder * SortOrderWeighting).GetHashCode();
            }
        }

        /// <summary>
        /// See base documentation
        /// </summary>
        protected override void CopyChecksum(T coll)
        {
            // Reads the protected field straight from the other collection; it is not recalculated
            // from that collection's items.
            mChecksum = coll.mChecksum;
        }

    }
}
