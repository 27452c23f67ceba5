/*
 * Holds an ordered list of MatrixYValue children that belongs to a parent object. It is created
 * empty, loaded through the session with criteria built from the parent's ID, or filled from an
 * open data reader. When loading from a reader, PopulateChildObject turns the current row into one
 * child. Items added through AddNew get decreasing negative temporary IDs. Adds and removals raise
 * notifications, and a removal closes the gap it leaves in the sort orders.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    [Serializable()]
    public class MatrixYValuesCollection :
        BacchusBusinessListBase<MatrixYValuesCollection, MatrixYValue>
    {
        /// <summary>
        /// Counts items created through AddNew on this instance and is never decremented, so each
        /// negated value is used only once.
        /// </summary>
        private int counter;

        #region Constructor
        private MatrixYValuesCollection() { /* require use of factory method */ }
        #endregion

        #region Factory Methods
        internal static MatrixYValuesCollection NewMatrixYValuesCollection()
        {
            return new MatrixYValuesCollection();
        }

        // needs to be internal so that Matrix can use -- marking it public makes it available throughout
        internal static MatrixYValuesCollection GetMatrixYValuesCollection(IBacchusGenericBusinessBase parent)
        {
            // The criteria pair the parent's ID with this collection type; parent must not be
            // null.
            return (MatrixYValuesCollection)Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(MatrixYValuesCollection)));
        }

        internal static MatrixYValuesCollection GetMatrixYValuesCollection(SafeDataReader reader)
        {
            MatrixYValuesCollection collection = new MatrixYValuesCollection();
            collection.Fetch(reader);
            return collection;
        }
        #endregion

        #region populate implementation
        protected override MatrixYValue PopulateChildObject(SafeDataReader reader)
        {
            return MatrixYValue.GetMatrixYValue(reader);
        }

        protected override string FetchSprocName
        {
            get { return "SelectMatrixYValuesByRiskAssessmentMatrixID"; }
        }
        #endregion

        #region sort order management

        /// <summary>
        /// Keeps sort orders contiguous after a removal, e.g. orders 1,2,3,4 with 2 removed become
        /// 1,2,3.
        /// </summary>
        private void PromoteSortOrders(int sortOrder)
        {
            foreach (MatrixYValue item in this)
            {
                if (item.SortOrder > sortOrder)
                {
                    item.SortOrder--;
                }
            }
        }

        /// <summary>
        /// One more than the highest sort order, so an empty list gives 1 and orders 1 and 3 give
        /// 4; gaps are not reused.
        /// </summary>
        public int NextSortOrder
        {
            get
            {
                int sortOrder = 0;
                foreach (MatrixYValue item in this)
                {
                    if (item.SortOrder > sortOrder)
                    {
                        sortOrder = item.SortOrder;
                    }
                }
                sortOrder++;
                return sortOrder;
            }
        }

        /// <summary>
        /// Linear scan that returns the first match or null.
        /// </summary>
        public MatrixYValue ItemBySortOrder(int sortOrder)
        {
            foreach (MatrixYValue item in this)
            {
                if (item.SortOrder == sortOrder)
                {
                    return item;
                }
            }
            return null;
        }

        public MatrixYValue ItemByName(string name)
        {
            foreach (MatrixYValue item in this)
            {
                // Exact, case-sensitive string comparison.
                if (item.Name == name)
                {
                    return item;
                }
            }
            return null;
        }

        public MatrixYValue ItemByTempID(int id)
        {
            foreach (MatrixYValue item in this)
            {
                if (item.TempID == id)
                {
                    return item;
                }
            }
            return null;
        }
        #endregion

        protected override object AddNewCore()
        {
            // The new item is the object supplied by OnAddingNew below.
            object yvalue = base.AddNewCore();

            base.Notify("YValuesCollectionAdd", yvalue);

            return yvalue;
        }

        protected override void OnAddingNew(AddingNewEventArgs e)
        {
            base.OnAddingNew(e);
            counter++;
            MatrixYValue yvalue = MatrixYValue.NewMatrixYValue();
            // Gives -1, -2, and so on, so ItemByTempID can find each new item in this collection.
            yvalue.TempID = -counter;
            e.NewObject = yvalue;
        }

        protected override void RemoveItem(int index)
        {
            // Captured before removal so the notification and the sort-order update can still read
            // it.
            MatrixYValue yvalue = this[index];
            base.RemoveItem(index);

            base.Notify("YValueRemoved", yvalue);

            // Runs after removal so the removed item's own sort order is not changed.
            PromoteSortOrders(yvalue.SortOrder);
        }
    }
}
