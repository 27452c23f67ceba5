/*
 * Holds the notes of one customer as a child list. The list is either created empty or loaded by
 * running the SelectCustomerNotesByCustomerIDOnCustomerID command for the parent's ID, and new
 * notes are added through AddNewCustomerNote. Add and Remove first check Contains, so adding a
 * duplicate or removing an absent item does nothing. The ContainsDeleted methods search the base
 * class's deleted list instead of the live list.
 */
using System;
using System.Data;
using CSLA;
using CSLA.Core;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	/// <summary>
	/// Automatically created by MyGeneration using the CSLA (.NET 2.x) Object Mapping.
	/// </summary>

    [Serializable]
    public class CustomerNotesCollection : BacchusBusinessCollectionBase
    {        
        #region Business Methods

        public CustomerNote this[int index]
        {
            get { return List[index] as CustomerNote; }
        }

	    public void Add(CustomerNote item)
	    {
			// Membership is tested with Equals, so an item already present by Equals is not added
			// a second time.
			if (!Contains(item))
				List.Add(item);
		}

        public CustomerNote AddNewCustomerNote()
        {
            // Both subject and text start empty, so the note breaks its NoTextSpecified rule until
            // text is set.
            return AddNewCustomerNote(string.Empty, string.Empty);
        }

        public CustomerNote AddNewCustomerNote(string noteText)
		{
            return AddNewCustomerNote(string.Empty, noteText);
		}

        public CustomerNote AddNewCustomerNote(string noteSubject, string noteText)
        {
            CustomerNote note = CustomerNote.NewCustomerNote();
            note.NoteText = noteText;
            // The creator's ID and name come from the current identity, not from the caller.
            note.CreatedByPersonID = IdentityUtils.GetCurrentUserID();
            note.CreatedByPersonName = IdentityUtils.GetCurrentUserFullName();
            note.NoteSubject = noteSubject;
			this.Add(note);
			return note;
            
		}

		public void Remove(CustomerNote item)
		{
			if (Contains(item))
				List.Remove(item);
		}

		public void Remove(int ID)
		{
			// Only the first note with a matching ID is removed. Returning at once after Remove
			// avoids continuing an enumeration over a list that has just changed.
			foreach (CustomerNote obj in List)
			{
				if (obj.ID.Equals(ID))
				{
					Remove(obj);
					return;
				}
			}
		}

        public bool Contains(CustomerNote item)
        {
            foreach (CustomerNote m in List)
            {
                if (m.Equals(item))
                    return true;
            }
            return false;
        }

        public bool Contains(int ID)
        {
            foreach (CustomerNote i in List)
            {
                if (i.ID.Equals(ID))
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Searches the notes the base collection has moved to deletedList, not the live List.
        /// </summary>
        public bool ContainsDeleted(CustomerNote item)
        {
            foreach (CustomerNote m in this.deletedList)
            {
                if (m.Equals(item))
                    return true;
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (CustomerNote i in this.deletedList)
            {
                if (i.ID.Equals(ID))
                    return true;
            }
            return false;
        }

        #endregion
        
        #region Factory Methods

		private CustomerNotesCollection()
        {
            // Turns on sorting and finding, and marks the list as a child of its customer.
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        internal static CustomerNotesCollection NewCustomerNotesCollection()
        {            
            return new CustomerNotesCollection();
        }

		[Serializable]
		private class Criteria : CriteriaBase
		{
			public int mParentID = -1;
			public Criteria(int parentID) : base(typeof(CustomerNotesCollection))
			{
				mParentID = parentID;
			}
		}

		internal static CustomerNotesCollection GetCustomerNotesCollection(Customer parent)
		{
			// The criteria carries only the parent customer's ID, which DataPortal_Fetch hands to
			// Fetch.
			return Session2.Instance().GetList(new Criteria(parent.ID)) as CustomerNotesCollection;
		}

		protected override void DataPortal_Create(object criteria)
		{
			Criteria c = (Criteria) criteria;
		}

		protected override void DataPortal_Fetch(object criteria)
		{
            Criteria c = criteria as Criteria;
			Fetch(c.mParentID);
		}

		/// Load a collection of child objects from persistent data store
		private void Fetch(Customer parent)
		{
            Fetch(parent.ID);
		}

		/// <summary>
		/// Runs the named command with the parent ID as its only parameter and turns each row into
		/// a note. Rows go straight into List, skipping Add's duplicate check.
		/// </summary>
		private void Fetch(int parentID)
		{
		  using (IDbConnection connection = CreateConnection())
		  {
		    connection.Open();
		    try 
		    {
		      AdoHelper helper = AdoHelper.CreateHelper(Provider);
					
		      object[] parameters = new object[1];
              parameters[0] = parentID;
			
	    	using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectCustomerNotesByCustomerIDOnCustomerID", parameters)))
	    	{

				try
				{
					while (reader.Read())
					{
						List.Add(CustomerNote.GetCustomerNote(reader));
					}
				}
				finally
				{
					// The reader and then the connection are closed in finally blocks, so both
					// close even if reading a row throws.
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

		#endregion
    }
}
