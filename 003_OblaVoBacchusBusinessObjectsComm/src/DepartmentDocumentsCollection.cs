using System;
using CSLA;
using CSLA.Data;
using Csla.Validation;
using GotDotNet.ApplicationBlocks.Data;

using Observer;
using OblaVo.CSLAUtils.Session;
using System.Collections.Generic;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Represents a collection of DepartmentDocument objects
    /// </summary>
    [Serializable()]
    public partial class DepartmentDocumentsCollection : BacchusBusinessCollectionBase
     {
        /// <summary>
        /// Provides indexed access to the items in the collection.
        /// </summary>
        /// <param name="index"></param>
        public new DepartmentDocument this[int index]
        {
            get
            {
                return this.List[index] as DepartmentDocument;
            }
        }

        /// <summary>
        /// Provides access to an item in the collection based on its Primary Key.
        /// </summary>
        /// <param name="ID"></param>
        public DepartmentDocument DepartmentDocumentByID(int ID)
        {
            // Returns the first link whose document ID matches, or null if none does.
            foreach (DepartmentDocument child in this.List)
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
        public void Add(DepartmentDocument item)
        {
            // Adding an item already present does nothing, so each document is linked once.
            if (!this.Contains(item))
                this.List.Add(item);
        }

        /// <summary>
        /// Adds a new item to the collection.
        /// </summary>
        public DepartmentDocument AddNewDepartmentDocument()
        {
            DepartmentDocument item = DepartmentDocument.NewDepartmentDocument();
            this.Add(item);
            return item;
        }

        /// <summary>
		/// Adds a new item to the collection.
		/// </summary>
        public DepartmentDocument AddNewDepartmentDocument(int documentID)
        {
			DepartmentDocument item = DepartmentDocument.NewDepartmentDocument(documentID);
			this.Add(item);
			return item;
        }

        /// <summary>
        /// Adds a new item to the collection.
        /// </summary>
        public DepartmentDocument AddNewDepartmentDocument(int documentID, string description)
        {
            var item = DepartmentDocument.NewDepartmentDocument(documentID, description);
            this.Add(item);
            return item;
        }

        /// <summary>
        /// Adds a new item to the collection.
        /// </summary>
        public DepartmentDocument AddNewDepartmentDocument(RODocument document)
        {
			DepartmentDocument item = DepartmentDocument.NewDepartmentDocument(document);
			this.Add(item);
			return item;
        }

        /// <summary>
        /// Removes the given item from the collection.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        public void Remove(DepartmentDocument item)
        {
            // Removing an item not in the list does nothing.
            if ( this.Contains(item) )
                this.List.Remove(item);
        }

        /// <summary>
        /// Removes the given item from the collection.
        /// </summary>
        /// <param name="ID">The item to remove.</param>
        public void Remove(int ID)
        {
            // Stops after the first match because the list keeps each document once.
            foreach ( DepartmentDocument c in this.List )
            {
                if ( c.ID.Equals(ID) )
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
        public bool Contains(DepartmentDocument item)
        {
            foreach (DepartmentDocument child in this.List)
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
            foreach (DepartmentDocument child in this.List)
                if (child.ID.Equals(ID))
                    return true;

            return false;
        }
        /// <summary>
        /// Determines whether an item is in the deleted collection.
        /// </summary>
        /// <param name="item">The item to search for.</param>
        /// <returns>True if the item was found.</returns>
        public bool ContainsDeleted(DepartmentDocument item)
        {
            // Looks in deletedList, so links removed but not yet saved can be found.
            foreach (DepartmentDocument child in this.deletedList)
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
            foreach (DepartmentDocument child in this.deletedList)
                if (child.ID.Equals(ID))
                    return true;

            return false;
        }
    }
}
