/*
 * Holds the notes of one incident as a child list. Notes arrive one by one through the Add and
 * AddNewIncidentNote overloads, which skip duplicates, or in bulk when GetIncidentNotesCollection
 * asks Session2 for the list of a parent incident's ID and DataPortal_Fetch reads it from the
 * database. Lookups by ID or by equality are linear scans of List, and the ContainsDeleted pair
 * scans deletedList instead.
 */
using System;
using System.Data;
using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;
using System.Data.SqlClient;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable()]
	public class IncidentNotesCollection : BacchusBusinessCollectionBase
	{
		// -------------- Данные темы --------------

		#region Getters

		public IncidentNote this[int index]
		{
			get 
			{
				// The as cast yields null rather than throwing for an element that is not an
				// IncidentNote.
				return List[index] as IncidentNote;
			}
		}

		/// <summary>
		/// Returns the first note whose ID matches, or null when none does.
		/// </summary>
		public IncidentNote IncidentNoteByID(int ID)
		{
			foreach(IncidentNote IncidentNote in List)
			{
				if(IncidentNote.ID == ID) 
					return IncidentNote;
			}

			return null;
		}
		#endregion
	
		#region Adders/Removers

		public void Add(IncidentNote item)
		{		
			// Equality comes from IncidentNote.Equals through Contains, so adding the same note
			// twice leaves a single entry.
			if(!Contains(item))
				List.Add(item);
		}

		public void Add(string text, int creatorID, string dateCreated)
		{
			// dateCreated is stored as the given string, and no subject is set on this path.
			IncidentNote IncidentNote = IncidentNote.NewIncidentNote();
			IncidentNote.DateCreated = dateCreated;
			IncidentNote.CreatedByPersonID = creatorID;
			IncidentNote.NoteText = text;
			Add(IncidentNote);
		}

		public IncidentNote AddNewIncidentNote()
		{
			return AddNewIncidentNote(string.Empty, string.Empty);
		}

		public IncidentNote AddNewIncidentNote(string noteText)
		{
			return AddNewIncidentNote(string.Empty, noteText);
		}

		/// <summary>
		/// The creator is the current user from IdentityUtils. The note is returned so the caller
		/// can keep filling it in, and the shorter overloads pass empty strings for subject and
		/// text.
		/// </summary>
		public IncidentNote AddNewIncidentNote(string noteSubject, string noteText)
		{
			IncidentNote IncidentNote = IncidentNote.NewIncidentNote();
			IncidentNote.CreatedByPersonID = IdentityUtils.GetCurrentUserID();
			IncidentNote.CreatedByPersonName = IdentityUtils.GetCurrentUserFullName();
			IncidentNote.NoteSubject = noteSubject;
			IncidentNote.NoteText = noteText;
			Add(IncidentNote);
			return IncidentNote;
		}

		public void Remove(IncidentNote item)
		{
			if(Contains(item))
				List.Remove(item);
		}

		public void Remove(int id)
		{
			foreach(IncidentNote IncidentNote in List)
			{
				if(IncidentNote.ID.Equals(id))
				{
					Remove(IncidentNote);
					// Returning right after the removal is needed, because changing List while
					// this foreach enumerates it would make the next loop step throw. Only the
					// first note with the ID is removed.
					return;
				}
			}
		}

		public bool Contains(IncidentNote item)
		{
			foreach(IncidentNote IncidentNote in List)
			{
				if(IncidentNote.Equals(item))
					return true;
			}

			return false;
		}

		public bool Contains(int id)
		{
			foreach(IncidentNote IncidentNote in List)
			{
				if(IncidentNote.ID.Equals(id))
					return true;
			}

			return false;
		}

		public bool ContainsDeleted(IncidentNote item)
		{
			// Same test as Contains, but over deletedList, so a note taken out of the visible list
			// can still be found here.
			foreach(IncidentNote IncidentNote in deletedList)
			{
				if(IncidentNote.Equals(item))
					return true;
			}

			return false;
		}

		public bool ContainsDeleted(int id)
		{
			foreach(IncidentNote IncidentNote in deletedList)
			{
				if(IncidentNote.ID.Equals(id))
					return true;
			}

			return false;
		}
		#endregion

		//-------------- Конец данных темы --------------

		private IncidentNotesCollection()
		{
			// use factory methods and do not use direct creation.
			AllowSort = true;
			AllowFind = true;
			// Marks the list as a child object, so it is handled through its owning incident
			// rather than saved on its own.
			MarkAsChild();
			RegisterToObjects();
		}

		#region Factory Methods

		internal static IncidentNotesCollection NewIncidentNotesCollection()
		{
			return new IncidentNotesCollection();
		}

		internal static IncidentNotesCollection GetIncidentNotesCollection(Incident parent)
		{
			// parent must not be null. Only its ID goes into the Criteria, and the returned list
			// is cast back to this type.
			return (IncidentNotesCollection)Session2.Instance().GetList(new Criteria(parent.ID));
		}

		#endregion

		#region Data Access
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			/// <summary>
			/// The -1 is always replaced by the constructor's argument.
			/// </summary>
			public int mParentID = -1;

			public Criteria(int parentID) : base(typeof(IncidentNotesCollection))
			{
				mParentID = parentID;
			}
		}

		protected override void DataPortal_Create(object criteria)
		{
			// Only casts the criteria, so the new list stays empty; any other criteria type throws
			// InvalidCastException.
			Criteria crit = (Criteria)criteria;
		}

		// Load the notes of an incident.
		// called by IncidentNotesCollection.GetIncidentNotesCollection()
		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = (Criteria)criteria;

			Fetch(crit.mParentID);
		}

		/// <summary>
		/// Rows are appended with List.Add, not this class's Add, so no duplicate check runs while
		/// loading.
		/// </summary>
		void Fetch(int parentID)
		{
			using (IDbConnection cn = CreateConnection())
			{
				cn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);

					// The stored procedure gets parentID as its single parameter, and each row
					// read becomes one note through IncidentNote.GetIncidentNote.
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, "SelectIncidentNotesByIncidentIDOnIncidentID", parentID)))
					{
						// load collection
						while (reader.Read())
							List.Add(IncidentNote.GetIncidentNote(reader));
					}
				}
				finally
				{
					// Runs even when the reader or a note load throws, so the connection is closed
					// on every path out.
					cn.Close();
				}
			}
		}
		#endregion
	}
}
