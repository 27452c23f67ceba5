/*
 * Keeps the X axis values of one parent matrix, loaded through the session by the parent's ID or
 * row by row from an open reader. Adds and removals raise notifications carrying the affected
 * item. A removal also moves every higher sort order down by one. NextSortOrder gives the number
 * for a new value, and the lookup methods scan the list and return the first item matching a sort
 * order, name or TempID, or null.
 */
using System;
using Csla;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	[Serializable()]
    public class MatrixXValuesCollection : BacchusBusinessListBase<MatrixXValuesCollection, MatrixXValue>
    {
        #region "BUSINESS METHODS"

        /// <summary>
        /// Private, so instances come only from the static factory methods.
        /// </summary>
        private MatrixXValuesCollection()
        {
        }

        public static MatrixXValuesCollection NewMatrixXValuesCollection()
        {
            return new MatrixXValuesCollection();
        }
        #endregion

        #region "FACTORY METHODS"

        internal static MatrixXValuesCollection GetMatrixXValuesCollection(IBacchusGenericBusinessBase parent)
        {
            return (MatrixXValuesCollection)Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(MatrixXValuesCollection)));
        }

        internal static MatrixXValuesCollection GetMatrixXValuesCollection(Csla.Data.SafeDataReader reader)
        {
            MatrixXValuesCollection obj = new MatrixXValuesCollection();
            obj.Fetch(reader);
            return obj;
        }
        #endregion

        #region "DATA ACCESS"

        protected override MatrixXValue PopulateChildObject(Csla.Data.SafeDataReader reader)
        {
            // Each reader row becomes an X value through its reader-based factory.
            return MatrixXValue.GetMatrixXValue(reader);
        }

        /// <summary>
        /// Name of the stored procedure to use for the fetch
        /// operation.
        /// </summary>
        protected override string FetchSprocName
        {
            get { return "SelectMatrixXValuesByRiskAssessmentMatrixID"; }
        }

        #endregion

        protected override object AddNewCore()
        {
            // The base creates the item first; only then is it announced.
            object item = base.AddNewCore();
            Notify("XValuesCollectionAdd", item);
            return item;
        }

        protected override void RemoveItem(int index)
        {
            MatrixXValue item = this[index];

            // Removal happens before the notification and before sort orders are adjusted.
            base.RemoveItem(index);
            Notify("XValueRemoved", item);

            // The removed item is still held in the local reference, so its sort order can be read
            // after removal.
            int sortOrder = item.SortOrder;
            PromoteSortOrders(sortOrder);
        }

        /// <summary>
        /// Every item above the removed order moves down by one. With orders 1, 2, 3, 4 and 2
        /// removed, 3 becomes 2 and 4 becomes 3. Each change goes through the SortOrder setter and
        /// so raises PropertyHasChanged.
        /// </summary>
        private void PromoteSortOrders(int sortOrder)
        {
            foreach (MatrixXValue item in this)
            {
                if (item.SortOrder > sortOrder)
                {
                    item.SortOrder--;
                }
            }
        }

        public int NextSortOrder
        {
            get
            {
                // Starting at 0 means an empty list gives 1. Orders 1 and 3 give 4, since only the
                // highest value counts.
                int highest = 0;

                foreach (MatrixXValue item in this)
                {
                    if (item.SortOrder > highest)
                        highest = item.SortOrder;
                }
                highest++;

                return highest;
            }
        }

        /// <summary>
        /// If two items share a sort order, only the first in the list is returned.
        /// </summary>
        public MatrixXValue ItemBySortOrder(int sortOrder)
        {
            foreach (MatrixXValue item in this)
            {
                if(item.SortOrder == sortOrder)
                {
                    return item;
                }
            }

            return null;
        }

        public MatrixXValue ItemByName(string name)
        {
            foreach (MatrixXValue item in this)
            {
                // Exact, case-sensitive comparison; the first match wins.
                if (item.Name == name)
                {
                    return item;
                }
            }

            return null;
        }

        public MatrixXValue ItemByTempID(int id)
        {
            foreach (MatrixXValue item in this)
            {
                // Fetched items carry their ID as TempID, so saved items can also be found here by
                // their ID.
                if (item.TempID == id)
                {
                    return item;
                }
            }

            return null;
        }

    }
}
