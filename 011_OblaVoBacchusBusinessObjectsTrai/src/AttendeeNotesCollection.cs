/*
 * Holds the notes of one attendee, loaded through Session2 with criteria built from the parent's
 * ID. Each reader row becomes an AttendeeNote. New notes come from AddNewNote, which fills in
 * text, subject and the current user as author before adding them.
 */
using System;
using CSLA;
using CSLA.Core;
using CSLA.Data;
using System.Data.SqlClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Training
{
    /// <summary>
    /// Summary description for AttendeeNotesCollection.
    /// </summary>
    [Serializable()]
    public class AttendeeNotesCollection : NotesCollection
    {
        #region Constructors

        private AttendeeNotesCollection() { }

        #endregion

        public new AttendeeNote this[int index]
        {
            get { return (AttendeeNote)List[index]; }
        }

        /// <summary>
        /// Being protected, this leaves outside code to add notes through AddNewNote, which stamps
        /// the author ID and name.
        /// </summary>
        protected void Add(AttendeeNote item)
        {
            AddItem(item);
        }

        public void Remove(AttendeeNote item)
        {
            RemoveItem(item);
        }

        #region Factory Methods

        /// <summary>
        /// The parent's ID becomes the fetch criterion, matched by the procedure named in
        /// FetchSprocName.
        /// </summary>
        internal static AttendeeNotesCollection GetAttendeeNotesCollection(BacchusBusinessBase2 parent)
        {
            return (AttendeeNotesCollection)Session2.Instance().GetList(new BacchusBusinessCollectionBase.DefaultCriteria(parent.ID, typeof(AttendeeNotesCollection)));
        }

        internal static AttendeeNotesCollection NewAttendeeNotesCollection()
        {
            return new AttendeeNotesCollection();
        }

        #endregion

        #region Data Access

        #region Fetch

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return AttendeeNote.GetAttendeeNote(reader);
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectPersonTrainingEventNotesByPersonTrainingEventIDOnPersonTrainingEventID";
            }
        }

        #endregion

        #endregion

        #region Overrides

        /// <summary>
        /// The author is taken from the current identity at the moment the note is created, not
        /// when it is saved.
        /// </summary>
        public override NoteBase AddNewNote(string noteText, string noteSubject)
        {
            var note = AttendeeNote.NewAttendeeNote();
            note.NoteText = noteText;
            note.NoteSubject = noteSubject;
            note.CreatedByPersonID = IdentityUtils.GetCurrentUserID();
            note.CreatedByPersonName = IdentityUtils.GetCurrentUserFullName();
            Add(note);
            return note;
        }

        /// <summary>
        /// Notes of any other NoteBase type are ignored rather than removed.
        /// </summary>
        public override void RemoveNote(NoteBase note)
        {
            if (note is AttendeeNote)
            {
                Remove((AttendeeNote)note);
            }
        }

        #endregion
    }
}
