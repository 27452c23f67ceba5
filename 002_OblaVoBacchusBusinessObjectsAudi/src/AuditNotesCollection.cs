/*
 * Holds the notes of one audit as an editable child collection. It is filled by running
 * SelectAuditNotesByAuditIDOnAuditID with the audit ID and turning each row into an AuditNote.
 * GetAuditNotesCollection passes a Criteria carrying the parent ID to Session2.GetList, and
 * DataPortal_Fetch reads that ID back. Add and Remove ignore duplicates and absent items, and
 * lookups walk either the live list or the deleted list.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using System.Data;
using OblaVo.Bacchus.DataAccess;
using System.Threading;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
    /// <summary>
	/// Summary description for AuditNotes.
	/// </summary>
	[Serializable()] 
	public class AuditNotesCollection : BacchusBusinessCollectionBase
	{
		#region business methods
		public AuditNote this[int index]
		{
			get
			{
				// Returns null instead of throwing when the item at index is not an AuditNote.
				return this.List[index] as AuditNote;
			}
		}

		/// <summary>
		/// Linear scan that returns the first note with a matching ID, or null when none matches.
		/// </summary>
		public AuditNote AuditNoteByID (int ID)
		{
			foreach (AuditNote auditNote in this.List)
			{
				if (auditNote.ID.Equals(ID))
					return auditNote;
				
			}
			return null;
		}

		public void Add(AuditNote item)
		{
			// A duplicate, as judged by AuditNote.Equals in Contains, is silently ignored.
			if (!this.Contains(item))
				List.Add(item);
		}

		/// <summary>
		/// Unlike AddNewAuditNote, the creator ID and date string come from the caller, and no
		/// creator name is set.
		/// </summary>
		public void Add(string text, int creatorID, string dateCreated)
		{
			AuditNote auditNote = AuditNote.NewAuditNote(text);
			auditNote.DateCreated = dateCreated;
			auditNote.CreatedByPersonID = creatorID;
			this.Add(auditNote);
		}

		public AuditNote AddNewAuditNote()
		{
                return AddNewAuditNote(string.Empty, string.Empty);
		}

		public AuditNote AddNewAuditNote(string noteText)
		{
                return AddNewAuditNote(string.Empty, noteText);
		}

        public AuditNote AddNewAuditNote(string noteSubject, string noteText)
        {
			// When the current identity is not a BacchusIdentity, this method leaves the creator
			// ID and name unset.
			BacchusIdentity identity = Thread.CurrentPrincipal.Identity as BacchusIdentity;
            AuditNote auditNote = AuditNote.NewAuditNote(noteText);
			if (identity != null)
			{
                auditNote.CreatedByPersonID = identity.UserID;
                auditNote.CreatedByPersonName = identity.UserFullName;
			}
            auditNote.NoteSubject = noteSubject;
            this.Add(auditNote);
			return auditNote;
        }
		
		public void Remove (AuditNote item)
		{
			if (this.Contains(item))
				List.Remove (item);
		}
		
		/// <summary>
		/// Stops at the first note with the ID, so any later notes with the same ID stay. The break
		/// also ends the foreach before the changed list is enumerated again, which would otherwise
		/// throw.
		/// </summary>
		public void Remove (int ID)
		{
			foreach (AuditNote auditNote in this.List)
			{
				if (auditNote.ID.Equals(ID))
				{
					this.Remove (auditNote);
					break;
				}
			}
		}

        /// <summary>
        /// Gets a string representation of the date of the most recent note
        /// </summary>
        public string LastNoteDate
        {
            get
            {
                // Starts from DateTime.MinValue, so an empty collection yields an empty string.
                // Otherwise the latest DateTimeCreated is formatted with the culture's "g"
                // pattern, which gives the short date plus the short time.
                DateTime lastNote = DateTime.MinValue;

                foreach (AuditNote auditNote in this.List)
                {
                    if (auditNote.DateTimeCreated.CompareTo(lastNote) > 0)
                        lastNote = auditNote.DateTimeCreated;
                }

                if (lastNote != DateTime.MinValue)
                    return lastNote.ToString("g");

                return String.Empty;
            }
        }
		#endregion
	
		#region utility methods
		public bool Contains(AuditNote item)
		{
			// Scans InnerList directly, so it sees only live notes and not those moved to
			// deletedList.
			foreach (AuditNote auditNote in InnerList)
			{
				if (auditNote.Equals(item)) 
					return true;
			}
			return false;
		}

        public bool Contains(int ID)
        {
            foreach (AuditNote auditNote in InnerList)
            {
                if (auditNote.ID .Equals( ID))
                    return true;
            }
            return false;
        }

		/// <summary>
		/// These overloads search only deletedList, which holds removed notes that are still
		/// tracked.
		/// </summary>
		public bool ContainsDeleted(AuditNote item)
		{
			foreach (AuditNote auditNote in deletedList)
			{
				if (auditNote.Equals(item)) 
					return true;
			}
			return false;
		}

        public bool ContainsDeleted(int ID)
        {
            foreach (AuditNote auditNote in deletedList)
            {
                if (auditNote.ID .Equals( ID))
                    return true;
            }
            return false;
        }
		#endregion

		#region constructors, factory methods
		private AuditNotesCollection()
		{
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();  //make this fully editable (tracking on), but not persistable
		}
		
		internal static AuditNotesCollection NewAuditNotesCollection()
		{
			return new AuditNotesCollection();
		}

		internal static AuditNotesCollection GetAuditNotesCollection(Audit parent)
		{
            // The result is cast with as, so a result of another type comes back null instead of
            // throwing.
            return Session2.Instance().GetList(new Criteria(parent.ID)) as AuditNotesCollection;
		}
		#endregion

        #region data access
        protected override void DataPortal_Fetch(object criteria)
        {
            // Any criteria type other than this class's Criteria makes c null, and the field
            // access then throws NullReferenceException.
            Criteria c = criteria as Criteria;
            Fetch(c.mParentID);
        }

        private void Fetch(int parentID)
        {
            // The connection and reader are closed in finally blocks as well as disposed by using,
            // so both are released even when reading a row throws.
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using (SafeDataReader reader = new SafeDataReader(
                                helper.ExecuteReader(conn, "SelectAuditNotesByAuditIDOnAuditID",
                                                        parentID)))
                    {
                        try
                        {
                            // Each row becomes a fetched AuditNote added straight to List, which
                            // bypasses the duplicate check in Add.
                            while (reader.Read())
                                List.Add(AuditNote.GetAuditNote(reader));
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        #endregion

        #region inner classes
        [Serializable()]
        class Criteria : CriteriaBase
        {
            public int mParentID = -1;
            public Criteria(int parentID)
                : base(typeof(AuditNotesCollection))
            {
                mParentID = parentID;
            }

        }
        #endregion
    }
}
