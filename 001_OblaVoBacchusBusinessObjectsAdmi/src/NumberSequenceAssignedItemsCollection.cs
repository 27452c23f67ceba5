using System;
using Csla;

using CSLA = Csla;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
    /// <summary>
    /// Collection of all the concrete instances of the NumberSequenceAssignedItem.
    /// E.g. terms, instrument types, abnormality types
    /// </summary>
    [Serializable]
    public abstract class NumberSequenceAssignedItemsCollection : BacchusBusinessCollectionBase
    {
        #region Business Methods

        /// <summary>
        /// Looks an item up by its ItemID, not by its position in the list.
        /// </summary>
        public abstract bool Contains(int ID);

        /// <summary>
        /// Add a new item
        /// </summary>
        public abstract NumberSequenceAssignedItem AddNewNumberSequenceAssignedItem
            (BacchusReadOnlyBase numberSequenceItem);

        /// <summary>
        /// Add a new item
        /// </summary>
        public abstract NumberSequenceAssignedItem AddNewNumberSequenceAssignedItem(int itemID, string description);

        /// <summary>
        /// Removes by object reference, where Remove(int) removes by ItemID. Implementations should
        /// keep both overloads consistent.
        /// </summary>
        public abstract void Remove(NumberSequenceAssignedItem numberSequenceItem);

        public abstract void Remove(int ID);

        #endregion

        #region Constructor

        /// <summary>
        /// Protected so only concrete catalogue collections can be created.
        /// </summary>
        protected NumberSequenceAssignedItemsCollection():base() { }

        #endregion
    }
}
