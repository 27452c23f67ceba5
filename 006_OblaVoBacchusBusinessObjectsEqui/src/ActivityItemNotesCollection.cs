/*
 * Holds the notes of one activity item as ActivityItemNote children. Stored notes come from
 * Session2 by the parent's ID and the FetchSprocName query, and PopulateChildObject turns each row
 * into a note. New notes get an ID from Session2.NewID and are added through the protected Add.
 */
using System;
using System.Collections.Generic;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	///Handling of notes for equipment item normaly done by login users
	///</summary>
	/// 
	///<created>2006-07-10</created>
	///
	/// <remarks>
	///The notes reflect both the need to perfom activities and the documentation of what has been done.
	/// </remarks>

	[Serializable]
	public class ActivityItemNotesCollection : NotesCollection
	{
		/// <summary>
		/// Instances come only from the static factories.
		/// </summary>
		private ActivityItemNotesCollection()
		{/* Prevent direct creation */ }

		#region Accessor methods

		public ActivityItemNote this[int index]
		{
			get
			{
				return List[index] as ActivityItemNote;
			}
		}

		/// <summary>
		/// Protected so that outside code adds notes through AddNewActivityItemNote or AddNewNote,
		/// which create the note first.
		/// </summary>
		protected void Add(ActivityItemNote item)
		{
			base.AddItem(item);
		}

		public void Remove(ActivityItemNote item)
		{
			base.RemoveItem(item);
		}

		public ActivityItemNote AddNewActivityItemNote()
		{
			ActivityItemNote result = ActivityItemNote.NewActivityItemNote();
			Add(result);
			return result;
		}

		#endregion // Accessor methods

		#region Retrieve list items

		/// <summary>
		/// Reads the saved notes keyed by parent.ID; the Notes getter of ActivityItemBase calls
		/// this on first access and then completes the lazy load.
		/// </summary>
		internal static ActivityItemNotesCollection GetActivityItemNotesCollection(BacchusBusinessBase2 parent)
		{
			return Session2.Instance().GetList(
				new BacchusBusinessCollectionBase.DefaultCriteria(parent.ID,
				typeof(ActivityItemNotesCollection))) as ActivityItemNotesCollection;
		}

		/// <summary>
		/// Builds an empty collection without any database access, which ActivityItemBase uses as
		/// the starting value of its notes.
		/// </summary>
		internal static ActivityItemNotesCollection NewActivityItemNotesCollection()
		{
			return new ActivityItemNotesCollection();
		}

		#endregion // Retrieve list items

		#region Concrete implementations of abstract methods

		/// <summary>
		/// Each fetched row becomes an ActivityItemNote.
		/// </summary>
		protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
		{
			return ActivityItemNote.GetActivityItemNote(reader);
		}

		protected override string FetchSprocName
		{
			get { return "SelectActivityItemNotesByActivityItemIDOnActivityItemID"; }
		}

		/// <summary>
		/// Stamps the note with the current user's ID and full name before adding it.
		/// </summary>
		public override NoteBase AddNewNote(string noteText, string noteSubject)
		{
			ActivityItemNote result = ActivityItemNote.NewActivityItemNote();
			result.NoteText = noteText;
			result.NoteSubject = noteSubject;
			result.CreatedByPersonID = IdentityUtils.GetCurrentUserID();
			result.CreatedByPersonName = IdentityUtils.GetCurrentUserFullName();
			Add(result);
			return result;
		}

		/// <summary>
		/// A note of any other NoteBase type is ignored rather than removed.
		/// </summary>
		public override void RemoveNote(NoteBase note)
		{
			if(note is ActivityItemNote)
				Remove(note as ActivityItemNote);
		}

		#endregion // Concrete implementations of abstract methods
	}
}
