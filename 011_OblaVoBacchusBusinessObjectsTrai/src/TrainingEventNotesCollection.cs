/*
 * Collection of TrainingEventNote items belonging to one training event. It is loaded through the
 * session with the parent's ID, and each row of FetchSprocName becomes a note through
 * PopulateChildObject. Callers add notes through AddNewNote, which creates the note, stamps the
 * current user as creator and adds it. RemoveNote removes only TrainingEventNote instances.
 */
using System;

using OblaVo.CSLAUtils.Session;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;

using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
	[Serializable()] 
	public class TrainingEventNotesCollection : NotesCollection
	{
		#region Constructors

		private TrainingEventNotesCollection() : base() { }

		#endregion

		#region Data Access


		public new TrainingEventNote this[int index]
		{
			get
			{
				return List[index] as TrainingEventNote;
			}
		}

		/// <summary>
		/// Protected, so outside code adds notes through AddNewNote and gets the creator fields
		/// filled in.
		/// </summary>
		protected new void Add(TrainingEventNote item)
		{
			AddItem(item);
		}

		public new void Remove(TrainingEventNote item)
		{
			RemoveItem(item);
		}

		internal static TrainingEventNotesCollection GetTrainingEventNotesCollection(BacchusBusinessBase2 parent)
		{
			// The parent's ID is the fetch criteria, so the list holds only that event's notes.
			return Session2.Instance().GetList(new DefaultCriteria(parent.ID, typeof(TrainingEventNotesCollection))) as TrainingEventNotesCollection;
		}

		internal static TrainingEventNotesCollection NewTrainingEventNotesCollection()
		{
			return new TrainingEventNotesCollection();
		}

		protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
		{
			return TrainingEventNote.GetTrainingEventNote(reader);
		}

		protected override string FetchSprocName {get{return "SelectTrainingEventNotesByTrainingEventIDOnTrainingEventID";}}

		public override NoteBase AddNewNote(string noteText, string noteSubject)
		{
			TrainingEventNote newTrainingEventNote = TrainingEventNote.NewTrainingEventNote();
			newTrainingEventNote.NoteText = noteText;
			newTrainingEventNote.NoteSubject = noteSubject;
			// Creator ID and name are taken from the current user when the note is made.
			newTrainingEventNote.CreatedByPersonID = IdentityUtils.GetCurrentUserID();
			newTrainingEventNote.CreatedByPersonName = IdentityUtils.GetCurrentUserFullName();

			Add(newTrainingEventNote);
			return newTrainingEventNote;
		}

		public override void RemoveNote(NoteBase note)
		{
			// Notes of any other NoteBase type are ignored, with no exception.
			if (note is TrainingEventNote)
				Remove((TrainingEventNote)note);
		}
		#endregion
	}
}
