using System;
using CSLA;
using CSLA.Data;
using Csla.Validation;
using GotDotNet.ApplicationBlocks.Data;

using Observer;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Represents a collection of DepartmentAreaOfStandard objects
    /// </summary>
    [Serializable()]
    public partial class DepartmentAreaOfStandardsCollection : BacchusBusinessCollectionBase
     {
        /// <summary>
        /// Provides indexed access to the items in the collection.
        /// </summary>
        /// <param name="index"></param>
        public new DepartmentAreaOfStandard this[int index]
        {
            get
            {
                return this.List[index] as DepartmentAreaOfStandard;
            }
        }

        /// <summary>
        /// Provides access to an item in the collection based on its Primary Key.
        /// </summary>
        /// <param name="ID"></param>
        public DepartmentAreaOfStandard DepartmentAreaOfStandardtByID(int ID)
        {
            // Returns the first link whose area ID matches, or null if none does.
            foreach (DepartmentAreaOfStandard child in this.List)
            {
                if (child.ID.Equals(ID))
                    return child;
            }

            return null;
        }

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public void Add(DepartmentAreaOfStandard item)
        {
            // Adding an item already present does nothing, so the list holds each link once.
            if (!this.Contains(item))
                this.List.Add(item);
        }

        /// <summary>
        /// Adds a new item to the collection.
        /// </summary>
        public DepartmentAreaOfStandard AddNewDepartmentAreaOfStandard()
        {
            DepartmentAreaOfStandard item = DepartmentAreaOfStandard.NewDepartmentAreaOfStandard();
            this.Add(item);
            return item;
        }

        /// <summary>
        /// Adds a new item to the collection.
        /// </summary>
        public DepartmentAreaOfStandard AddNewDepartmentAreaOfStandard(int areaOfStandardID)
        {
            DepartmentAreaOfStandard item = DepartmentAreaOfStandard.NewDepartmentAreaOfStandard(areaOfStandardID);
            this.Add(item);
            return item;
        }

        /// <summary>
        /// Adds a new item to the collection.
        /// </summary>
        public DepartmentAreaOfStandard AddNewDepartmentAreaOfStandard(int areaOfStandardID, string description)
        {
            var item = DepartmentAreaOfStandard.NewDepartmentAreaOfStandard(areaOfStandardID, description);
            this.Add(item);
            return item;
        }

        /// <summary>
        /// Removes the given item from the collection.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        public void Remove(DepartmentAreaOfStandard item)
        {
            // Removing an item not in the list does nothing.
            if (this.Contains(item))
                this.List.Remove(item);
        }

        /// <summary>
        /// Removes the given item from the collection.
        /// </summary>
        /// <param name="ID">The item to remove.</param>
        public void Remove(int ID)
        {
            // Stops after the first match because the list keeps each link once; removal goes
            // through Remove(item).
            foreach (DepartmentAreaOfStandard c in this.List)
            {
                if ((c.ID.Equals(ID)))
                {
                    this.Remove(c);
                    break;
                }
            }
        }

        /// <summary>
        /// Determines whether an item is in the collection.
        /// </summary>
        /// <param name="item">The item to search for.</param>
        /// <returns>True if the item was found.</returns>
        public bool Contains(DepartmentAreaOfStandard item)
        {
            foreach (DepartmentAreaOfStandard child in this.List)
                if (child.Equals(item))
                    return true;

            return false;
        }

        /// <summary>
        /// Determines whether an item is in the collection.
        /// </summary>
        /// <param name="ID">The item to search for.</param>
        /// <returns>True if the item was found.</returns>
        public bool Contains(int ID)
        {
            foreach (DepartmentAreaOfStandard child in this.List)
                if ((child.ID.Equals(ID)))
                    return true;

            return false;
        }
        /// <summary>
        /// Determines whether an item is in the deleted collection.
        /// </summary>
        /// <param name="item">The item to search for.</param>
        /// <returns>True if the item was found.</returns>
        public bool ContainsDeleted(DepartmentAreaOfStandard item)
        {
            // Looks in deletedList, so links removed but not yet saved can be found.
            foreach (DepartmentAreaOfStandard child in this.deletedList)
                if (child.Equals(item))
                    return true;

            return false;
        }
        /// <summary>
        /// Determines whether an item is in the deleted collection.
        /// </summary>
        /// <param name="ID">The item to search for.</param>
        /// <returns>True if the item was found.</returns>
        public bool ContainsDeleted(int ID)
        {
            foreach (DepartmentAreaOfStandard child in this.deletedList)
                if ((child.ID.Equals(ID)))
                    return true;

            return false;
        }
    }
}
