using System;
using System.Collections.Generic;
using System.ComponentModel;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using Csla;
using Csla.Data;

using OblaVo.Bacchus.Security.Common;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    #region Editable List

    /// <summary>
    /// This class is an implementation of a matrix perspective collection.
    /// </summary>
    [Serializable]
    public class MatrixPerspectivesCollection : BacchusBusinessListBase<MatrixPerspectivesCollection, MatrixPerspective>
    {
        #region Members

        // We need a counter for temporary IDs for new child objects
        // This enables us to blindly replace collections in our client application without worrying
        // about whether there are existing child objects that are no longer in the replacement collection.
        int counter = 0;

        #endregion

        #region Constructor
        
        private MatrixPerspectivesCollection()
        {
            // Private constructor forces use of a factory method
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// A factory method to create a new Matrix Perspectives collection.
        /// </summary>
        /// <returns>A new MatrixPerspectivesCollection object</returns>
        public static MatrixPerspectivesCollection NewMatrixPerspectivesCollection()
        {
            return new MatrixPerspectivesCollection();
        }

        internal static MatrixPerspectivesCollection GetMatrixPerspectivesCollection(IBacchusGenericBusinessBase parent)
        {
            MatrixPerspectivesCollection perspectivesCollection
                = OblaVo.Bacchus.Core.Components.Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(MatrixPerspectivesCollection)))
                    as MatrixPerspectivesCollection;

            return perspectivesCollection;
        }

        internal static MatrixPerspectivesCollection GetMatrixPerspectivesCollection(SafeDataReader reader)
        {
            MatrixPerspectivesCollection perspectivesCollection = new MatrixPerspectivesCollection();
            perspectivesCollection.Fetch(reader);
            return perspectivesCollection;
        }

        protected override MatrixPerspective PopulateChildObject(SafeDataReader reader)
        {
            return MatrixPerspective.GetMatrixPerspective(reader);
        }

        #endregion



        #region Overridden Methods

        /// <summary>
        /// Listeners are told after the base class has created and added the new perspective.
        /// </summary>
        protected override object AddNewCore()
        {
            object newItem = base.AddNewCore();
            Notify("MatrixPerspectiveCollectionAdd", newItem);
            return newItem;
        }

        /// <summary>
        /// The item is read before removal, because afterwards the index points at another item or
        /// past the end.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            object itemToRemove = this[index];
            base.RemoveItem(index);
            Notify("MatrixPerspectiveRemoved", itemToRemove);
            // Closes the gap left in the sort order, e.g. removing 2 from 1, 2, 3, 4 turns 3 and 4
            // into 2 and 3.
            PromoteSortOrders(((MatrixPerspective)itemToRemove).SortOrder);
        }

        private void PromoteSortOrders(int sortOrder)
        {
            foreach (MatrixPerspective perspective in this)
            {
                if (perspective.SortOrder > sortOrder)
                {
                    perspective.SortOrder--;
                }
            }        
        }

        /// <summary>
        /// One more than the highest sort order, so 1 for an empty list and 5 when the highest is 4
        /// even if values are missing.
        /// </summary>
        public int NextSortOrder
        {
            get
            {
                int currentHighest = 0;
                foreach (MatrixPerspective perspective in this)
                {
                    if (perspective.SortOrder > currentHighest)
                    {
                        currentHighest = perspective.SortOrder;
                    }
                }
                currentHighest++;
                return currentHighest;
            }
        }

        /// <summary>
        /// Returns the first perspective with that sort order, or null; duplicates are possible and
        /// only the first is found.
        /// </summary>
        public MatrixPerspective ItemBySortOrder(int sortOrder)
        {
            foreach (MatrixPerspective perspective in this)
            {
                if (perspective.SortOrder == sortOrder)
                {
                    return perspective;
                }
            }

            return null;
        }

        /// <summary>
        /// Exact, case sensitive match on name; returns the first match or null.
        /// </summary>
        public MatrixPerspective ItemByName(string name)
        {
            foreach (MatrixPerspective perspective in this)
            {
                if (perspective.Name == name)
                {
                    return perspective;
                }
            }

            return null;
        }

        /// <summary>
        /// Looks up new perspectives by their negative temporary ID; passing 0 matches any loaded
        /// perspective.
        /// </summary>
        public MatrixPerspective ItemByTempID(int id)
        {
            foreach (MatrixPerspective perspective in this)
            {
                if (perspective.TempID == id)
                {
                    return perspective;
                }
            }
            return null;
        }

        // MUST override the OnAddingNew to ensure we provide temp IDs whenever a new child object is built
        protected override void OnAddingNew(AddingNewEventArgs e)
        {
            base.OnAddingNew(e);

            // Increment the temporary ID counter and use it in the new child object
            counter++;
            MatrixPerspective matrixPerspective = MatrixPerspective.NewMatrixPerspective();
            matrixPerspective.TempID = -counter;
            e.NewObject = matrixPerspective;
        }


        #endregion

    }

    #endregion
}
