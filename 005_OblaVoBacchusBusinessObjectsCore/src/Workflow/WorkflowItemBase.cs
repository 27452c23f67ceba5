/*
 * Abstract base for items in a workflow list, holding a workflow order and a sort order and
 * combining them into one sortable key. The move and can-move members don't change the item
 * themselves: each asks the parent, when it implements IWorkflowItemsList, to check or perform the
 * move for this item. Without such a parent, every CanMove property is false and every Move method
 * does nothing. Subclasses supply the related item ID and the display text.
 */
using System;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Core.Workflow
{
    /// <summary>
    /// WorkflowItemBase (editable child object).<br/>
    /// </summary>
    [Serializable()]
    public abstract class WorkflowItemBase<T> : BacchusBusinessBase<T>, IWorkflowItem
        where T : WorkflowItemBase<T>
    {
        #region Business Methods
        #region Member Variables

        protected int mWorkflowOrder;
        protected int mSortOrder;

        #endregion

        #region Simple Properties

        public abstract int RelatedItemID { get; }

        public abstract string DisplayValue { get; }

        public virtual int WorkflowOrder
        {
            get { return mWorkflowOrder; }
            set
            {
                if (!value.Equals(mWorkflowOrder))
                {
                    mWorkflowOrder = value;
                    PropertyHasChanged("WorkflowOrder");
                }
            }
        }

        public virtual int SortOrder
        {
            get { return mSortOrder; }
            set
            {
                if (!value.Equals(mSortOrder))
                {
                    mSortOrder = value;
                    PropertyHasChanged("SortOrder");
                }
            }
        }
        #endregion
        #endregion
        #region Complex Properties

        /// <summary>
        /// Puts WorkflowOrder in the high 16 bits and SortOrder in the low ones, so sorting by this
        /// value orders by WorkflowOrder first while SortOrder stays in 0..65535. For example,
        /// WorkflowOrder 2 and SortOrder 5 give 131077.
        /// </summary>
        public int WorkflowSortOrder
        {
            get { return (WorkflowOrder << 16) | (SortOrder); }
        }
        #endregion

        #region UI Dispatch commands
        /// <summary>
        /// Each property reads Parent afresh and lets the list decide; the item holds no position
        /// state of its own.
        /// </summary>
        public bool CanMoveUp
        {
            get
            {
                IWorkflowItemsList parentList = this.Parent as IWorkflowItemsList;
                return parentList != null && parentList.CanMoveUp(this); 
            }
        }
        public bool CanMoveDown
        {
            get
            {
                IWorkflowItemsList parentList = this.Parent as IWorkflowItemsList;
                return parentList != null && parentList.CanMoveDown(this);
            }
        }
        public bool CanMoveLeft
        {
            get
            {
                IWorkflowItemsList parentList = this.Parent as IWorkflowItemsList;
                return parentList != null && parentList.CanMoveLeft(this);
            }
        }
        public bool CanMoveRight
        {
            get
            {
                IWorkflowItemsList parentList = this.Parent as IWorkflowItemsList;
                return parentList != null && parentList.CanMoveRight(this);
            }
        }

        /// <summary>
        /// The parent list does the move, given this item; nothing here changes WorkflowOrder or
        /// SortOrder directly.
        /// </summary>
        public void MoveUp()
        {
            IWorkflowItemsList parentList = this.Parent as IWorkflowItemsList;
            if (parentList != null) parentList.MoveUp(this);
        }
        public void MoveDown()
        {
            IWorkflowItemsList parentList = this.Parent as IWorkflowItemsList;
            if (parentList != null) parentList.MoveDown(this);
        }
        public void MoveLeft()
        {
            IWorkflowItemsList parentList = this.Parent as IWorkflowItemsList;
            if (parentList != null) parentList.MoveLeft(this);
        }
        public void MoveRight()
        {
            IWorkflowItemsList parentList = this.Parent as IWorkflowItemsList;
            if (parentList != null) parentList.MoveRight(this);
        }
        
        #endregion
    }
}
