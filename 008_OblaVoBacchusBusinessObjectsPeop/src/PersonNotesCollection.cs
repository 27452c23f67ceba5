/*
 * Holds a person's notes, loading them through Session2.Instance().GetList with the person's ID
 * and the procedure named by FetchSprocName. PopulateChildObject turns each returned row into a
 * PersonNote. The AddNewNote overloads chain into the three-argument form, which creates the note,
 * stamps it with the current user's ID and full name, and adds it.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    [Serializable()]
    public class PersonNotesCollection : NotesCollection
    {
        public PersonNote this[int index]
        {
            get
            {
                return this.List[index] as PersonNote;
            }
        }

        public void Add(PersonNote item)
        {
            base.AddItem(item);
        }

        public void Remove(PersonNote item)
        {
            base.RemoveItem(item);
        }

        private PersonNotesCollection() : base()
        { }

        internal static PersonNotesCollection NewPersonNotesCollection()
        {
            return new PersonNotesCollection();
        }

        internal static PersonNotesCollection GetPersonNotesCollection(Person parent)
        {
            // Cast with as, so the result is null if GetList returns some other type.
            return Session2.Instance().GetList(new BacchusBusinessCollectionBase.DefaultCriteria(parent.ID, typeof(PersonNotesCollection))) as PersonNotesCollection;
        }

        protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
        {
            return PersonNote.GetPersonNote(reader);
        }

        public override NoteBase AddNewNote()
        {
            // Starts the note with empty text and, through the next overload, an empty subject.
            return AddNewNote("");
        }
        
        public override NoteBase AddNewNote(string noteText)
        {
            return AddNewNote(noteText, "");
        }

        public override NoteBase AddNewNote(string noteText, string noteSubject)
        {
            PersonNote p = PersonNote.NewPersonNote();
            p.NoteText = noteText;
            p.NoteSubject = noteSubject;
            // The creator always comes from the current identity, never from the caller.
            p.CreatedByPersonID = IdentityUtils.GetCurrentUserID();
            p.CreatedByPersonName = IdentityUtils.GetCurrentUserFullName();
            Add(p);
            return p;
        }

        public override void RemoveNote(NoteBase note)
        {
            // Notes of any other NoteBase type are ignored without error.
            if (note is PersonNote)
                Remove(note as PersonNote);
        }

        protected override string FetchSprocName
        {
            get { return "SelectPersonNotesByPersonIDOnPersonID"; }
        }
    }
}
