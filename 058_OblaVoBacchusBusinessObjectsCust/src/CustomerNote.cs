/*
 * Represents one note attached to a customer as a child object. A note is either created by
 * NewCustomerNote with a fresh session ID or loaded row by row from a data reader. Just before
 * insert or modify it takes its parent customer's ID and then supplies the data parameters for
 * that update type. Before saving it fills in the creator and creation-date defaults and requires
 * non-blank text. It also looks up per-instance permissions for itself through the security
 * client.
 */
using System;
using System.Collections;
using CSLA;
using CSLA.Core;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using System.Data;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	/// <summary>
	/// Automatically created by MyGeneration using the CSLA (.NET 2.x) Object Mapping.
	/// Persistent class for CustomerNote object
	/// </summary>
	[Serializable]
	public class CustomerNote : NoteBase
	{
		#region Business Methods

        /// <summary>
        /// The constructor is private, so notes come only from the factories, and every note is
        /// marked as a child of its collection.
        /// </summary>
        private CustomerNote()
        { // prevent direct creation
            this.MarkAsChild();
        }
                
        /// <summary>
        /// Chaining to the parameterless constructor means notes built with a new ID are also
        /// marked as children.
        /// </summary>
        private CustomerNote(int ID) : this()
        {
            SetID(ID);
        }
         
        /// <summary>
        /// The customer ID is whatever the parent ID holds, so it is only meaningful after a fetch
        /// or after DoInsertUpdate or DoModifyUpdate sets it.
        /// </summary>
        public int CustomerID
        {
             get{ return ParentID;}
        }
        
        public DateTime DateCreatedDateTime
        {
            get{ return DateTimeCreated; }
        }

		/// <summary>
		/// This does nothing unless the parent is a CustomerNotesCollection, and that collection's
		/// Remove ignores notes it does not hold.
		/// </summary>
		public void RemoveFromCollection()
		{
			if (this.Parent is CustomerNotesCollection)
				((CustomerNotesCollection)this.Parent).Remove(this);
		}

		[Serializable]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Defaults to -1 until the constructor assigns the note's ID.
            /// </summary>
            public int mID = -1;
            public Criteria(int ID) : base(typeof(CustomerNote))
            {
                mID = ID;
            }
        }


		#endregion
		
		#region Factory Methods

		internal static CustomerNote NewCustomerNote()
		{
            return new CustomerNote(Session2.NewID);   
		}

		internal static CustomerNote GetCustomerNote(SafeDataReader reader)
		{
			// No new ID is allocated here, because the ID comes from the row that is read.
			CustomerNote note = new CustomerNote();
			note.Fetch(reader);
			return note;
		}	

		#endregion	

		#region Data Access

		protected override void FetchViaColumnNames(SafeDataReader reader)
		{
            // ID is set before mOID is copied from base.ID at the end, so both hold the row's ID.
            SetID(reader.GetInt32("ID"));
        	SetParentID(reader.GetInt32("CustomerID"));
        	mNoteText = reader.GetString("NoteText");
        	mNoteSubject = reader.GetString("NoteSubject");
        	// Passing the current EmptyIsMin setting keeps this date's empty-value handling
        	// unchanged when it is reloaded.
        	mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
        	mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
        	mCreatedByPersonName = reader.GetString("CreatedByPersonName");
            // Copies 8 bytes of the Version column into VersionString, starting at offset 0 of
            // both.
            reader.GetBytes("Version",0 ,VersionString,0,8);
            mOID = base.ID;

		}

        /// <summary>
        /// make sure we can view whats required
        /// </summary>
        protected override void ApplySecurity()
        {
            SecurityClient client = SecurityClient.GetInstance();
            // Requires the thread's principal identity to be a BacchusIdentity, because the cast
            // throws for any other identity type.
            BacchusIdentity identity = (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;

            ExtendedSecurityInfo = client.GetInstanceSpecificPermissions(identity.SessionID, this, SecurableObjectType.CustomerNote, identity.UserID, ID);
        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            // The parent ID is set before the base update runs, so the @CustomerID parameter,
            // which reads CustomerID and therefore ParentID, carries the owning customer's ID.
            SetParentID((args.Parent as Customer).ID);
            base.DoInsertUpdate (helper, args) ;
        }

        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            SetParentID((args.Parent as Customer).ID);
            base.DoModifyUpdate (helper, args);

        }

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if (parentServerObject != null)
			{
				// Finds the note with this same ID in the parent customer's server-side notes
				// collection. With no parent server object the result is null.
				return ((Customer) parentServerObject).CustomerNotesCollection.ItemByID(ID);
			}
			return null;
		}

        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Values flow from the given object into this note. Only the subject and text are
            // copied, and an argument that is not a CustomerNote changes nothing.
            CustomerNote note = dbObj as CustomerNote;
            if (note!=null)
            {
                mNoteSubject = note.NoteSubject;
                mNoteText = note.NoteText;
            }
        }

        protected override void CheckSimpleRules()
        {
            // The rule key includes the note ID, so note 42 gets "42NoTextSpecified". The rule is
            // broken when the text is empty or only whitespace.
            BrokenRules.Assert(string.Format("{0}NoTextSpecified", ID), "You must specify some text in your note", "NoteText", mNoteText.Trim().Length == 0);
            base.CheckSimpleRules();
        }

        protected override void AssignServerDefaults()
        {
            // A creator ID of -1 means no creator is set yet, so the current user is used.
            if (mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            if (mDateCreated.IsEmpty)
            {
                // The "g" format writes the current date and time as a short date plus a short
                // time in the current culture.
                mDateCreated.Text = DateTime.Now.ToString("g");
            }
            base.AssignServerDefaults();
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete uses only the base parameters.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }
            else
            {
                // Modify sends @ID, @CustomerID, @NoteText and @NoteSubject (four parameters).
                // Insert sends the last three of those plus @DateCreated and @CreatedByPersonID
                // (five parameters). Subject and text are trimmed first.
                ArrayList parameterList = new ArrayList();

                if (updateType == BusinessBaseUpdateType.Modify)
                {
                    parameterList.Add( ConnectionFactory.GetParameter("@ID", ID, -1));
                }
                    parameterList.Add( ConnectionFactory.GetParameter("@CustomerID", CustomerID, -1));
                    parameterList.Add( ConnectionFactory.GetParameter("@NoteText", mNoteText.Trim(), string.Empty));
                    parameterList.Add( ConnectionFactory.GetParameter("@NoteSubject", mNoteSubject.Trim(), string.Empty));
                if (updateType == BusinessBaseUpdateType.Insert)
                {
                    parameterList.Add( ConnectionFactory.GetParameter("@DateCreated", mDateCreated.DBValue, null));
                    parameterList.Add( ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1));
                }

                return (IDataParameter[])parameterList.ToArray(typeof(IDataParameter));
            }
        }

        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        protected override void ReFetch()
        {
        }
               
		#endregion

        #region Overrides

		public override string FriendlyName
		{
			// The subject serves as the display name, so a note created with no subject shows an
			// empty name.
			get{return NoteSubject;}
		}

		#endregion

	}
}
