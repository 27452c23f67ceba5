/*
 * Holds the notes of one equipment item on top of NotesCollection. Existing notes are loaded
 * through Session2 with the parent's ID as criteria, and PopulateChildObject turns each row into
 * an EquipmentItemNote. The fetch routine name comes from FetchSprocName. New notes enter through
 * the AddNewNote overloads, which stamp the creator from the current identity before adding the
 * note.
 */
using System;
using System.Collections.Generic;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
    /// <summary>
    /// Business class representing a collection of the EquipmentItemNote object for equipment item processes.
    /// </summary>
    [Serializable]
    public class EquipmentItemNotesCollection : NotesCollection
    {
        #region Constructors

        private EquipmentItemNotesCollection()
        {
            // forces factory method use
        }

        #endregion

        #region Properties

        public new EquipmentItemNote this[int index]
        {
            get { return this.List[index] as EquipmentItemNote; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// This is protected, so outside code adds notes through AddNewNote, which fills in the
        /// creator fields first.
        /// </summary>
        protected void Add(EquipmentItemNote item)
        {
            AddItem(item);
        }

        public void Remove(EquipmentItemNote item)
        {
            RemoveItem(item);
        }


        #endregion

        #region Factory Methods

        internal static EquipmentItemNotesCollection GetEquipmentItemNotesCollection(BacchusBusinessBase2 parent)
        {
            // parent must not be null, since its ID forms the criteria.
            return Session2.Instance().GetList(new DefaultCriteria(parent.ID, typeof(EquipmentItemNotesCollection))) as EquipmentItemNotesCollection;
        }

        internal static EquipmentItemNotesCollection NewEquipmentItemNotesCollection()
        {
            // No RegisterToChannel call is made here, unlike the list classes in this module.
            return new EquipmentItemNotesCollection();
        }
        #endregion

        #region Base Overrides

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return EquipmentItemNote.GetEquipmentItemNote(reader);
        }

        public override NoteBase AddNewNote()
        {
            // The shorter overloads chain down with empty strings, so AddNewNote() creates a note
            // with empty text and an empty subject.
            return AddNewNote("");
        }

        public override NoteBase AddNewNote(string noteText)
        {
            return AddNewNote(noteText, "");
        }

        public override NoteBase AddNewNote(string noteText, string noteSubject)
        {
            EquipmentItemNote note = EquipmentItemNote.NewEquipmentItemNote();
            note.NoteText = noteText;
            note.NoteSubject = noteSubject;
            note.CreatedByPersonID = IdentityUtils.GetCurrentUserID();
            note.CreatedByPersonName = IdentityUtils.GetCurrentUserFullName();
            Add(note);
            return note;
        }

        public override void RemoveNote(NoteBase note)
        {
            // Notes of any other NoteBase type are ignored without an error.
            if (note is EquipmentItemNote) Remove((EquipmentItemNote)note);
        }

        protected override string FetchSprocName
        {
            get { return "SelectEquipmentItemNotesByEquipmentItemIDOnEquipmentItemID"; }
        }

        #endregion
    }
}
