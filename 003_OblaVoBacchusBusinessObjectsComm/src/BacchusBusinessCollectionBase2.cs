using System;


using CSLA;
using OblaVo.Bacchus.Security.Common;
using GotDotNet.ApplicationBlocks.Data;
using CSLA.Data;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Summary description for BacchusBusinessCollection.
    /// </summary>
    [Serializable]
    public partial class BacchusBusinessCollectionBase2 : BacchusBusinessCollectionBase
    {
        // non-static constructor to allow the use of virtual methods

        #region constructor

        protected BacchusBusinessCollectionBase2()


        {
            AllowSort = true;
            AllowFind = true;
            // Marked as a child so it is saved through its parent's update rather than on its own.
            MarkAsChild();
            // Called from the constructor so derived overrides run during construction, before
            // derived field initialisers have any effect.
            RegisterToObjects();
        }

        #endregion constructor

        #region minor_methods

        /// <summary>
        /// Add an item to the underlying collection.  Avoid using AddItem because
        /// BacchusBusinessCollection provides a AddItem via List which is better
        /// suited.
        /// </summary>
        protected virtual void AddItem(BacchusBusinessBase item)
        {
            // Duplicates are skipped, so adding the same instance twice leaves one entry.
            if (!base.Contains(item))
            {
                base.List.Add(item);
            }
        }


        /// <summary>
        /// Remove an item from underlying collection.  Avoid using 
        /// RemoveItem because BacchusBusinessCollectionBase provides a 
        /// RemoveItem via List which is better suited.
        /// </summary>
        protected virtual void RemoveItem(BacchusBusinessBase item)
        {
            if (base.Contains(item))
            {
                base.List.Remove(item);
            }
        }

        /// <summary>
        /// Searches for and removes the child object from the
        /// collection based on its ID property value. If no
        /// match is found, no call is made to the List.Remove
        /// method.
        /// </summary>
        /// <param name="ID">
        /// The value to search for in the collection.
        /// </param>
        public virtual void Remove(Int32 ID)
        {
            // Stops at the first match; later items with the same ID stay in the list.
            foreach (BacchusBusinessBase item in this.List)
            {
                if (item.ID.Equals(ID))
                {
                    // Returning right after the removal keeps the foreach from continuing over a
                    // changed list.
                    RemoveItem(item);
                    return;
                }
            }
        }


        /// <summary>
        /// Determines whether this collection contains an object
        /// with the specified ID property value.
        /// </summary>
        /// <param name="ID">
        /// The value to search for in the collection.
        /// </param>
        /// <returns>
        /// True if the <paramref name='ID' /> value is present in teh collection.
        /// </returns>
        public bool Contains(Int32 ID)
        {
            foreach (BacchusBusinessBase item in this.List)
                if (item.ID.Equals(ID))
                {
                    return true;
                }

            return false;
        }

        /// <summary>
        /// Checks items already removed but not yet deleted in the database, which Update handles
        /// before the live items.
        /// </summary>
        public bool ContainsDeleted(Int32 ID)
        {
            foreach (BacchusBusinessBase item in this.deletedList)
                if (item.ID.Equals(ID))
                {
                    return true;
                }

            return false;
        }



        #endregion minor_methods

        #region data_access

        /// <summary>
        /// Loads a collection with it's child items.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            // Any criteria other than DefaultCriteria, null included, throws here instead of
            // reporting an unsupported type.
            DefaultCriteria c = (DefaultCriteria)criteria;
            Fetch(c.ParentID);
        }

        protected virtual void Fetch(BacchusBusinessBase2 parent)
        {
            Fetch(parent.ID);
        }

        protected virtual void Fetch(int parentID)
        {
            using (IDbConnection connection = CreateConnection())
            {
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    // The parent ID is the only stored procedure parameter; each row becomes one
                    // child.
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, FetchSprocName, new object[] { parentID })))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                // Added through List directly, so AddItem's duplicate check is
                                // skipped; the default PopulateChildObject returns null, so
                                // derived lists must override it.
                                base.List.Add(PopulateChildObject(reader));
                            }
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }

                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// The stored procedure Fetch(int) runs; subclasses that rely on it must override this.
        /// </summary>
        protected virtual string FetchSprocName
        {
            get { throw new NotImplementedException("FetchSprocName not implemented"); }
        }

        /// <summary>
        /// Override to build one child from the current reader row.
        /// </summary>
        protected virtual BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return null;
        }

        #endregion data_access


    }
}
